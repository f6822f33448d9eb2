/*
 * COM interface that can only add key/value options. Reading them back needs the concrete
 * DTSOptions.
 */
using System.Runtime.InteropServices;

namespace DTS
{
    [GuidAttribute("1BC8CBD2-84BD-4009-BA26-68386F7A5BF5")]
    public interface IDTSOptions
    {
        //
        //Methods
        //
        [DispId(1)]
        void AddOption(string key, string value);
    }
}
