/*
 * Carries an import-files task: the task holds one ImportFilesOptions object with an output
 * location and many import settings stored as flags, ints, a tolerance and a command-line string.
 * Both classes are data contracts, and the task's remaining state comes from AtomTask. Clone
 * builds its copy through the copy constructor, so edits made through a clone's options also show
 * in the original task.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;



namespace SolidWorks.DTS.Common
{
    [DataContract]
    public class ImportFilesAtomTask : AtomTask
    {
        /// <summary>
        /// Null until set, because the parameterless constructor does not create one.
        /// </summary>
        private ImportFilesOptions m_importFilesOptions;

        public ImportFilesAtomTask()
        {
        }

        /// <summary>
        /// The copy shares the options object of the source task.
        /// </summary>
        public ImportFilesAtomTask(ImportFilesAtomTask atom)
            : base(atom)
        {
            m_importFilesOptions = atom.m_importFilesOptions;
        }

        public override TaskType Type
        {
            // Constant for the class, so the reported kind does not depend on the options.
            get { return TaskType.ImportFiles; }
        }

        [DataMember]
        public ImportFilesOptions ImportFilesOptions
        {
            get { return m_importFilesOptions; }
            set { m_importFilesOptions = value; }
        }

        public override Object Clone()
        {
            return new ImportFilesAtomTask(this);
        }
    }
    
    /// <summary>
    /// Inherits Id and Timeout from Options. Those have no [DataMember] there, so they are not part
    /// of this contract.
    /// </summary>
    [DataContract]
    public class ImportFilesOptions : Options
    {
        /// <summary>
        /// outputToOriginalFolder and outputFolderPath are independent fields. Nothing here clears
        /// one when the other is set.
        /// </summary>
        private bool outputToOriginalFolder;
        private bool import_Surface_Solid;
        private bool import_Free_Curves;
        /// <summary>
        /// The int import settings from here on have no range checks, so any value a caller stores
        /// is kept and serialized unchanged.
        /// </summary>
        private int import_Knitting_Flag;
        private int import_Check_and_Repair;
        private int import_Use_Customized_Tol;
        private int import_Unit_Setting;
        private int import_Curve_Creation;
        /// <summary>
        /// The serialized member name is the property name Imprt_Use_Brep, spelled as is, so
        /// renaming the property would change the data contract.
        /// </summary>
        private int imprt_Use_Brep;
        /// <summary>
        /// A double with no bounds. It is stored whether or not import_Use_Customized_Tol is set.
        /// </summary>
        private double import_Customized_Tol;
        /// <summary>
        /// Kept as one string. This class does not split or check it.
        /// </summary>
        private string import_DXF_Command_Line;
        private string outputFolderPath;
        private int import_Automatic_Diagnostics;
        private int import_MultiBodies;
        private int import_MapConfigData;

        [DataMember]
        public string OutputFolderPath
        {
            get { return this.outputFolderPath; }
            set { this.outputFolderPath = value; }
        }

        [DataMember]
        public bool OutputToOriginalFolder
        {
            get { return this.outputToOriginalFolder; }
            set { this.outputToOriginalFolder = value; }
        }

        [DataMember]
        public bool Import_Surface_Solid
        {
            get { return this.import_Surface_Solid; }
            set { this.import_Surface_Solid = value; }
        }

        [DataMember]
        public bool Import_Free_Curves
        {
            get { return this.import_Free_Curves; }
            set { this.import_Free_Curves = value; }
        }


        [DataMember]
        public int Import_Knitting_Flag
        {
            get { return this.import_Knitting_Flag; }
            set { this.import_Knitting_Flag = value; }
        }


        [DataMember]
        public int Import_Check_and_Repair
        {
            get { return this.import_Check_and_Repair; }
            set { this.import_Check_and_Repair = value; }
        }

        [DataMember]
        public int Import_Use_Customized_Tol
        {
            get { return this.import_Use_Customized_Tol; }
            set { this.import_Use_Customized_Tol = value; }
        }


        [DataMember]
        public int Import_Unit_Setting
        {
            get { return this.import_Unit_Setting; }
            set { this.import_Unit_Setting = value; }
        }

        [DataMember]
        public int Import_Automatic_Diagnostics
        {
            get { return this.import_Automatic_Diagnostics; }
            set { this.import_Automatic_Diagnostics = value; }
        }

        [DataMember]
        public int Import_MultiBodies
        {
            get { return this.import_MultiBodies; }
            set { this.import_MultiBodies = value; }
        }

        [DataMember]
        public int Import_MapConfigData
        {
            get { return this.import_MapConfigData; }
            set { this.import_MapConfigData = value; }
        }

        [DataMember]
        public int Import_Curve_Creation
        {
            get { return this.import_Curve_Creation; }
            set { this.import_Curve_Creation = value; }
        }


        [DataMember]
        public int Imprt_Use_Brep
        {
            get { return this.imprt_Use_Brep; }
            set { this.imprt_Use_Brep = value; }
        }

        [DataMember]
        public double Import_Customized_Tol
        {
            get { return this.import_Customized_Tol; }
            set { this.import_Customized_Tol = value; }
        }

        [DataMember]
        public string Import_DXF_Command_Line
        {
            get { return this.import_DXF_Command_Line; }
            set { this.import_DXF_Command_Line = value; }
        }
    }
}
