/*
 * COM interface whose one method returns the application object.
 */
using System.Runtime.InteropServices;

namespace DTS
{
    [GuidAttribute("F20F25A8-D2F7-41b6-BD74-071366120FF8")]
    public  interface IDTSClassFactory
    {
        [DispId(1)]
        IDTSApplication GetApplication();
    }
}
