namespace DTSMonitor
{
    /// <summary>
    /// Indexes of taskGrid's columns, in the order InitializeComponent adds them (0 is the
    /// expand/collapse column).
    /// </summary>
    public enum TaskColumn
    {
        Title = 1,
        Time = 2,
        Date = 3,
        Status = 4,
        ProcessedBy = 5,
        Progress = 6,
        Owner = 7
    }
}
