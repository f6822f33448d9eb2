/*
 * A serializable report for one task run. It adds to the Report base a result, start and finish
 * times, an id and three growing lists: warnings, model configuration data and drawing sheet data.
 * While work runs, the Add methods append to the lists. The lists cross the wire as arrays through
 * the DataMember properties. Each array getter returns a fresh copy, so changing a returned array
 * leaves the report as it was. Each setter replaces its list with a new one built from the given
 * array.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SolidWorks.DTS.Common
{
    [DataContract]
    public class ExecutionReport : Report
    {
        List<string> warnings;
        List<ModelConfigData> modelConfigData;
        List<DrawingSheetData> drawingSheetData;

        TaskResult result;

        System.DateTime started;
        System.DateTime finished;

        int id;

        /// <summary>
        /// Starts with empty lists so the Add methods and array getters work on a new report.
        /// Started and Finished stay DateTime.MinValue until they are set.
        /// </summary>
        public ExecutionReport()
        {
            warnings = new List<string>();
            modelConfigData = new List<ModelConfigData>();
            drawingSheetData = new List<DrawingSheetData>();
        }

        [DataMember]
        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        [DataMember]
        public TaskResult Result
        {
            get
            {
                return result;
            }
            set
            {
                result = value;
            }
        }

        [DataMember]
        public string[] Warnings
        {
            get
            {
                // ToArray takes a snapshot, so later AddWarning calls don't show in an array
                // already returned.
                return warnings.ToArray();
            }
            set
            {
                // A null array throws ArgumentNullException from the List constructor. Otherwise
                // the elements are copied, and the caller's array isn't kept.
                warnings = new List<string>(value);
            }
        }

        [DataMember]
        public ModelConfigData[] ModelConfigData
        {
            get
            {
                return modelConfigData.ToArray();
            }
            set
            {
                modelConfigData = new List<ModelConfigData>(value);
            }
        }

        [DataMember]
        public DrawingSheetData[] DrawingSheetData
        {
            get
            {
                return drawingSheetData.ToArray();
            }
            set
            {
                drawingSheetData = new List<DrawingSheetData>(value);
            }
        }
        
        [DataMember]
        public System.DateTime Started
        {
            get
            {
                return started;
            }
            set
            {
                started = value;
            }
        }

        [DataMember]
        public System.DateTime Finished
        {
            get
            {
                return finished;
            }
            set
            {
                finished = value;
            }
        }

        public void AddWarning(string warning)
        {
            warnings.Add(warning);
        }

        public void AddModelConfigData(ModelConfigData configReport)
        {
            modelConfigData.Add(configReport);
        }

        public void AddDrawingSheetData(DrawingSheetData sheetReport)
        {
            drawingSheetData.Add(sheetReport);
        }
    }
}
