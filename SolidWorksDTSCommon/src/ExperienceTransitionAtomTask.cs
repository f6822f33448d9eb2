/*
 * Holds the options for one transition task: the file to process, whether to activate all
 * configurations, and optional compatibility and integration-rules settings. It also holds an
 * optional macro, data-mark and custom-property flags, a data folder and a version string. Unlike
 * the other task classes here, it carries no DataContract or DataMember attributes. Each property
 * stores its value unchecked, and Clone copies all thirteen fields through the copy constructor.
 */
using System;
using System.Runtime;

namespace SolidWorks.DTS.Common
{
    /// <summary>
    /// Summary description for classExperiencTransitionAtomTask
    /// </summary>
    public class ExperienceTransitionAtomTask : AtomTask
    {

        private string fileName;
        private string filePathName;
        private bool activateAllConfigs;
        private bool need3DexpCompatibility;
        /// <summary>
        /// Flag and path are independent: need3DexpIntegrationRulesFile may be true while
        /// ExpIntegrationRulesFile is null, and nothing here checks one against the other.
        /// </summary>
        private bool need3DexpIntegrationRulesFile;
        private string ExpIntegrationRulesFile;
        /// <summary>
        /// These explicit false initializers match the bool default. They run in both constructors
        /// before the base constructor, and the copy constructor then overwrites them.
        /// </summary>
        private bool m_bUpdateCustomProperties = false;
        private bool m_bRebuildDataMark = false;
        private bool m_bDisplayDataMark = false;
        
        /// <summary>
        /// needMacro and macroFile form a similar pair, with no check linking the flag to the path.
        /// </summary>
        private bool needMacro;
        private string macroFile;
        
        private string dataDir;
        private string solidWorksVersion;

        /// <summary>
        /// Leaves every string null and every flag false.
        /// </summary>
        public ExperienceTransitionAtomTask()
            : base()
        {
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="atom">The object to copy from.</param>
        public ExperienceTransitionAtomTask(ExperienceTransitionAtomTask atom) : base(atom)
        {
            // Copies all thirteen fields one by one. Adding a field means adding a line here too,
            // or Clone will not carry it.
            fileName = atom.fileName;
            filePathName = atom.filePathName;
            activateAllConfigs = atom.activateAllConfigs;
            need3DexpCompatibility = atom.need3DexpCompatibility;
            need3DexpIntegrationRulesFile = atom.need3DexpIntegrationRulesFile;
            ExpIntegrationRulesFile = atom.ExpIntegrationRulesFile;
            m_bUpdateCustomProperties = atom.m_bUpdateCustomProperties;
            m_bRebuildDataMark = atom.m_bRebuildDataMark;
            m_bDisplayDataMark = atom.m_bDisplayDataMark;
            needMacro = atom.needMacro;
            macroFile = atom.macroFile;
            dataDir = atom.dataDir;
            solidWorksVersion = atom.solidWorksVersion;
        }

        /// <summary>
        /// The type of this task.
        /// </summary>
        public override TaskType Type
        {
            get { return TaskType.ExperienceTransition; }
        }

        public override object Clone()
        {
            return new ExperienceTransitionAtomTask(this);
        }

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public string FilePathName
        {
            get { return filePathName; }
            set { filePathName = value; }
        }

        public string SolidWorksVersion
        {
            get { return solidWorksVersion; }
            set { solidWorksVersion = value; }
        }

        public bool ActivateAllConfigs
        {
            get { return activateAllConfigs; }
            set { activateAllConfigs = value; }
        }

        public bool Need3DExpCompatibility
        {
            get { return need3DexpCompatibility; }
            set { need3DexpCompatibility = value; }
        }

        public bool NeedIntegrationRulesFile_3DExp
        {
            get { return need3DexpIntegrationRulesFile; }
            set { need3DexpIntegrationRulesFile = value; }
        }

        /// <summary>
        /// The public name IntegrationRulesFile_3DExp wraps the field ExpIntegrationRulesFile.
        /// </summary>
        public string IntegrationRulesFile_3DExp
        {
            get { return ExpIntegrationRulesFile; }
            set { ExpIntegrationRulesFile = value; }
        }

        public bool NeedMacro
        {
            get { return needMacro ; }
            set { needMacro = value; }
        }

        public string MacroFile
        {
            get { return macroFile; }
            set { macroFile = value; }
        }

        public string DataDir
        {
            get { return dataDir; }
            set { dataDir = value; }
        }

        public bool UpdateCustomProperties
        {
            get { return m_bUpdateCustomProperties; }
            set { m_bUpdateCustomProperties = value; }
        }

        /// <summary>
        /// RebuildDataMark and DisplayDataMark are separate flags; setting one does not change the
        /// other.
        /// </summary>
        public bool RebuildDataMark
        {
            get { return m_bRebuildDataMark;  }
            set { m_bRebuildDataMark = value; }
        }

        public bool DisplayDataMark
        {
            get { return m_bDisplayDataMark; }
            set { m_bDisplayDataMark = value; }
        }

    }

    
}
