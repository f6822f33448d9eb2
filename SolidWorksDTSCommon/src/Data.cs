/*
 * Defines data-contract types exchanged between services: a file-conversion atom task, its
 * conversion options, a report for a finished task and per-sheet drawing data. The atom task reads
 * its options through the base Options property, so a ConversionAtomTask is expected to carry a
 * ConversionOptions instance.
 */
using System;
using System.Runtime.Serialization;

namespace SolidWorks.DTS.Common
{
    [DataContract]
    public class ConversionAtomTask : AtomTask
    {
        public ConversionAtomTask()
            : base()
        {
        }

        public ConversionAtomTask(ConversionAtomTask atom)
            : base(atom)
        {
        }

        /// <summary>
        /// Fixed to FileConversion whatever the object's state, so callers can switch on Type to
        /// recognise this subclass.
        /// </summary>
        public override TaskType Type
        {
            get
            {
                return TaskType.FileConversion;
            }
        }

        public ConversionOptions ConversionOptions
        {
            get
            {
                // A plain cast: it returns null when Options is null and throws
                // InvalidCastException when Options holds another Options subclass.
                return (ConversionOptions)this.Options;
            }
        }

        public override Object Clone()
        {
            // Goes through the copy constructor, so the clone holds whatever base(atom) copies.
            return new ConversionAtomTask(this);
        }
    }

    [DataContract]
    public class ConversionOptions : Options
    {
        [DataMember]
        public bool AutomaticUpdateOfBOM
        {
            get { return automaticUpdateOfBOM; }
            set { automaticUpdateOfBOM = value; }
        }

        [DataMember]
        public bool UpdateFilesWithMissingRefs
        {
            get { return updateFilesWithMissingRefs; }
            set { updateFilesWithMissingRefs = value; }
        }

        [DataMember]
        public bool ActivateAllConfigurations
        {
            get { return activateAllConfigurations; }
            set { activateAllConfigurations = value; }
        }

        [DataMember]
        public bool UpdateConverted
        {
            get { return updateConverted; }
            set { updateConverted = value; }
        }

        /// <summary>
        /// An int rather than a flag like the other options; this class gives its values no
        /// meaning.
        /// </summary>
        [DataMember]
        public int LoadExternalRefs
        {
            get { return loadExternalRefs; }
            set { loadExternalRefs = value; }
        }

        public ConversionOptions()
        {

        }

        private bool automaticUpdateOfBOM;
        private bool updateFilesWithMissingRefs;
        private bool activateAllConfigurations;
        private bool updateConverted;
        private int loadExternalRefs;
    }

    [DataContract]
    public class CompletionReport : Report
    {
        /// <summary>
        /// Id, Result and Finished are independent settable values; nothing here ties Id to a task
        /// or checks Finished.
        /// </summary>
        [DataMember]
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        [DataMember]
        public TaskResult Result
        {
            get { return result; }
            set { result = value; }
        }

        [DataMember]
        public DateTime Finished
        {
            get { return finished; }
            set { finished = value; }
        }

        public CompletionReport()
        {

        }

        private TaskResult result;
        private DateTime finished;
        private int id;
    }

    /// <summary>
    /// Per-sheet values for a drawing: sheet name, feature count, failed features as one string and
    /// a bitmap path, all null or zero until set.
    /// </summary>
    [DataContract]
    public class DrawingSheetData
    {
        [DataMember]
        public string Sheet
        {
            get { return sheet; }
            set { sheet = value; }
        }

        [DataMember]
        public int Features
        {
            get { return features; }
            set { features = value; }
        }

        [DataMember]
        public string FailedFeatures
        {
            get { return failedFeatures; }
            set { failedFeatures = value; }
        }

        [DataMember]
        public string BitmapPath
        {
            get { return bitmapPath; }
            set { bitmapPath = value; }
        }

        public DrawingSheetData()
        {

        }

        private string sheet;
        private int features;
        private string failedFeatures;
        private string bitmapPath;
    }
}
