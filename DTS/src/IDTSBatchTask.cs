/*
 * COM interface for a batch of atom tasks that carries scheduling, ordering, timeout and the
 * target data source. When a batch is sent, DTSApplication casts it to DTSBatchTask and copies
 * these values into the service batch.
 */
using System;
using System.Runtime.InteropServices;
using SolidWorks.DTS.Common;

namespace DTS
{
    /// <summary>
    /// Type selects how options are read; only FileConversion gets options.
    /// </summary>
    [GuidAttribute("7572E544-5A3F-4492-A3EB-0D7CB635E847")]
    public interface IDTSBatchTask
    {
        //
        // Properties
        //
        [DispId(1)]
        Int32 Id { get; set; }

        [DispId(2)]
        string Name { get; set; }

        [DispId(3)]
        Int32 Type{ get; set; }

        [DispId(4)]
        IDTSOptions Options { get; set; }

        /// <summary>
        /// Scheduled, AfterPrevious and Timeout are copied unchanged into the service batch.
        /// </summary>
        [DispId(11)]
        DateTime Scheduled { get; set; }

        [DispId(12)]
        bool AfterPrevious { get; set; }

        [DispId(13)]
        Int32 Priority { get; set; }

        //
        // Methods
        //
        [DispId(14)]
        void AddAtomTask(IDTSAtomTask atom);

        /// <summary>
        /// DatabaseSource is registered together with SWVersion on the runner proxy before the
        /// batch is sent.
        /// </summary>
        [DispId(15)]
        string DatabaseSource { get; set; }

        /// <summary>
        /// Parsed into a ProductVersion for the batch, so the text must be in a form that
        /// ProductVersion accepts.
        /// </summary>
        [DispId(16)]
        string SWVersion { get; set; }

        [DispId(17)]
        int Timeout { get; set; }
    }
}
