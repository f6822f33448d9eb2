/*
 * Holds the settings of an export-files task as a serializable data contract: where the task file
 * and data live, where output goes, and groups of option fields named by prefix (dxf, iges, pdf,
 * acis, step, parasolid, vrml, image, stl, d3mf, amf). Each setting is a private field behind a
 * [DataMember] property with a plain getter and setter, so the class only stores values and never
 * checks or acts on them. Type reports TaskType.ExportFiles, and Clone duplicates the task through
 * the copy constructor, which has to list every field. Instances are filled either through the
 * setters after the empty constructor or by a data contract serializer writing the same
 * properties.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace SolidWorks.DTS.Common
{
	/// <summary>
	/// With [DataContract] applied, only members marked [DataMember] are serialized, so the private
	/// fields travel only through their properties and Type, which has no attribute, is never sent.
	/// A data contract deserializer builds the object without running either constructor, so any
	/// member missing from the incoming data stays at its default: null for strings, false, 0 or
	/// 0.0.
	/// </summary>
	[DataContract]
	public class ExportFilesAtomTask : AtomTask
	{
		#region Class Member Variables
		/// <summary>
		/// Backing fields for the properties below; none has an initializer, so an instance from
		/// the empty constructor starts with null strings, false flags and zero numbers. A new
		/// field needs an assignment in the copy constructor, or Clone hands back its default
		/// instead of the source value, and a [DataMember] property, or it is left out of
		/// serialization.
		/// </summary>
		private string dataDir;
		private string workingDir;
		private string taskFileName;
		/// <summary>
		/// taskFilePathName is stored apart from taskFileName and taskFileDir; no code here derives
		/// one from the others, so a caller that changes one must update the rest itself.
		/// </summary>
		private string taskFilePathName;
		/// <summary>
		/// exportFileType is a free string; nothing in this class reads it to pick among the option
		/// groups below, so every group is stored, copied and serialized whatever its value.
		/// </summary>
		private string exportFileType;
		private string taskFileType;
		private string taskFileDir;
		/// <summary>
		/// outputFolderPath and exportToOriginalFolderFlag are independent; the path is kept and
		/// serialized even while the flag is true.
		/// </summary>
		private string outputFolderPath;
		private bool exportToOriginalFolderFlag;
		private bool dxfMappingFlag;
		private string dxfMappingFileName;
		private bool dxfDontShowMappingFlag;
		private bool dxfOutputNoScaleFlag;
		private int dxfSaveFormat;
		private int dxfFontTrueType;
		private bool dxfLineStyleAutocadStdFlag;
		/// <summary>
		/// Like every double in this class, the scale factor takes any value, including zero,
		/// negatives or NaN, without checking.
		/// </summary>
		private double dxfOutputScaleFactor;
		private int dxfSheetRangeType;
		private string dxfSheetRange;
		private bool dxfAllSheetPaperSpace;
		private bool igesOutputSolidSurface;
		private bool igesExportCurve;
		private bool igesOutputWireFrame;
		private bool igesExportSketch;
		private bool igesOutputGeometryAccuracy;
		private bool igesOutputAsmFile;
		private bool igesOutputAsmFileFormat;
		private bool igesExportSplitPeriodic;
		private int igesRep;
		private int igesSystem;
		private int igesCurveRep;
		private bool pdfInColor;
		private bool pdfEmbedFonts;
		private bool pdfHighQuality;
		private bool pdfHighQualityShadedEdges;
		private bool pdfPrintHeaderFooter;
		private bool pdfUsePrinterLineWeights;
		private bool pdfIncludeLayersNotPrint;
		private bool pdfIncludeDrawingsPaperColor;
		private int pdfGeometryDPI;
		private int pdfOleDPI;
		private int i3DPDFAccuracy;
		private bool b3DPDFCompressTess;
		private int i3DPDFType;
		private int acisGeometryPreference;
		private int acisSketchEntities;
		private int acisOutputVersion;
		private int acisOutputUnits;
		private bool acisFaceEdgeProps;
		private bool acisSplitPeriodicFaces;
		private bool acisMultiToSingleBody;
		private int stepGeometryPreference;
		private int stepType;
		private bool stepConfigData;
		private bool stepFaceEdgeProps;
		private bool stepSplitPeriodicFaces;
		private bool stepExp3DCurveFeatures;
		private int parasolidVersion;
		private bool parasolidFlattenAsm;
		private int vrmlVersion;
		private int vrmlUnits;
		private bool vrmlSaveAllComponents;
		private int imageType;
		/// <summary>
		/// includeLayersNotPrint is separate from pdfIncludeLayersNotPrint; setting one leaves the
		/// other unchanged.
		/// </summary>
		private bool includeLayersNotPrint;
		private int printCapture;
		private bool zoom2Fit;
		private int iDPI;
		private int paperImazeSize;
		private int iWidth;
		private int iHeight;
		private int iUnits;
		private int jpgCompression;
		/// <summary>
		/// Each of these four flags, and pdfIncludeDrawingsPaperColor above, is kept on its own, so
		/// a value given for one prefix does not carry over to another.
		/// </summary>
		private bool psdIncludeDrawingsPaperColor;
		private bool jpgIncludeDrawingsPaperColor;
		private bool pngIncludeDrawingsPaperColor;
		private bool tifIncludeDrawingsPaperColor;
		private int tifCompression;
		private int sheetType;
		private bool textPadding;
		private bool useSheetSize;
		private int stlBinaryFormat;
		private int stlExportUnits;
		private int stlQuality;
		private double stlDeviation;
		private double stlAngleTolerance;
		private bool stlDontTranslate;
		private int d3mfExportUnits;
		private int d3mfQuality;
		private double d3mfDeviation;
		private double d3mfAngleTolerance;
		private bool d3mfShow3MFInfo;
		private bool d3mfIncludeMaterials;
		private bool d3mfIncludeAppearances;
		private bool d3mfIncludeDecals;
		private bool amfCompressFile;
		private int amfExportUnits;
		private int amfQuality;
		private double amfDeviation;
		private double amfAngleTolerance;
		private bool amfIncludeMaterials;
		private bool amfIncludeColors;
		#endregion

		#region Constructors
		/// <summary>
		/// Leaves every field at its default; callers fill the task through the property setters
		/// afterwards.
		/// </summary>
		public ExportFilesAtomTask()
		{
		}

		/// <summary>
		/// Copy constructor used by Clone. It passes the source to the base constructor. The body
		/// assigns every field declared in this class.
		/// </summary>
		public ExportFilesAtomTask(ExportFilesAtomTask atom)
			: base(atom)
		{
			// Strings are immutable, so sharing the source's references still gives the copy
			// independent values, and every other field is a value type copied outright. The
			// source must not be null, because the body reads its fields directly.
			dataDir = atom.dataDir;
			workingDir = atom.workingDir;
			taskFileName = atom.taskFileName;
			taskFilePathName = atom.taskFilePathName;
			exportFileType = atom.exportFileType;
			taskFileType = atom.taskFileType;
			taskFileDir = atom.taskFileDir;
			outputFolderPath = atom.outputFolderPath;
			exportToOriginalFolderFlag = atom.exportToOriginalFolderFlag;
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
			// The assignments follow the field declarations one for one, so the two lists can be
			// compared line by line when a field is added or removed.
			igesOutputSolidSurface = atom.igesOutputSolidSurface;
			igesExportCurve = atom.igesExportCurve;
			igesOutputWireFrame = atom.igesOutputWireFrame;
			igesExportSketch = atom.igesExportSketch;
			igesOutputGeometryAccuracy = atom.igesOutputGeometryAccuracy;
			igesOutputAsmFile = atom.igesOutputAsmFile;
			igesOutputAsmFileFormat = atom.igesOutputAsmFileFormat;
			igesExportSplitPeriodic = atom.igesExportSplitPeriodic;
			igesRep = atom.igesRep;
			igesSystem = atom.igesSystem;
			igesCurveRep = atom.igesCurveRep;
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
			i3DPDFAccuracy = atom.i3DPDFAccuracy;
			b3DPDFCompressTess = atom.b3DPDFCompressTess;
			i3DPDFType = atom.i3DPDFType;
			acisGeometryPreference = atom.acisGeometryPreference;
			acisSketchEntities = atom.acisSketchEntities;
			acisOutputVersion = atom.acisOutputVersion;
			acisOutputUnits = atom.acisOutputUnits;
			acisFaceEdgeProps = atom.acisFaceEdgeProps;
			acisSplitPeriodicFaces = atom.acisSplitPeriodicFaces;
			acisMultiToSingleBody = atom.acisMultiToSingleBody;
			stepGeometryPreference = atom.stepGeometryPreference;
			stepType = atom.stepType;
			stepConfigData = atom.stepConfigData;
			stepFaceEdgeProps = atom.stepFaceEdgeProps;
			stepSplitPeriodicFaces = atom.stepSplitPeriodicFaces;
			stepExp3DCurveFeatures = atom.stepExp3DCurveFeatures;
			parasolidVersion = atom.parasolidVersion;
			parasolidFlattenAsm = atom.parasolidFlattenAsm;
			vrmlVersion = atom.vrmlVersion;
			vrmlUnits = atom.vrmlUnits;
			vrmlSaveAllComponents = atom.vrmlSaveAllComponents;
			imageType = atom.imageType;
			includeLayersNotPrint = atom.includeLayersNotPrint;
			printCapture = atom.printCapture;
			zoom2Fit = atom.zoom2Fit;
			iDPI = atom.iDPI;
			paperImazeSize = atom.paperImazeSize;
			iWidth = atom.iWidth;
			iHeight = atom.iHeight;
			iUnits = atom.iUnits;
			jpgCompression = atom.jpgCompression;
			psdIncludeDrawingsPaperColor = atom.psdIncludeDrawingsPaperColor;
			jpgIncludeDrawingsPaperColor = atom.jpgIncludeDrawingsPaperColor;
			pngIncludeDrawingsPaperColor = atom.pngIncludeDrawingsPaperColor;
			tifIncludeDrawingsPaperColor = atom.tifIncludeDrawingsPaperColor;
			tifCompression = atom.tifCompression;
			sheetType = atom.sheetType;
			textPadding = atom.textPadding;
			useSheetSize = atom.useSheetSize;
			stlBinaryFormat = atom.stlBinaryFormat;
			stlExportUnits = atom.stlExportUnits;
			stlQuality = atom.stlQuality;
			stlDeviation = atom.stlDeviation;
			stlAngleTolerance = atom.stlAngleTolerance;
			stlDontTranslate = atom.stlDontTranslate;
			d3mfExportUnits = atom.d3mfExportUnits;
			d3mfQuality = atom.d3mfQuality;
			d3mfDeviation = atom.d3mfDeviation;
			d3mfAngleTolerance = atom.d3mfAngleTolerance;
			d3mfShow3MFInfo = atom.d3mfShow3MFInfo;
			d3mfIncludeMaterials = atom.d3mfIncludeMaterials;
			d3mfIncludeAppearances = atom.d3mfIncludeAppearances;
			d3mfIncludeDecals = atom.d3mfIncludeDecals;
			amfCompressFile = atom.amfCompressFile;
			amfExportUnits = atom.amfExportUnits;
			amfQuality = atom.amfQuality;
			amfDeviation = atom.amfDeviation;
			amfAngleTolerance = atom.amfAngleTolerance;
			amfIncludeMaterials = atom.amfIncludeMaterials;
			amfIncludeColors = atom.amfIncludeColors;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// A fixed value with no backing field and no [DataMember]; it is never serialized, and a
		/// deserialized instance still reports ExportFiles because the value comes from the runtime
		/// type.
		/// </summary>
		public override TaskType Type
		{
			get
			{
				return TaskType.ExportFiles;
			}
		}

		/// <summary>
		/// With no Name or Order given, each [DataMember] is serialized under its property name and
		/// members are written in alphabetical order. Reordering properties therefore leaves the
		/// data unchanged, but renaming one changes its member name, and data written under the old
		/// name is no longer read into it.
		/// </summary>
		[DataMember]
		public string DataDir
		{
			get { return dataDir; }
			set { dataDir = value; }
		}

		[DataMember]
		public string WorkingDir
		{
			get { return workingDir; }
			set { workingDir = value; }
		}

		[DataMember]
		public string TaskFileName
		{
			get { return taskFileName; }
			set { taskFileName = value; }
		}

		[DataMember]
		public string TaskFilePathName
		{
			get { return taskFilePathName; }
			set { taskFilePathName = value; }
		}

		[DataMember]
		public string ExportFileType
		{
			get { return exportFileType; }
			set { exportFileType = value; }
		}

		[DataMember]
		public string TaskFileType
		{
			get { return taskFileType; }
			set { taskFileType = value; }
		}

		[DataMember]
		public string TaskFileDir
		{
			get { return taskFileDir; }
			set { taskFileDir = value; }
		}

		[DataMember]
		public string OutputFolderPath
		{
			get { return outputFolderPath; }
			set { outputFolderPath = value; }
		}

		[DataMember]
		public bool ExportToOriginalFolderFlag
		{
			get { return exportToOriginalFolderFlag; }
			set { exportToOriginalFolderFlag = value; }
		}

		/// <summary>
		/// DxfMappingFlag and DxfMappingFileName are set separately; a file name may be present
		/// while the flag is false, and the reverse.
		/// </summary>
		[DataMember]
		public bool DxfMappingFlag
		{
			get { return dxfMappingFlag; }
			set { dxfMappingFlag = value; }
		}

		[DataMember]
		public string DxfMappingFileName
		{
			get { return dxfMappingFileName; }
			set { dxfMappingFileName = value; }
		}

		[DataMember]
		public bool DxfDontShowMappingFlag
		{
			get { return dxfDontShowMappingFlag; }
			set { dxfDontShowMappingFlag = value; }
		}

		/// <summary>
		/// DxfOutputNoScaleFlag and DxfOutputScaleFactor are independent; the factor is kept and
		/// serialized even while this flag is true.
		/// </summary>
		[DataMember]
		public bool DxfOutputNoScaleFlag
		{
			get { return dxfOutputNoScaleFlag; }
			set { dxfOutputNoScaleFlag = value; }
		}

		/// <summary>
		/// Integer codes such as this one pass through unchecked; any int, negatives included, is
		/// stored and serialized as given, and this class gives the numbers no meaning.
		/// </summary>
		[DataMember]
		public int DxfSaveFormat
		{
			get { return dxfSaveFormat; }
			set { dxfSaveFormat = value; }
		}

		[DataMember]
		public int DxfFontTrueType
		{
			get { return dxfFontTrueType; }
			set { dxfFontTrueType = value; }
		}

		[DataMember]
		public bool DxfLineStyleAutocadStdFlag
		{
			get { return dxfLineStyleAutocadStdFlag; }
			set { dxfLineStyleAutocadStdFlag = value; }
		}

		[DataMember]
		public double DxfOutputScaleFactor
		{
			get { return dxfOutputScaleFactor; }
			set { dxfOutputScaleFactor = value; }
		}

		[DataMember]
		public int DxfSheetRangeType
		{
			get { return dxfSheetRangeType; }
			set { dxfSheetRangeType = value; }
		}

		/// <summary>
		/// Stored verbatim, with no parsing and no check against DxfSheetRangeType; null and empty
		/// strings are accepted.
		/// </summary>
		[DataMember]
		public string DxfSheetRange
		{
			get { return dxfSheetRange; }
			set { dxfSheetRange = value; }
		}	



		[DataMember]
		public bool DxfAllSheetPaperSpace
		{
			get { return dxfAllSheetPaperSpace; }
			set { dxfAllSheetPaperSpace = value; }
		}

		[DataMember]
		public bool IgesOutputSolidSurface
		{
			get { return igesOutputSolidSurface; }
			set { igesOutputSolidSurface = value; }
		}

		[DataMember]
		public bool IgesExportCurve
		{
			get { return igesExportCurve; }
			set { igesExportCurve = value; }
		}

		[DataMember]
		public bool IgesOutputWireFrame
		{
			get { return igesOutputWireFrame; }
			set { igesOutputWireFrame = value; }
		}

		[DataMember]
		public bool IgesExportSketch
		{
			get { return igesExportSketch; }
			set { igesExportSketch = value; }
		}

		[DataMember]
		public bool IgesOutputGeometryAccuracy
		{
			get { return igesOutputGeometryAccuracy; }
			set { igesOutputGeometryAccuracy = value; }
		}

		[DataMember]
		public bool IgesOutputAsmFile
		{
			get { return igesOutputAsmFile; }
			set { igesOutputAsmFile = value; }
		}

		[DataMember]
		public bool IgesOutputAsmFileFormat
		{
			get { return igesOutputAsmFileFormat; }
			set { igesOutputAsmFileFormat = value; }
		}


		[DataMember]
		public int IgesRep
		{
			get { return igesRep; }
			set { igesRep = value; }
		}

		[DataMember]
		public int IgesSystem
		{
			get { return igesSystem; }
			set { igesSystem = value; }
		}

		[DataMember]
		public int IgesCurveRep
		{
			get { return igesCurveRep; }
			set { igesCurveRep = value; }
		}

		[DataMember]
		public bool IgesExportSplitPeriodic
		{
			get { return igesExportSplitPeriodic; }
			set { igesExportSplitPeriodic = value; }
		}

		[DataMember]
		public bool PdfUsePrinterLineWeights
		{
			get { return pdfUsePrinterLineWeights; }
			set { pdfUsePrinterLineWeights = value; }
		}

		[DataMember]
		public bool PdfInColor
		{
			get { return pdfInColor; }
			set { pdfInColor = value; }
		}

		[DataMember]
		public bool PdfEmbedFonts
		{
			get { return pdfEmbedFonts; }
			set { pdfEmbedFonts = value; }
		}

		[DataMember]
		public bool PdfHighQuality
		{
			get { return pdfHighQuality; }
			set { pdfHighQuality = value; }
		}

		[DataMember]
		public bool PdfPrintHeaderFooter
		{
			get { return pdfPrintHeaderFooter; }
			set { pdfPrintHeaderFooter = value; }
		}

		[DataMember]
		public bool PdfHighQualityShadedEdges
		{
			get { return pdfHighQualityShadedEdges; }
			set { pdfHighQualityShadedEdges = value; }
		}

		[DataMember]
		public bool PdfIncludeLayersNotPrint
		{
			get { return pdfIncludeLayersNotPrint; }
			set { pdfIncludeLayersNotPrint = value; }
		}

		[DataMember]
		public bool PdfIncludeDrawingsPaperColor
		{
			get { return pdfIncludeDrawingsPaperColor; }
			set { pdfIncludeDrawingsPaperColor = value; }
		}

		[DataMember]
		public bool PSDIncludeDrawingsPaperColor
		{
			get { return psdIncludeDrawingsPaperColor; }
			set { psdIncludeDrawingsPaperColor = value; }
		}

		[DataMember]
		public bool JPGIncludeDrawingsPaperColor
		{
			get { return jpgIncludeDrawingsPaperColor; }
			set { jpgIncludeDrawingsPaperColor = value; }
		}

		[DataMember]
		public bool PNGIncludeDrawingsPaperColor
		{
			get { return pngIncludeDrawingsPaperColor; }
			set { pngIncludeDrawingsPaperColor = value; }
		}

		[DataMember]
		public bool TIFIncludeDrawingsPaperColor
		{
			get { return tifIncludeDrawingsPaperColor; }
			set { tifIncludeDrawingsPaperColor = value; }
		}

		/// <summary>
		/// No lower or upper bound is enforced; 0 is what an unset task holds, both after the empty
		/// constructor and after deserializing data that lacks this member.
		/// </summary>
		[DataMember]
		public int PdfOleDPI
		{
			get { return pdfOleDPI; }
			set { pdfOleDPI = value; }
		}

		[DataMember]
		public int PdfGeometryDPI
		{
			get { return pdfGeometryDPI; }
			set { pdfGeometryDPI = value; }
		}

		[DataMember]
		public int I3DPDFAccuracy
		{
			get { return i3DPDFAccuracy; }
			set { i3DPDFAccuracy = value; }
		}

		[DataMember]
		public bool B3DPDFCompressTess
		{
			get { return b3DPDFCompressTess; }
			set { b3DPDFCompressTess = value; }
		}

		[DataMember]
		public int I3DPDFType
		{
			get { return i3DPDFType; }
			set { i3DPDFType = value; }
		}

		[DataMember]
		public int AcisGeometryPreference
		{
			get { return acisGeometryPreference; }
			set { acisGeometryPreference = value; }
		}

		[DataMember]
		public int AcisSketchEntities
		{
			get { return acisSketchEntities; }
			set { acisSketchEntities = value; }
		}

		[DataMember]
		public int AcisOutputVersion
		{
			get { return acisOutputVersion; }
			set { acisOutputVersion = value; }
		}

		[DataMember]
		public int AcisOutputUnits
		{
			get { return acisOutputUnits; }
			set { acisOutputUnits = value; }
		}

		[DataMember]
		public bool AcisFaceEdgeProps
		{
			get { return acisFaceEdgeProps; }
			set { acisFaceEdgeProps = value; }
		}

		[DataMember]
		public bool AcisSplitPeriodicFaces
		{
			get { return acisSplitPeriodicFaces; }
			set { acisSplitPeriodicFaces = value; }
		}

		[DataMember]
		public bool AcisMultiToSingleBody
		{
			get { return acisMultiToSingleBody; }
			set { acisMultiToSingleBody = value; }
		}

		[DataMember]
		public bool StepConfigData
		{
			get { return stepConfigData; }
			set { stepConfigData = value; }
		}

		[DataMember]
		public bool StepFaceEdgeProps
		{
			get { return stepFaceEdgeProps; }
			set { stepFaceEdgeProps = value; }
		}

		[DataMember]
		public bool StepSplitPeriodicFaces
		{
			get { return stepSplitPeriodicFaces; }
			set { stepSplitPeriodicFaces = value; }
		}

		[DataMember]
		public bool StepExp3DCurveFeatures
		{
			get { return stepExp3DCurveFeatures; }
			set { stepExp3DCurveFeatures = value; }
		}

		[DataMember]
		public int StepGeometryPreference
		{
			get { return stepGeometryPreference; }
			set { stepGeometryPreference = value; }
		}

		[DataMember]
		public int StepType
		{
			get { return stepType; }
			set { stepType = value; }
		}

		[DataMember]
		public int ParasolidVersion
		{
			get { return parasolidVersion; }
			set { parasolidVersion = value; }
		}

		[DataMember]
		public bool ParasolidFlattenAsm
		{
			get { return parasolidFlattenAsm; }
			set { parasolidFlattenAsm = value; }
		}

		[DataMember]
		public int VrmlVersion
		{
			get { return vrmlVersion; }
			set { vrmlVersion = value; }
		}

		[DataMember]
		public int VrmlUnits
		{
			get { return vrmlUnits; }
			set { vrmlUnits = value; }
		}

		[DataMember]		
		public bool VrmlSaveAllComponents
		{
			get { return vrmlSaveAllComponents; }
			set { vrmlSaveAllComponents = value; }
		}

		[DataMember]
		public int STLBinaryFormat
		{
			get { return stlBinaryFormat; }
			set { stlBinaryFormat = value; }
		}

		[DataMember]
		public int STLExportUnits
		{
			get { return stlExportUnits; }
			set { stlExportUnits = value; }
		}

		[DataMember]
		public int STLQuality
		{
			get { return stlQuality; }
			set { stlQuality = value; }
		}

		/// <summary>
		/// The deviation and angle tolerance doubles of the STL, D3MF and AMF groups are plain
		/// storage; this class applies no units conversion or range check to them.
		/// </summary>
		[DataMember]
		public double STLDeviation
		{
			get { return stlDeviation; }
			set { stlDeviation = value; }
		}

		[DataMember]
		public double STLAngleTolerance
		{
			get { return stlAngleTolerance; }
			set { stlAngleTolerance = value; }
		}

		[DataMember]
		public bool STLDontTranslate
		{
			get { return stlDontTranslate; }
			set { stlDontTranslate = value; }
		}

   		/// <summary>
   		/// The underscore names become the serialized member names unchanged, so the data uses
   		/// D3MF_ and AMF_ names while the fields use d3mf and amf prefixes.
   		/// </summary>
   		[DataMember]
		public int D3MF_ExportUnits
		{
			get { return d3mfExportUnits; }
			set { d3mfExportUnits = value; }
		}

		[DataMember]
		public int D3MF_Quality
		{
			get { return d3mfQuality; }
			set { d3mfQuality = value; }
		}

		[DataMember]	
		public double D3MF_Deviation
		{
			get { return d3mfDeviation; }
			set { d3mfDeviation = value; }
		}

		[DataMember]
		public double D3MF_AngleTolerance
		{
			get { return d3mfAngleTolerance; }
			set { d3mfAngleTolerance = value; }
		}

		[DataMember]
		public bool D3MF_Show3MFInfo
		{
			get { return d3mfShow3MFInfo; }
			set { d3mfShow3MFInfo = value; }
		}

		[DataMember]
		public bool D3MF_IncludeMaterials
		{
			get { return d3mfIncludeMaterials; }
			set { d3mfIncludeMaterials = value; }
		}

		[DataMember]
		public bool D3MF_IncludeAppearances
		{
			get { return d3mfIncludeAppearances; }
			set { d3mfIncludeAppearances = value; }
		}

		[DataMember]
		public bool D3MF_IncludeDecals
		{
			get { return d3mfIncludeDecals; }
			set { d3mfIncludeDecals = value; }
		}

		[DataMember]
		public bool AMF_CompressFile
		{
			get { return amfCompressFile; }
			set { amfCompressFile = value; }
		}

		[DataMember]
		public int AMF_ExportUnits
		{
			get { return amfExportUnits; }
			set { amfExportUnits = value; }
		}

		[DataMember]
		public int AMF_Quality
		{
			get { return amfQuality; }
			set { amfQuality = value; }
		}

		[DataMember]
		public double AMF_Deviation
		{
			get { return amfDeviation; }
			set { amfDeviation = value; }
		}

		[DataMember]
		public double AMF_AngleTolerance
		{
			get { return amfAngleTolerance; }
			set { amfAngleTolerance = value; }
		}

		[DataMember]
		public bool AMF_IncludeMaterials
		{
			get { return amfIncludeMaterials; }
			set { amfIncludeMaterials = value; }
		}

		[DataMember]
		public bool AMF_IncludeColors
		{
			get { return amfIncludeColors; }
			set { amfIncludeColors = value; }
		}

		/*Image Properies*/

		[DataMember]
		public bool IncludeLayersNotPrint
		{
			get { return includeLayersNotPrint; }
			set { includeLayersNotPrint = value; }
		}

		[DataMember]
		public bool Zoom2Fit
		{
			get { return zoom2Fit; }
			set { zoom2Fit = value; }
		}

		[DataMember]
		public int ImageType
		{
			get { return imageType; }
			set { imageType = value; }
		}

		[DataMember]
		public int PrintCapture
		{
			get { return printCapture; }
			set { printCapture = value; }
		}

		[DataMember]
		public int IDPI
		{
			get { return iDPI; }
			set { iDPI = value; }
		}

		/// <summary>
		/// The contract name follows this spelling exactly; correcting it would change the
		/// serialized name and stop existing data from filling the property.
		/// </summary>
		[DataMember]
		public int PaperImazeSize
		{
			get { return paperImazeSize; }
			set { paperImazeSize = value; }
		}

		/// <summary>
		/// IWidth, IHeight, IDPI and IUnits are stored side by side; nothing here computes a width
		/// or height from DPI, units, PaperImazeSize or UseSheetSize, so each must be set on its
		/// own.
		/// </summary>
		[DataMember]
		public int IWidth
		{
			get { return iWidth; }
			set { iWidth = value; }
		}

		[DataMember]
		public int IHeight
		{
			get { return iHeight; }
			set { iHeight = value; }
		}

		[DataMember]
		public int IUnits
		{
			get { return iUnits; }
			set { iUnits = value; }
		}	

		[DataMember]
		public int JpgCompression
		{
			get { return jpgCompression; }
			set { jpgCompression = value; }
		}

		[DataMember]
		public int TifCompression
		{
			get { return tifCompression; }
			set { tifCompression = value; }
		}	

		[DataMember]
		public int SheetType
		{
			get { return sheetType; }
			set { sheetType = value; }
		}

		[DataMember]
		public bool TextPadding
		{
			get { return textPadding; }
			set { textPadding = value; }
		}				

		[DataMember]
		public bool UseSheetSize
		{
			get { return useSheetSize; }
			set { useSheetSize = value; }
		}
		#endregion

		/// <summary>
		/// Returns object, so callers cast the result back to ExportFilesAtomTask. The copy
		/// constructor gives the clone its own copy of every field declared here, so later setter
		/// calls on the clone leave the original unchanged; how base-class state is copied depends
		/// on the base constructor it calls.
		/// </summary>
		public override object Clone()
		{	
			return new ExportFilesAtomTask(this);
		}
	}
}
