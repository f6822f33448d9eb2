/*
 * Holds the settings for one eDrawings-export task. It has the same path and file fields as the
 * drawing task, plus eight flags for eDrawings output options: measuring, STL export, shaded data,
 * BOM, three animation settings and non-printing layers. Values are stored as given, without
 * checks, and exposed as data-contract properties. Clone uses the copy constructor, which copies
 * every field.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace SolidWorks.DTS.Common
{
    [DataContract]
    public class CreateEdrawingsAtomTask : AtomTask
    {
        private string workingDir;
        private string dataDir;
        private string taskFileType;
        private string taskFilePathName;
        private string taskFileName;
        private bool saveToOriginalFolderFlag;
        private string taskFileDir;
        private string outputFolderPath;

        /// <summary>
        /// The eight flags default to false, so a newly built task has every eDrawings option
        /// turned off.
        /// </summary>
        private bool bEDrawingsOkayToMeasure;
        private bool bDrawingsExportSTLOkay;
        private bool bEDrawingsSaveShadedData;
        private bool bEDrawingsSaveBOM;
        private bool bEDrawingsSaveAnimationOkay;
        private bool bEDrawingsSaveAnimationToAllConfigs;
        private bool bEDrawingsSaveAnimationRecalculate;
        private bool bEDrawingsIncludeLayersNotToPrint;


        /// <summary>
        /// Strings start null and all flags start false until they are set.
        /// </summary>
        public CreateEdrawingsAtomTask()
            : base()
        {
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="atom">The object to copy from.</param>
        public CreateEdrawingsAtomTask(CreateEdrawingsAtomTask atom) : base(atom)
        {
            // Copies all sixteen fields one by one. A new field needs a line here as well, or
            // Clone loses it.
            workingDir = atom.workingDir;
            dataDir = atom.dataDir;
            taskFileType = atom.taskFileType;
            taskFilePathName = atom.taskFilePathName;
            taskFileName = atom.taskFileName;
            saveToOriginalFolderFlag = atom.saveToOriginalFolderFlag;
            taskFileDir = atom.taskFileDir;
            outputFolderPath = atom.outputFolderPath;
            bEDrawingsOkayToMeasure = atom.bEDrawingsOkayToMeasure;
            bDrawingsExportSTLOkay = atom.bDrawingsExportSTLOkay;
            bEDrawingsSaveShadedData = atom.bEDrawingsSaveShadedData;
            bEDrawingsSaveBOM = atom.bEDrawingsSaveBOM;
            bEDrawingsSaveAnimationOkay = atom.bEDrawingsSaveAnimationOkay;
            bEDrawingsSaveAnimationToAllConfigs = atom.bEDrawingsSaveAnimationToAllConfigs;
            bEDrawingsSaveAnimationRecalculate = atom.bEDrawingsSaveAnimationRecalculate;
            bEDrawingsIncludeLayersNotToPrint = atom.bEDrawingsIncludeLayersNotToPrint;
        }

        /// <summary>
        /// The type of this task.
        /// </summary>
        public override TaskType Type
        {
            // Reports Create_Drawings, the same value CreateDrawingsAtomTask returns, so Type
            // alone does not tell these two task kinds apart.
            get { return TaskType.Create_Drawings; }
        }

        [DataMember]
        public string TaskFileType
        {
            get { return taskFileType; }
            set { taskFileType = value; }
        }


        [DataMember]
        public string WorkingDir
        {
            get { return workingDir; }
            set { workingDir = value; }
        }

        [DataMember]
        public string TaskFilePathName
        {
            get { return taskFilePathName; }
            set { taskFilePathName = value; }
        }

        [DataMember]
        public string TaskFileName
        {
            get { return taskFileName; }
            set { taskFileName = value; }
        }

        /// <summary>
        /// Exposes dataDir under the name TaskDataDir. Data-contract member names default to the
        /// property name, so this is the name used in serialized form, unlike DataDir on the
        /// drawing task.
        /// </summary>
        [DataMember]
        public string TaskDataDir
        {
            get { return dataDir; }
            set { dataDir = value; }
        }

        [DataMember]
        public string TaskFileDir
        {
            get { return taskFileDir; }
            set { taskFileDir = value; }
        }

        /// <summary>
        /// OutPutFolderPath and OutPutToOriginalFolderFlag wrap outputFolderPath and
        /// saveToOriginalFolderFlag. Their serialized names follow the property spelling, and
        /// neither value is checked against the other.
        /// </summary>
        [DataMember]
        public string OutPutFolderPath
        {
            get { return outputFolderPath; }
            set { outputFolderPath = value; }
        }

        [DataMember]
        public bool OutPutToOriginalFolderFlag
        {
            get { return saveToOriginalFolderFlag; }
            set { saveToOriginalFolderFlag = value; }
        }

        [DataMember]
        public bool EDrawingsOkayToMeasure
        {
            get { return bEDrawingsOkayToMeasure; }
            set { bEDrawingsOkayToMeasure = value; }
        }

        /// <summary>
        /// Reads and writes the field bDrawingsExportSTLOkay, whose name differs from the
        /// property's.
        /// </summary>
        [DataMember]
        public bool EDrawingsExportSTLOkay
        {
            get { return bDrawingsExportSTLOkay; }
            set { bDrawingsExportSTLOkay = value; }
        }

        [DataMember]
        public bool EDrawingsSaveShadedData
        {
            get { return bEDrawingsSaveShadedData; }
            set { bEDrawingsSaveShadedData = value; }
        }

        [DataMember]
        public bool EDrawingsSaveBOM
        {
            get { return bEDrawingsSaveBOM; }
            set { bEDrawingsSaveBOM = value; }
        }

        [DataMember]
        public bool EDrawingsSaveAnimationOkay
        {
            get { return bEDrawingsSaveAnimationOkay; }
            set { bEDrawingsSaveAnimationOkay = value; }
        }

        [DataMember]
        public bool EDrawingsSaveAnimationToAllConfigs
        {
            get { return bEDrawingsSaveAnimationToAllConfigs; }
            set { bEDrawingsSaveAnimationToAllConfigs = value; }
        }

        [DataMember]
        public bool EDrawingsSaveAnimationRecalculate
        {
            get { return bEDrawingsSaveAnimationRecalculate; }
            set { bEDrawingsSaveAnimationRecalculate = value; }
        }

        [DataMember]
        public bool EDrawingsIncludeLayersNotToPrint
        {
            get { return bEDrawingsIncludeLayersNotToPrint; }
            set { bEDrawingsIncludeLayersNotToPrint = value; }
        }

        /// <summary>
        /// Returns a new, independent instance built by the copy constructor, typed as object.
        /// </summary>
        public override object Clone()
        {
            return new CreateEdrawingsAtomTask(this);
        }
    }
}
