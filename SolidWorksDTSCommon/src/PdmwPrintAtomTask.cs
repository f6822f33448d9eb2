/*
 * Carries the print settings of one Pdmw print atom as a data contract: output and error
 * locations, the printer choice, page setup and print options. The class only stores these values;
 * nothing here reads or checks them. Type reports PrintPdmworks for every instance. Clone goes
 * through the copy constructor, which chains to the AtomTask copy, so the graph lists are fresh,
 * and then copies every field of this class.
 */
using System;
using System.ServiceModel;
using System.Runtime.Serialization;

namespace SolidWorks.DTS.Common
{
    /// <summary>
    /// Only the properties carry DataMember, so the wire names are the property names exactly as
    /// written, lowercase first letter included; renaming a property changes the data contract.
    /// </summary>
    [DataContract]
    public class PdmwPrintAtomTask : AtomTask
    {
        /// <summary>
        /// The parameterless constructor sets none of these, so a new task starts with null
        /// strings, 0 for the ints and the double, and false for the bools.
        /// </summary>
        private string m_printingDir;
        private string m_errorFilePath;
        private string m_taskFileType;
        private string m_printFileName;
        /// <summary>
        /// printUseDefault and pageSetupUseDefault are strings rather than bools, and their text is
        /// passed on unchanged.
        /// </summary>
        private string m_printUseDefault;
        private string m_printPrinter;
        private string m_pageSetupUseDefault;
        /// <summary>
        /// The page setup values are plain ints that are not checked against any range here; an
        /// unset one holds 0.
        /// </summary>
        private int m_pageSetupPaperSize;
        private int m_pageSetupPaperLength;
        private int m_pageSetupPaperWidth;
        private int m_pageSetupPaperSource;
        private int m_pageSetupPaperOrientation;
        private int m_pageSetupDrawingColor;
        private bool m_pageSetupHighQuality;
        private bool m_pageSetupScaleDraftEdges;
        private bool m_pageSetupScaleToFit;
        private double m_pageSetupScaleFactor;
        /// <summary>
        /// printRange is an int, while printPageRange holds a range as text; both are kept, and
        /// nothing here makes them agree.
        /// </summary>
        private int m_printRange;
        private string m_printPageRange;
        private int m_printCopies;
        private int m_printCollate;
        private int m_printBackGround;
        private bool m_printConvertToPrecise;
        private bool m_printCrossHatch;
        private bool m_printWhiteItemsBlack;
        private bool m_printGrid;
        private bool m_printZoneLines;
        private bool m_printToLocalFolder;
        private string m_printToOtherFolder;

        public PdmwPrintAtomTask()
        {
        }

        /// <summary>
        /// Copies all 29 fields one by one after the base copy. A field added to this class must
        /// also be added here, or Clone silently leaves it at its default.
        /// </summary>
        public PdmwPrintAtomTask(PdmwPrintAtomTask atom) : base(atom)
        {
            m_printingDir = atom.m_printingDir;
            m_errorFilePath = atom.m_errorFilePath;
            m_taskFileType = atom.m_taskFileType;
            m_printFileName = atom.m_printFileName;
            m_printUseDefault = atom.m_printUseDefault;
            m_printPrinter = atom.m_printPrinter;
            m_pageSetupUseDefault = atom.m_pageSetupUseDefault;
            m_pageSetupPaperSize = atom.m_pageSetupPaperSize;
            m_pageSetupPaperLength = atom.m_pageSetupPaperLength;
            m_pageSetupPaperWidth = atom.m_pageSetupPaperWidth;
            m_pageSetupPaperSource = atom.m_pageSetupPaperSource;
            m_pageSetupPaperOrientation = atom.m_pageSetupPaperOrientation;
            m_pageSetupDrawingColor = atom.m_pageSetupDrawingColor;
            m_pageSetupHighQuality = atom.m_pageSetupHighQuality;
            m_pageSetupScaleDraftEdges = atom.m_pageSetupScaleDraftEdges;
            m_pageSetupScaleToFit = atom.m_pageSetupScaleToFit;
            m_pageSetupScaleFactor = atom.m_pageSetupScaleFactor;
            m_printRange = atom.m_printRange;
            m_printPageRange = atom.m_printPageRange;
            m_printCopies = atom.m_printCopies;
            m_printCollate = atom.m_printCollate;
            m_printBackGround = atom.m_printBackGround;
            m_printConvertToPrecise = atom.m_printConvertToPrecise;
            m_printCrossHatch = atom.m_printCrossHatch;
            m_printWhiteItemsBlack = atom.m_printWhiteItemsBlack;
            m_printGrid = atom.m_printGrid;
            m_printZoneLines = atom.m_printZoneLines;
            m_printToLocalFolder = atom.m_printToLocalFolder;
            m_printToOtherFolder = atom.m_printToOtherFolder;
        }

        /// <summary>
        /// Constant for this class; with no setter and no DataMember, it is not part of the
        /// serialized data.
        /// </summary>
        public override TaskType Type
        {
            get { return TaskType.PrintPdmworks; }
        }

        /// <summary>
        /// printToLocalFolder and printToOtherFolder are separate members; setting one neither
        /// clears nor checks the other.
        /// </summary>
        [DataMember]
        public bool printToLocalFolder
        {
            get { return m_printToLocalFolder; }
            set { m_printToLocalFolder = value; }
        }

