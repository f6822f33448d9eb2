/*
 * Three service kinds; TaskServiceProxy passes Task to pick its endpoint address.
 */
namespace SolidWorks.DTS.Common
{
    public enum ServiceType
    {
        Node,
        Task,
        Runner
    }
}
