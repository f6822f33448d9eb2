/*
 * Holds the settings of one PDM export task: general path and flag options, then option groups
 * named for DXF, IGES, PDF and STEP. Each option is a private field behind a plain get/set
 * property marked as a data member, so the data-contract serializer reads and writes the values
 * through the properties, not the fields. The copy constructor copies every field after the base
 * copy, and Clone relies on it. Adding an option therefore takes a field, a property and a line in
 * that constructor, or clones silently lose the value.
 */
using System;
using System.Runtime.Serialization;

namespace SolidWorks.DTS.Common
{
	[DataContract]
	public class PdmwExportAtomTask : AtomTask
	{
		/// <summary>
		/// No field has an initializer, so a new instance from this constructor starts with every
		/// flag false, every number 0 and every string null until the caller sets them.
		/// </summary>
		public PdmwExportAtomTask()
		{
		}
		/// <summary>
		/// Copies all 37 backing fields one by one after the AtomTask part is copied. They are
		/// strings, bools, shorts and one double, so later changes to a property on either object
		/// never reach the other. Strings are shared but immutable.
		/// </summary>
		public PdmwExportAtomTask(PdmwExportAtomTask atom) : base(atom)
		{
			m_exportWorkingDir = atom.m_exportWorkingDir;
			m_errorFilePath = atom.m_errorFilePath;
			m_exportFileName = atom.m_exportFileName;
			m_exportFileType = atom.m_exportFileType;
			m_doExportToLocalFolder = atom.m_doExportToLocalFolder;
			m_exportToDir = atom.m_exportToDir;
			m_doUpdateViewingFilesInVault = atom.m_doUpdateViewingFilesInVault;
			m_doUpdateAllDrawings = atom.m_doUpdateAllDrawings;
			m_doAllRevisions = atom.m_doAllRevisions;
			m_taskFileType = atom.m_taskFileType;
			m_dxfMappingFlag = atom.m_dxfMappingFlag;
			m_dxfMappingFileName = atom.m_dxfMappingFileName;
			m_dxfDontShowMappingFlag = atom.m_dxfDontShowMappingFlag;
			m_dxfOutputNoScaleFlag = atom.m_dxfOutputNoScaleFlag;
			m_dxfSaveFormat = atom.m_dxfSaveFormat;
			m_dxfFontTrueType = atom.m_dxfFontTrueType;
			m_dxfLineStyleAutocadStdFlag = atom.m_dxfLineStyleAutocadStdFlag;
			m_dxfOutputScaleFactor = atom.m_dxfOutputScaleFactor;
			m_dxfSheetRangeType = atom.m_dxfSheetRangeType;
			m_dxfSheetRange = atom.m_dxfSheetRange;
			m_igesOutputSolidSurface = atom.m_igesOutputSolidSurface;
			m_igesExportCurve = atom.m_igesExportCurve;
			m_igesOutputWireFrame = atom.m_igesOutputWireFrame;
			m_igesExportSketch = atom.m_igesExportSketch;
			m_igesOutputGeometryAccuracy = atom.m_igesOutputGeometryAccuracy;
			m_igesOutputAsmFile = atom.m_igesOutputAsmFile;
			m_igesOutputAsmFileFormat = atom.m_igesOutputAsmFileFormat;
			m_igesRep = atom.m_igesRep;
			m_igesSystem = atom.m_igesSystem;
			m_igesCurveRep = atom.m_igesCurveRep;
			m_pdfInColor = atom.m_pdfInColor;
			m_pdfEmbedFonts = atom.m_pdfEmbedFonts;
			m_pdfHighQuality = atom.m_pdfHighQuality;
			m_pdfPrintHeaderFooter = atom.m_pdfPrintHeaderFooter;
			m_pdfUsePrinterLineWeights = atom.m_pdfUsePrinterLineWeights;
			m_stepGeometryPreference = atom.m_stepGeometryPreference;
			m_stepType = atom.m_stepType;
		}

		/// <summary>
		/// Computed and not marked as a data member, so the type is never written to the stream. A
		/// deserialized instance reports ExportPdmworks from this override alone.
		/// </summary>
		public override TaskType Type => TaskType.ExportPdmworks;

		/// <summary>
		/// Only the property carries the DataMember attribute, so the serialized member name is
		/// exportWorkingDir. Renaming the property changes the contract; renaming the field does
		/// not.
		/// </summary>
		private string m_exportWorkingDir;
		[DataMember]
		public string exportWorkingDir
		{
			get => m_exportWorkingDir;
			set => m_exportWorkingDir = value;
		}

