// Stand-in for the CAD program's back-office conversion task (interop type), with the members SWRunner calls.
// With no CAD program to convert in, UpdateDocument checks what it was given and marks the document updated.
using System;
using System.IO;
using SolidWorks.Interop.sldworks;

namespace swBackOfficeTask
{
    public class clsConversionTask
    {
        private ISldWorks sldWorks;
        private string updatingDirectory;
        private string warningFilePath;

        public void SetSolidWorks(ref ISldWorks app) { sldWorks = app; }
        public void SetUpdatingDirectory(ref string directory) { updatingDirectory = directory; }
        public void SetWarningFilePath(ref string path) { warningFilePath = path; }
        public void SetOptions(ref bool openDocsSilent, ref bool autoUpdateBOM, ref bool activateAllConfigs) { }
        public void SetUpdateAll(ref bool updateAll) { }
        public void SetLoadExternalReferences(ref int setting) { }

        public bool UpdateDocument(string fileName, ref string errorDescription)
        {
            if (sldWorks == null)
                errorDescription = "Unable to create sldworks.application";
            else if (!Directory.Exists(updatingDirectory))
                errorDescription = "Unable to find updating directory";
            else if (!File.Exists(fileName))
                errorDescription = "Document not found";
            else if ((File.GetAttributes(fileName) & FileAttributes.ReadOnly) != 0)
                errorDescription = "Document is marked as read only";
            else
            {
                File.SetLastWriteTime(fileName, DateTime.Now);
                return true;
            }
            return false;
        }
    }
}
