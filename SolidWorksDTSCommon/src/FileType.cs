/*
 * None is zero, and Assembly and Drawing follow Part as 2 and 3.
 */
namespace SolidWorks.DTS.Common
{
    public enum FileType
    {
        None = 0,
        Part = 1,
        Assembly,
        Drawing
    }
}
