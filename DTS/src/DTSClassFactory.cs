using System.Runtime.InteropServices;

namespace DTS
{
    /// <summary>
    /// COM-creatable factory that hands out a new DTSApplication on every call.
    /// </summary>
    [GuidAttribute("D9E3A1C7-4B58-4E2F-A06D-7C81F5B2E934")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    public class DTSClassFactory : IDTSClassFactory
    {
        public IDTSApplication GetApplication()
        {
            return new DTSApplication();
        }
    }
}
