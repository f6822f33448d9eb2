namespace SolidWorks.DTS.Common
{
    /// <summary>
    /// The numbering has gaps, and only explicitly numbered members hold fixed values.
    /// </summary>
    public enum TaskResult
    {
        None = 0,
        Succeeded = 5,
        Failed = 7,
        /// <summary>
        /// Unnumbered members count on from Failed, so FailedSearch through FailedRun take 8 to 12.
        /// </summary>
        FailedSearch,
        FailedBackup,
        FailedNoDataDir,
        FailedDBUpdate,
        FailedRun,
       
        /// <summary>
        /// Inserting a member before this line would shift the implicit values above it.
        /// </summary>
        FailedSaveResult = 14,

        FailedRegUpdate = 18,    // registry update failure
        FailedTimeout = 19,      // task timed out
        FailedFileMissing = 20,  // Valid task but the file is missing
        FailedFileReadOnly = 21, // Failed because the file is read only
        FailedFileLocked = 22,  // Failed because the file is Locked
        FailedFileViewOnly = 23, // Failed because the file is view-only
        /// <summary>
        /// This is a success result, even though its value falls among the failure codes.
        /// </summary>
        CompletedWithWarning = 24,	// Task was a success, but it succeeded with warnings
        FailedInitErrorLog = 25,	// SWDTS Doesn't have permission to create the ErrorLog.txt file for update cosmos works tasks
        FailedMacroNotRunning = 26,	// SWDTS Macro Module running.  Used to run Render Task.
        FailedWrongConfigurationName = 27,	// Needs a file with configuration name that matches
        FailedRunCosmosWorks = 28,	// Cosmos Works appeared to run Analysis but it was not successful
        FailedNoLicenseForSWOP = 29,// Failed due to missing SolidWorks Open Property Manager license
        FailedRunLogin = 30,
        FailedAlreadyUpToDate = 31,
        FailedToAccess3DExperience = 32, // Fail to get dependency file status
        FailedRunCore = 34, // DLL Error
        FailedFutureVersion = 36,   // File is in future version
        FailedOpenInSW = 37,    // Could not open file in sw
        FailedSWDocumentMgrInvalid = 38, // invalid product key
        FailedSolidWorksUpdate = 39, // Automatic update of document version to SolidWorks version failed

        /// <summary>
        /// Both render results count as completed, so value ranges cannot separate success from
        /// failure.
        /// </summary>
        SucceedRenderWithErrors = 42, // Actual results failed, but completed with no geometrical warnings.  Details are in the log file.
        SucceedRenderWithWarning = 43,	// Actual results completed, but with geometrical warnings.  Details are in the log file.

        FailedRenderNoFolderFound = 44,	// Used ONLY in instances where the task failed due to no images, failed rendered images, or failed animation
        FailedLargeRenderAborted = 45,	// Used when a Large Render job is aborted because the Animation failed or the Add-in was disabled (Web-2009)

        FailedDocumentNotFound = 48, // failed to find document version (either on server or locally)
        FailedNonSWDocument = 49,// trying to convert non-solidworks document
        FailedMissingDocumentVersion = 50, // missing document from backoffice i.e. solidworks14 or solidworks15
        FailedMissingSWVersion = 51, // Missing SolidWorks Version
        FailedAutoUpdateBOM = 52, // failure during BOM auto update.
        FailedUnexpected = 53,    // unhandled unexpected error
        LicenseUnavailable = 54,
        ModelTooLarge = 55,
        InvalidCommand = 56,
        InvalidDestination = 57,
        MissingDocRefs = 58,
        Aborted = 59,
        Cancelled = 60,
        ExecutorCrashed = 61,
        Maintenance = 62,
        Restarted = 63
    }
}
