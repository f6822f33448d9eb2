/*
 * Declares two ole32.dll functions for managed code: one fetches the running object table and one
 * builds an item moniker. Both return the native HRESULT as an int, so callers must check it
 * themselves rather than expect an exception.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace SolidWorks.DTS.Common
{
    public class Ole32
    {
        [DllImport("ole32.dll")]
        public static extern int GetRunningObjectTable(uint reserved,
                                                       out IRunningObjectTable pprot);
        /// <summary>
        /// The delimiter and item text go in as raw byte arrays, so the caller chooses their
        /// encoding and terminator.
        /// </summary>
        [DllImport("ole32.dll")]
        public static extern int CreateItemMoniker(
            byte[] lpszDelim,
            byte[] lpszItem,
            out IMoniker ppmk);
    }
}
