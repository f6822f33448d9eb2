/*
 * COM view of one node's network test result. The DispIds do not follow member order, so
 * late-bound callers must use the listed numbers.
 */
using System;
using System.Runtime.InteropServices;
using SolidWorks.DTS.Common;

namespace DTS
{
    [GuidAttribute("0528E45D-1DD7-41a5-9153-8C3630024779")]
    public interface IDTSNetworkTest
    {
        [DispId(1)]
        Int32 Ping { get; set; }

        [DispId(2)]
        string Node { get; set; }

        /// <summary>
        /// Returns the paths in the order they were added.
        /// </summary>
        [DispId(5)]
        string[] GetSucceededPaths();

        [DispId(3)]
        string[] GetFailedPaths();

        [DispId(4)]
        void AddFailedPath(string path);

        [DispId(6)]
        void AddSucceededPath(string path);

        [DispId(7)]
        bool Coordinator { get; set; }
    }
}
