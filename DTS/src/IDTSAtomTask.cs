using System;
using System.Runtime.InteropServices;
using SolidWorks.DTS.Common;

namespace DTS
{
    /// <summary>
    /// Type must equal the FileConversion TaskType value, or the atom is dropped to null when the batch
    /// is sent.
    /// </summary>
    [GuidAttribute("50A8C066-BA89-4b04-BC68-84D19A8418D7")]
    public interface IDTSAtomTask
    {
        //
        // Properties
        //
        [DispId(1)]
        Int32 Id { get; set; }

        [DispId(2)]
        string Name { get; set; }

        [DispId(3)]
        Int32 Type { get; set; }

        [DispId(4)]
        IDTSOptions Options { get; set; }

        [DispId(11)]
        string Filename { get; set; }

        //
        // Methods
        //
        [DispId(12)]
        void AddDependency( Int32 dependency);

        [DispId(13)]
        void AddParent(Int32 parent);
    }
}