		private string m_errorFilePath;
		/// <summary>
		/// The setter does no checks, so null, empty or relative paths are stored exactly as given.
		/// The same holds for every other property in this class.
		/// </summary>
		[DataMember]
		public string errorFilePath
		{
			get => m_errorFilePath;
			set => m_errorFilePath = value;
		}

		private string m_exportFileName;
		[DataMember]
		public string exportFileName
		{
			get => m_exportFileName;
			set => m_exportFileName = value;
		}

		private string m_exportFileType;
		[DataMember]
		public string exportFileType
		{
			get => m_exportFileType;
			set => m_exportFileType = value;
		}

		/// <summary>
		/// Stored independently of exportToDir: nothing here requires a directory when this flag is
		/// true.
		/// </summary>
		private bool m_doExportToLocalFolder;
		[DataMember]
		public bool doExportToLocalFolder
		{
			get => m_doExportToLocalFolder;
			set => m_doExportToLocalFolder = value;
		}

		private string m_exportToDir;
		[DataMember]
		public string exportToDir
		{
			get => m_exportToDir;
			set => m_exportToDir = value;
		}

		private bool m_doUpdateViewingFilesInVault;
		[DataMember]
		public bool doUpdateViewingFilesInVault
		{
			get => m_doUpdateViewingFilesInVault;
			set => m_doUpdateViewingFilesInVault = value;
		}

		private bool m_doUpdateAllDrawings;
		[DataMember]
		public bool doUpdateAllDrawings
		{
			get => m_doUpdateAllDrawings;
			set => m_doUpdateAllDrawings = value;
		}

		private bool m_doAllRevisions;
		[DataMember]
		public bool doAllRevisions
		{
			get => m_doAllRevisions;
			set => m_doAllRevisions = value;
		}

		/// <summary>
		/// A free string, separate from exportFileType; neither setter checks the other or limits
		/// the values.
		/// </summary>
		private string m_taskFileType;
		[DataMember]
		public string taskFileType
		{
			get => m_taskFileType;
			set => m_taskFileType = value;
		}

		// These are the export data types

		// For the dxf data type...
		private bool m_dxfMappingFlag;
		/// <summary>
		/// The DXF group starts here. Its flags, shorts, double and strings hold no range checks,
		/// and on a fresh instance they are all zero, false or null.
		/// </summary>
		[DataMember]
		public bool dxfMappingFlag
		{
			get => m_dxfMappingFlag;
			set => m_dxfMappingFlag = value;
		}

		private string m_dxfMappingFileName;
		[DataMember]
		public string dxfMappingFileName
		{
			get { return m_dxfMappingFileName; }
			set { m_dxfMappingFileName = value; }
		}

		private bool m_dxfDontShowMappingFlag;
		[DataMember]
		public bool dxfDontShowMappingFlag
		{
			get { return m_dxfDontShowMappingFlag; }
			set { m_dxfDontShowMappingFlag = value; }
		}

		private bool m_dxfOutputNoScaleFlag;
		[DataMember]
		public bool dxfOutputNoScaleFlag
		{
			get { return m_dxfOutputNoScaleFlag; }
			set { m_dxfOutputNoScaleFlag = value; }
		}

		/// <summary>
		/// Any short value is kept unchanged. Callers must pass a value their reader understands,
		/// because nothing here maps or validates it.
		/// </summary>
		private short m_dxfSaveFormat;
		[DataMember]
		public short dxfSaveFormat
		{
			get { return m_dxfSaveFormat; }
			set { m_dxfSaveFormat = value; }
		}

		private short m_dxfFontTrueType;
		[DataMember]
		public short dxfFontTrueType
		{
			get { return m_dxfFontTrueType; }
			set { m_dxfFontTrueType = value; }
		}

		private bool m_dxfLineStyleAutocadStdFlag;
		[DataMember]
		public bool dxfLineStyleAutocadStdFlag
		{
			get { return m_dxfLineStyleAutocadStdFlag; }
			set { m_dxfLineStyleAutocadStdFlag = value; }
		}

		/// <summary>
		/// Defaults to 0.0 on a fresh instance, not 1.0, so a caller that leaves it unset passes
		/// zero along.
		/// </summary>
		private double m_dxfOutputScaleFactor;
		[DataMember]
		public double dxfOutputScaleFactor
		{
			get { return m_dxfOutputScaleFactor; }
			set { m_dxfOutputScaleFactor = value; }
		}

		private short m_dxfSheetRangeType;
		[DataMember]
		public short dxfSheetRangeType
		{
			get { return m_dxfSheetRangeType; }
			set { m_dxfSheetRangeType = value; }
		}

