/*
 * Carries the inputs of a QualityChecker atom as serialized auto properties: several directories,
 * the file and proxy file paths, a configuration flag, width and height values, a phase number, an
 * executable path and a timeout. Clone builds its copy through the copy constructor, which copies
 * each of the twelve properties after the AtomTask copy.
 */
using System;
using System.ServiceModel;
using System.Runtime.Serialization;

namespace SolidWorks.DTS.Common
{
    [DataContract]
    public class QualityCheckerAtomTask : AtomTask
    {


        /// <summary>
        /// Leaves every property at its default: null strings, 0 for the ints and false for the
        /// flag.
        /// </summary>
        public QualityCheckerAtomTask()
        {

        }

        /// <summary>
        /// A property added to this class must also be copied here, or Clone leaves it at its
        /// default.
        /// </summary>
        public QualityCheckerAtomTask(QualityCheckerAtomTask atom) : base(atom)
        {
            workingDir = atom.workingDir;
            dataDir = atom.dataDir;
            FilePathName = atom.FilePathName;
            proxyFilePathName = atom.proxyFilePathName;
            dataSrcDir = atom.dataSrcDir;
            resultDir = atom.resultDir;
            bActivateAllConfigs = atom.bActivateAllConfigs;
            lBMPWidth = atom.lBMPWidth;
            lBMPHeight = atom.lBMPHeight;
            iPhase = atom.iPhase;
            swExeFilePath = atom.swExeFilePath;
            swtimeout = atom.swtimeout;
        }

        public override TaskType Type
        {
            get { return TaskType.QualityChecker; }
        }

        [DataMember]
        public string workingDir { set; get; }

        [DataMember]
        public string dataDir { set; get; }

        [DataMember]
        public string FilePathName { set; get; }


        [DataMember]
        public string proxyFilePathName { set; get; }


        [DataMember]
        public string dataSrcDir { set; get; }

        [DataMember]
        public string resultDir { set; get; }

        [DataMember]
        public bool bActivateAllConfigs { set; get; }

        [DataMember]
        public int lBMPWidth { set; get; }

        [DataMember]
        public int lBMPHeight { set; get; }

        [DataMember]
        public int iPhase { set; get; }

        [DataMember]
        public string swExeFilePath { set; get; }


        /// <summary>
        /// Stored as given; no unit or range is applied here.
        /// </summary>
        [DataMember]
        public int swtimeout { set; get; }


        public override object Clone()
        {
            return new QualityCheckerAtomTask(this);
        }

    }
}
