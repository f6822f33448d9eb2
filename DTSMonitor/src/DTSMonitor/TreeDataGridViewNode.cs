/*
 * Declares a row type that adds nothing to DataGridViewRow; its constructor only calls the base.
 */
using System.Windows.Forms;
using SolidWorks.DTS.Services;
using SolidWorks.DTS.Common;

namespace DTSMonitor
{
    public class TreeDataGridViewNode : DataGridViewRow
    {
        public TreeDataGridViewNode()
            : base()
        {

        }

    }
}