		/// <summary>
		/// Stored as text next to the numeric dxfSheetRangeType. The two are set separately and
		/// nothing here keeps them consistent.
		/// </summary>
		private string m_dxfSheetRange;
		[DataMember]
		public string dxfSheetRange
		{
			get { return m_dxfSheetRange; }
			set { m_dxfSheetRange = value; }
		}

		// For the iges data type...
		private bool m_igesOutputSolidSurface;
		/// <summary>
		/// The IGES group starts here: seven bools and three shorts, all copied by the copy
		/// constructor and serialized through their properties.
		/// </summary>
		[DataMember]
		public bool igesOutputSolidSurface
		{
			get { return m_igesOutputSolidSurface; }
			set { m_igesOutputSolidSurface = value; }
		}

		private bool m_igesExportCurve;
		[DataMember]
		public bool igesExportCurve
		{
			get { return m_igesExportCurve; }
			set { m_igesExportCurve = value; }
		}

		private bool m_igesOutputWireFrame;
		[DataMember]
		public bool igesOutputWireFrame
		{
			get { return m_igesOutputWireFrame; }
			set { m_igesOutputWireFrame = value; }
		}

		private bool m_igesExportSketch;
		[DataMember]
		public bool igesExportSketch
		{
			get { return m_igesExportSketch; }
			set { m_igesExportSketch = value; }
		}

		private bool m_igesOutputGeometryAccuracy;
		[DataMember]
		public bool igesOutputGeometryAccuracy
		{
			get { return m_igesOutputGeometryAccuracy; }
			set { m_igesOutputGeometryAccuracy = value; }
		}

		private bool m_igesOutputAsmFile;
		[DataMember]
		public bool igesOutputAsmFile
		{
			get { return m_igesOutputAsmFile; }
			set { m_igesOutputAsmFile = value; }
		}

		/// <summary>
		/// A bool despite the "Format" name; it holds only true or false, not a format code.
		/// </summary>
		private bool m_igesOutputAsmFileFormat;
		[DataMember]
		public bool igesOutputAsmFileFormat
		{
			get { return m_igesOutputAsmFileFormat; }
			set { m_igesOutputAsmFileFormat = value; }
		}

		private short m_igesRep;
		[DataMember]
		public short igesRep
		{
			get { return m_igesRep; }
			set { m_igesRep = value; }
		}

		private short m_igesSystem;
		[DataMember]
		public short igesSystem
		{
			get { return m_igesSystem; }
			set { m_igesSystem = value; }
		}

		private short m_igesCurveRep;
		[DataMember]
		public short igesCurveRep
		{
			get { return m_igesCurveRep; }
			set { m_igesCurveRep = value; }
		}

		// For the pdf data type...
		private bool m_pdfInColor;
		/// <summary>
		/// The PDF group starts here: five bools, all false until set.
		/// </summary>
		[DataMember]
		public bool pdfInColor
		{
			get { return m_pdfInColor; }
			set { m_pdfInColor = value; }
		}

		private bool m_pdfEmbedFonts;
		[DataMember]
		public bool pdfEmbedFonts
		{
			get { return m_pdfEmbedFonts; }
			set { m_pdfEmbedFonts = value; }
		}

		private bool m_pdfHighQuality;
		[DataMember]
		public bool pdfHighQuality
		{
			get { return m_pdfHighQuality; }
			set { m_pdfHighQuality = value; }
		}

		private bool m_pdfPrintHeaderFooter;
		[DataMember]
		public bool pdfPrintHeaderFooter
		{
			get { return m_pdfPrintHeaderFooter; }
			set { m_pdfPrintHeaderFooter = value; }
		}

		private bool m_pdfUsePrinterLineWeights;
		[DataMember]
		public bool pdfUsePrinterLineWeights
		{
			get { return m_pdfUsePrinterLineWeights; }
			set { m_pdfUsePrinterLineWeights = value; }
		}

		// For the step data type...
		private short m_stepGeometryPreference;
		/// <summary>
		/// The STEP group starts here. It holds two shorts kept without range checks, and both are
		/// 0 on a fresh instance.
		/// </summary>
		[DataMember]
		public short stepGeometryPreference
		{
			get { return m_stepGeometryPreference; }
			set { m_stepGeometryPreference = value; }
		}

		private short m_stepType;
		[DataMember]
		public short stepType
		{
			get { return m_stepType; }
			set { m_stepType = value; }
		}


		/// <summary>
		/// Returns a separate PdmwExportAtomTask built by the copy constructor, so the clone
		/// carries exactly the fields that constructor copies.
		/// </summary>
		public override object Clone()  // implementing IClonable so that we can clone objects
		{
			return new PdmwExportAtomTask(this);
		}
	}
}
