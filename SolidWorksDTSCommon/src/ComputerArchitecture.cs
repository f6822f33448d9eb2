/*
 * Names two processor architectures, each valued by its bit width.
 */
namespace SolidWorks.DTS.Common
{
    public enum ComputerArchitecture
    {
        X86 = 32,
        X64 = 64
    }
}
