using System.Windows.Forms;

namespace SolidWorks.Utils.FolderBrowser
{
    /// <summary>
    /// Lets the user choose a folder; DirectoryPath is the starting folder and, after OK, the
    /// chosen one.
    /// </summary>
    public class FolderBrowser
    {
        public string DirectoryPath { get; set; }

        public DialogResult OpenDialog(IWin32Window owner, string caption)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = caption;
                if (DirectoryPath != null)
                {
                    dialog.SelectedPath = DirectoryPath;
                }
                DialogResult result = dialog.ShowDialog(owner);
                if (result == DialogResult.OK)
                {
                    DirectoryPath = dialog.SelectedPath;
                }
                return result;
            }
        }
    }
}
