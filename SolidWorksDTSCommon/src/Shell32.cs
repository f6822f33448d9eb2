/*
 * P/Invoke declarations for the Windows shell folder browser: the BROWSEINFO struct, its style
 * flags and messages, the callback delegate and two shell32 entry points. A caller fills
 * BROWSEINFO and calls SHBrowseForFolder, which returns an item-ID list pointer, or zero if the
 * dialog is cancelled. SHGetPathFromIDList then turns that pointer into a path in a StringBuilder
 * of at least MAX_PATH characters.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace SolidWorks.DTS.Common
{
    public class Shell32
    {
        public const int	MAX_PATH = 260;
        public const int WM_USER = 0x0400;

        /// <summary>
        /// Sequential layout keeps the field order the native struct expects.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        public struct BROWSEINFO {    // bi
            public IntPtr hwndOwner;
            public IntPtr pidlRoot; 
            public string pszDisplayName;
            public string lpszTitle;
            public uint ulFlags;   
            /// <summary>
            /// Marshalled as a native function pointer. The delegate must stay referenced for as
            /// long as the dialog can call it, or the garbage collector may collect it.
            /// </summary>
            [MarshalAs(UnmanagedType.FunctionPtr)]
            public BrowseCallBackProc lpfn;
            public IntPtr lParam;
            public int iImage;
        } 

        [Flags]
            public enum BffStyles : int 
        {
            BIF_RETURNONLYFSDIRS = 0x0001,
            BIF_DONTGOBELOWDOMAIN = 0x0002,
            BIF_RETURNFSANCESTORS = 0x0008,
            BIF_EDITBOX = 0x0010,
            BIF_VALIDATE = 0x0020,
            BIF_NEWDIALOGSTYLE = 0x0040,
            /// <summary>
            /// 0x0010 + 0x0040 = 0x0050. Addition equals OR here because the two bits don't
            /// overlap.
            /// </summary>
            BIF_USENEWUI = BIF_EDITBOX + BIF_NEWDIALOGSTYLE,
            BIF_BROWSEINCLUDEURLS = 0x0080,
            BIF_UAHINT = 0x0100,
            BIF_NONEWFOLDERBUTTON = 0x0200,
            BIF_NOTRANSLATETARGETS = 0x0400,
            BIF_BROWSEFORCOMPUTER = 0x1000,
            BIF_BROWSEFORPRINTER = 0x2000,
            BIF_BROWSEINCLUDEFILES = 0x4000,
            BIF_SHAREABLE = 0x8000,
        }; 

        /// <summary>
        /// No CharSet is given here or on BROWSEINFO, so both default to Ansi, and the struct's
        /// strings are marshalled as ANSI.
        /// </summary>
        [DllImport("Shell32.dll", EntryPoint = "SHBrowseForFolder")]
        public static extern IntPtr SHBrowseForFolder(ref BROWSEINFO lbpi);

        /// <summary>
        /// Returns nonzero on success; pszPath needs a capacity of at least MAX_PATH.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        public static extern uint SHGetPathFromIDList(IntPtr pidl, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszPath);

        /// <summary>
        /// The low values are sent by the dialog to the callback. The WM_USER-based ones are sent
        /// to the dialog window. Each unsuffixed alias equals its W member; for example,
        /// BFFM_SETSELECTION is 0x0400 + 103 = 1127.
        /// </summary>
        public enum BffMessages : int
        {
            BFFM_INITIALIZED = 1,
            BFFM_SELCHANGED = 2,
            BFFM_VALIDATEFAILED = BFFM_VALIDATEFAILEDW,
            BFFM_VALIDATEFAILEDA = 3,// lParam:szPath ret:1(cont),0(EndDialog)
            BFFM_VALIDATEFAILEDW = 4,// lParam:wzPath ret:1(cont),0(EndDialog)
            BFFM_IUNKNOWN = 5, // provides IUnknown to client. lParam: IUnknown*
            BFFM_SELSETSTATUSTEXT = BFFM_SELSETSTATUSTEXTW,
            BFFM_SELSETSTATUSTEXTA = (WM_USER + 100),
            BFFM_ENABLEOK = (WM_USER + 101),
            BFFM_SETSELECTION = BFFM_SETSELECTIONW,
            BFFM_SETSELECTIONA = (WM_USER + 102),
            BFFM_SETSELECTIONW = (WM_USER + 103),
            BFFM_SELSETSTATUSTEXTW = (WM_USER + 104),
            BFFM_SETOKTEXT = (WM_USER + 105), // Unicode only
            BFFM_SETEXPANDED = (WM_USER + 106) // Unicode only
        } 

        /// <summary>
        /// The dialog calls this with its window, a BffMessages value, a message argument and the
        /// BROWSEINFO lParam as lpData.
        /// </summary>
        public delegate int BrowseCallBackProc (IntPtr hwnd, uint uMsg, IntPtr lParam, IntPtr lpData);
        
    }
}
