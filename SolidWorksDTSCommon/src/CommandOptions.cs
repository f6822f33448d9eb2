namespace SolidWorks.DTS.Common
{
    /// <summary>
    /// Options for the commands that a runner passes on with a task.
    /// </summary>
    public enum CommandOptions
    {
        DoNotLoadAnyExtRef = 0
    }
}
