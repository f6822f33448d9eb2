/*
 * Holds the settings for one derived-output task: where the source file lives, which file type to
 * export to, where results go, and separate option sets for DXF, PDF and STEP export. Every value
 * sits in a private field behind a get/set property that does no checking, so whatever a caller
 * stores is kept as is. All properties except Password are data members, so they travel when the
 * task is serialized. Password lives only in memory, but the copy constructor and Clone still
 * carry it over. Type reports a fixed task kind to code that works with AtomTask.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace SolidWorks.DTS.Common
{
    /// <summary>
    /// With [DataContract], only members marked [DataMember] are serialized. The private fields
    /// below have no attribute, so they reach the serialized form only through their properties.
    /// </summary>
    [DataContract]
    public class GenerateDOAtomTask : AtomTask
    {
        /// <summary>
        /// The directory and file fields are stored exactly as given. Nothing in this class joins,
        /// normalizes or checks them.
        /// </summary>
        private string dataDir;
        private string workingDir;
        private string taskFileName;
        private string taskFilePathName;
        private string exportFileType;
        private string taskFileType;
        private string taskFileDir;
        private string outputFolderPath;
        /// <summary>
        /// Independent of outputFolderPath: setting one neither changes nor clears the other.
        /// </summary>
        private bool exportToOriginalFolderFlag;
        private string password;

        // DXF parameters
        private bool dxfMappingFlag;
        /// <summary>
        /// Kept even when dxfMappingFlag is false, because the two are set separately.
        /// </summary>
        private string dxfMappingFileName;
        private bool dxfDontShowMappingFlag;
        private bool dxfOutputNoScaleFlag;
        /// <summary>
        /// dxfSaveFormat, dxfFontTrueType and dxfSheetRangeType are raw ints with no range check,
        /// so any stored value is passed along unchanged.
        /// </summary>
        private int dxfSaveFormat;
        private int dxfFontTrueType;
        private bool dxfLineStyleAutocadStdFlag;
        /// <summary>
        /// A double with no bounds. Zero and negative values are accepted as set.
        /// </summary>
        private double dxfOutputScaleFactor;
        private int dxfSheetRangeType;
        /// <summary>
        /// Free text kept alongside dxfSheetRangeType. This class does not parse it or check it
        /// against that type.
        /// </summary>
        private string dxfSheetRange;
        private bool dxfAllSheetPaperSpace;

        // PDF parameters
        private bool pdfInColor;
        private bool pdfEmbedFonts;
        private bool pdfHighQuality;
        private bool pdfHighQualityShadedEdges;
        private bool pdfPrintHeaderFooter;
        private bool pdfUsePrinterLineWeights;
        private bool pdfIncludeLayersNotPrint;
        private bool pdfIncludeDrawingsPaperColor;
        /// <summary>
        /// pdfGeometryDPI and pdfOleDPI are stored as given, including zero or negative values.
        /// </summary>
        private int pdfGeometryDPI;
        private int pdfOleDPI;

        // STEP parameters
        private int stepGeometryPreference;
        private int stepType;
        private bool stepConfigData;
        private bool stepFaceEdgeProps;
        private bool stepSplitPeriodicFaces;
        private bool stepExp3DCurveFeatures;

        /// <summary>
        /// Leaves every field at its default: null strings, false flags and zero numbers. A
        /// data-contract deserializer does not run this constructor, so any field without a
        /// serialized value keeps those same defaults.
        /// </summary>
        public GenerateDOAtomTask()
        {
        }

        /// <summary>
        /// Copies the base state and every export setting declared in this class.
        /// </summary>
        public GenerateDOAtomTask(GenerateDOAtomTask atom)
            : base(atom)
        {
            // Strings are copied as references and cannot be changed in place. Every other field
            // is a value type, so later changes to either task never show in the other.
            dataDir = atom.dataDir;
            workingDir = atom.workingDir;
            taskFileName = atom.taskFileName;
            taskFilePathName = atom.taskFilePathName;
            exportFileType = atom.exportFileType;
            taskFileType = atom.taskFileType;
            taskFileDir = atom.taskFileDir;
            outputFolderPath = atom.outputFolderPath;
            exportToOriginalFolderFlag = atom.exportToOriginalFolderFlag;
            password = atom.password;
            dxfMappingFlag = atom.dxfMappingFlag;
            dxfMappingFileName = atom.dxfMappingFileName;
            dxfDontShowMappingFlag = atom.dxfDontShowMappingFlag;
            dxfOutputNoScaleFlag = atom.dxfOutputNoScaleFlag;
            dxfSaveFormat = atom.dxfSaveFormat;
            dxfFontTrueType = atom.dxfFontTrueType;
            dxfLineStyleAutocadStdFlag = atom.dxfLineStyleAutocadStdFlag;
            dxfOutputScaleFactor = atom.dxfOutputScaleFactor;
            dxfSheetRangeType = atom.dxfSheetRangeType;
            dxfSheetRange = atom.dxfSheetRange;
            dxfAllSheetPaperSpace = atom.dxfAllSheetPaperSpace;
            pdfInColor = atom.pdfInColor;
            pdfEmbedFonts = atom.pdfEmbedFonts;
            pdfHighQuality = atom.pdfHighQuality;
            pdfHighQualityShadedEdges = atom.pdfHighQualityShadedEdges;
            pdfPrintHeaderFooter = atom.pdfPrintHeaderFooter;
            pdfUsePrinterLineWeights = atom.pdfUsePrinterLineWeights;
            pdfIncludeLayersNotPrint = atom.pdfIncludeLayersNotPrint;
            pdfIncludeDrawingsPaperColor = atom.pdfIncludeDrawingsPaperColor;
            pdfGeometryDPI = atom.pdfGeometryDPI;
            pdfOleDPI = atom.pdfOleDPI;
            stepGeometryPreference = atom.stepGeometryPreference;
            stepType = atom.stepType;
            stepConfigData = atom.stepConfigData;
            stepFaceEdgeProps = atom.stepFaceEdgeProps;
            stepSplitPeriodicFaces = atom.stepSplitPeriodicFaces;
            stepExp3DCurveFeatures = atom.stepExp3DCurveFeatures;
        }

        /// <summary>
        /// Fixed for the class, so every instance, copy or clone reports GENERATE_DERIVED_OUTPUT
        /// whatever its settings are.
        /// </summary>
        public override TaskType Type
        {
            get { return TaskType.GENERATE_DERIVED_OUTPUT; }
        }

        /// <summary>
        /// Each property below passes straight through to its field. The property name, not the
        /// field name, is the member name in the serialized data.
        /// </summary>
        [DataMember]
        public string DataDir
        {
            get { return this.dataDir; }
            set { this.dataDir = value; }
        }

        [DataMember]
        public string WorkingDir
        {
            get { return this.workingDir; }
            set { this.workingDir = value; }
        }

        [DataMember]
        public string TaskFileName
        {
            get { return this.taskFileName; }
            set { this.taskFileName = value; }
        }

        [DataMember]
        public string TaskFilePathName
        {
            get { return this.taskFilePathName; }
            set { this.taskFilePathName = value; }
        }

        [DataMember]
        public string ExportFileType
        {
            get { return this.exportFileType; }
            set { this.exportFileType = value; }
        }

        [DataMember]
        public string TaskFileType
        {
            get { return this.taskFileType; }
            set { this.taskFileType = value; }
        }

        [DataMember]
        public string TaskFileDir
        {
            get { return this.taskFileDir; }
            set { this.taskFileDir = value; }
        }

        [DataMember]
        public string OutputFolderPath
        {
            get { return this.outputFolderPath; }
            set { this.outputFolderPath = value; }
        }

        [DataMember]
        public bool ExportToOriginalFolderFlag
        {
            get { return this.exportToOriginalFolderFlag; }
            set { this.exportToOriginalFolderFlag = value; }
        }

        [DataMember]
        public bool DxfMappingFlag
        {
            get { return this.dxfMappingFlag; }
            set { this.dxfMappingFlag = value; }
        }

        [DataMember]
        public string DxfMappingFileName
        {
            get { return this.dxfMappingFileName; }
            set { this.dxfMappingFileName = value; }
        }

        [DataMember]
        public bool DxfDontShowMappingFlag
        {
            get { return this.dxfDontShowMappingFlag; }
            set { this.dxfDontShowMappingFlag = value; }
        }

        [DataMember]
        public bool DxfOutputNoScaleFlag
        {
            get { return this.dxfOutputNoScaleFlag; }
            set { this.dxfOutputNoScaleFlag = value; }
        }

        [DataMember]
        public int DxfSaveFormat
        {
            get { return this.dxfSaveFormat; }
            set { this.dxfSaveFormat = value; }
        }

        [DataMember]
        public int DxfFontTrueType
        {
            get { return this.dxfFontTrueType; }
            set { this.dxfFontTrueType = value; }
        }

        [DataMember]
        public bool DxfLineStyleAutocadStdFlag
        {
            get { return this.dxfLineStyleAutocadStdFlag; }
            set { this.dxfLineStyleAutocadStdFlag = value; }
        }

        [DataMember]
        public double DxfOutputScaleFactor
        {
            get { return this.dxfOutputScaleFactor; }
            set { this.dxfOutputScaleFactor = value; }
        }

        [DataMember]
        public int DxfSheetRangeType
        {
            get { return this.dxfSheetRangeType; }
            set { this.dxfSheetRangeType = value; }
        }

        [DataMember]
        public string DxfSheetRange
        {
            get { return this.dxfSheetRange; }
            set { this.dxfSheetRange = value; }
        }

        [DataMember]
        public bool DxfAllSheetPaperSpace
        {
            get { return this.dxfAllSheetPaperSpace; }
            set { this.dxfAllSheetPaperSpace = value; }
        }

        /// <summary>
        /// The PDF properties are declared in a different order from their fields. When no Order is
        /// given, data members are serialized in alphabetical order, so reordering these
        /// declarations does not change the wire format.
        /// </summary>
        [DataMember]
        public bool PdfUsePrinterLineWeights
        {
            get { return this.pdfUsePrinterLineWeights; }
            set { this.pdfUsePrinterLineWeights = value; }
        }

        [DataMember]
        public bool PdfInColor
        {
            get { return this.pdfInColor; }
            set { this.pdfInColor = value; }
        }

        [DataMember]
        public bool PdfEmbedFonts
        {
            get { return this.pdfEmbedFonts; }
            set { this.pdfEmbedFonts = value; }
        }

        [DataMember]
        public bool PdfHighQuality
        {
            get { return this.pdfHighQuality; }
            set { this.pdfHighQuality = value; }
        }

        [DataMember]
        public bool PdfPrintHeaderFooter
        {
            get { return this.pdfPrintHeaderFooter; }
            set { this.pdfPrintHeaderFooter = value; }
        }

        [DataMember]
        public bool PdfHighQualityShadedEdges
        {
            get { return this.pdfHighQualityShadedEdges; }
            set { this.pdfHighQualityShadedEdges = value; }
        }

        [DataMember]
        public bool PdfIncludeLayersNotPrint
        {
            get { return this.pdfIncludeLayersNotPrint; }
            set { this.pdfIncludeLayersNotPrint = value; }
        }

        [DataMember]
        public bool PdfIncludeDrawingsPaperColor
        {
            get { return this.pdfIncludeDrawingsPaperColor; }
            set { this.pdfIncludeDrawingsPaperColor = value; }
        }

        [DataMember]
        public int PdfOleDPI
        {
            get { return this.pdfOleDPI; }
            set { this.pdfOleDPI = value; }
        }

        [DataMember]
        public int PdfGeometryDPI
        {
            get { return this.pdfGeometryDPI; }
            set { this.pdfGeometryDPI = value; }
        }

        [DataMember]
        public bool StepConfigData
        {
            get { return this.stepConfigData; }
            set { this.stepConfigData = value; }
        }

        [DataMember]
        public bool StepFaceEdgeProps
        {
            get { return this.stepFaceEdgeProps; }
            set { this.stepFaceEdgeProps = value; }
        }

        [DataMember]
        public bool StepSplitPeriodicFaces
        {
            get { return this.stepSplitPeriodicFaces; }
            set { this.stepSplitPeriodicFaces = value; }
        }

        [DataMember]
        public bool StepExp3DCurveFeatures
        {
            get { return this.stepExp3DCurveFeatures; }
            set { this.stepExp3DCurveFeatures = value; }
        }

        [DataMember]
        public int StepGeometryPreference
        {
            get { return this.stepGeometryPreference; }
            set { this.stepGeometryPreference = value; }
        }

        [DataMember]
        public int StepType
        {
            get { return this.stepType; }
            set { this.stepType = value; }
        }

        /// <summary>
        /// Has no [DataMember], so the serializer leaves the password out and a deserialized task
        /// holds null here until it is set.
        /// </summary>
        public string Password
        {
            get { return password; }
            set { password = value; }
        }
        /// <summary>
        /// Clone goes through the copy constructor, so the export settings are copied too
        /// (see above).
        /// </summary>
        public override Object Clone()
        {
            return new GenerateDOAtomTask(this);
        }
    }
}
