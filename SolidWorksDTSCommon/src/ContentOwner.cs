/*
 * The zero value, and so the default, is MY_CONTENT, not None.
 */
namespace SolidWorks.DTS.Common
{
    public enum ContentOwner
    {
        MY_CONTENT,
        ALL_CONTENT,
        None
    }
}