        [DataMember]
        public string printToOtherFolder
        {
            get { return m_printToOtherFolder; }
            set { m_printToOtherFolder = value; }
        }

        /// <summary>
        /// A plain string; no path check or path combining is done here.
        /// </summary>
        [DataMember]
        public string printingDir
        {
            get { return m_printingDir; }
            set { m_printingDir = value; }
        }

        [DataMember]
        public string errorFilePath
        {
            get { return m_errorFilePath; }
            set { m_errorFilePath = value; }
        }

        [DataMember]
        public string taskFileType
        {
            get { return m_taskFileType; }
            set { m_taskFileType = value; }
        }

        [DataMember]
        public string printFileName
        {
            get { return m_printFileName; }
            set { m_printFileName = value; }
        }

        [DataMember]
        public string printUseDefault
        {
            get { return m_printUseDefault; }
            set { m_printUseDefault = value; }
        }

        [DataMember]
        public string printPrinter
        {
            get { return m_printPrinter; }
            set { m_printPrinter = value; }
        }

        [DataMember]
        public string pageSetupUseDefault
        {
            get { return m_pageSetupUseDefault; }
            set { m_pageSetupUseDefault = value; }
        }

        [DataMember]
        public int pageSetupPaperSize
        {
            get { return m_pageSetupPaperSize; }
            set { m_pageSetupPaperSize = value; }
        }

        [DataMember]
        public int pageSetupPaperLength
        {
            get { return m_pageSetupPaperLength; }
            set { m_pageSetupPaperLength = value; }
        }

        [DataMember]
        public int pageSetupPaperWidth
        {
            get { return m_pageSetupPaperWidth; }
            set { m_pageSetupPaperWidth = value; }
        }

        [DataMember]
        public int pageSetupPaperSource
        {
            get { return m_pageSetupPaperSource; }
            set { m_pageSetupPaperSource = value; }
        }

        [DataMember]
        public int pageSetupPaperOrientation
        {
            get { return m_pageSetupPaperOrientation; }
            set { m_pageSetupPaperOrientation = value; }
        }

        [DataMember]
        public int pageSetupDrawingColor
        {
            get { return m_pageSetupDrawingColor; }
            set { m_pageSetupDrawingColor = value; }
        }

        [DataMember]
        public bool pageSetupHighQuality
        {
            get { return m_pageSetupHighQuality; }
            set { m_pageSetupHighQuality = value; }
        }

        [DataMember]
        public bool pageSetupScaleDraftEdges
        {
            get { return m_pageSetupScaleDraftEdges; }
            set { m_pageSetupScaleDraftEdges = value; }
        }

        [DataMember]
        public bool pageSetupScaleToFit
        {
            get { return m_pageSetupScaleToFit; }
            set { m_pageSetupScaleToFit = value; }
        }

        /// <summary>
        /// A double, so fractional scales are kept; it is stored even when pageSetupScaleToFit is
        /// true.
        /// </summary>
        [DataMember]
        public double pageSetupScaleFactor
        {
            get { return m_pageSetupScaleFactor; }
            set { m_pageSetupScaleFactor = value; }
        }

        [DataMember]
        public int printRange
        {
            get { return m_printRange; }
            set { m_printRange = value; }
        }

        [DataMember]
        public string printPageRange
        {
            get { return m_printPageRange; }
            set { m_printPageRange = value; }
        }

        /// <summary>
        /// Not limited here; zero or negative counts are kept as given.
        /// </summary>
        [DataMember]
        public int printCopies
        {
            get { return m_printCopies; }
            set { m_printCopies = value; }
        }

        [DataMember]
        public int printCollate
        {
            get { return m_printCollate; }
            set { m_printCollate = value; }
        }

        /// <summary>
        /// Stored as an int, like printCollate, not as a bool.
        /// </summary>
        [DataMember]
        public int printBackGround
        {
            get { return m_printBackGround; }
            set { m_printBackGround = value; }
        }

        /// <summary>
        /// The bool print options below are independent flags that default to false.
        /// </summary>
        [DataMember]
        public bool printConvertToPrecise
        {
            get { return m_printConvertToPrecise; }
            set { m_printConvertToPrecise = value; }
        }

        [DataMember]
        public bool printCrossHatch
        {
            get { return m_printCrossHatch; }
            set { m_printCrossHatch = value; }
        }

        [DataMember]
        public bool printWhiteItemsBlack
        {
            get { return m_printWhiteItemsBlack; }
            set { m_printWhiteItemsBlack = value; }
        }

        [DataMember]
        public bool printGrid
        {
            get { return m_printGrid; }
            set { m_printGrid = value; }
        }

        [DataMember]
        public bool printZoneLines
        {
            get { return m_printZoneLines; }
            set { m_printZoneLines = value; }
        }

        /// <summary>
        /// Returns a new object built by the copy constructor, so later changes to either task's
        /// lists do not reach the other. The string values are shared, and strings cannot be
        /// changed in place.
        /// </summary>
        public override object Clone()
        {
            return new PdmwPrintAtomTask(this);
        }
    }
}
