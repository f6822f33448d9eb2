// Stand-in for the CAD program's application interface (interop type), with the members SWRunner calls.
namespace SolidWorks.Interop.sldworks
{
    public interface ISldWorks
    {
        bool CloseAllDocuments(bool IncludeUnsaved);
        void ExitApp();
        string GetCurrentWorkingDirectory();
        bool SetCurrentWorkingDirectory(string CurrentWorkingDirectory);
        string GetSearchFolders(int FolderType);
        bool SetSearchFolders(int FolderType, string Folders);
    }
}
