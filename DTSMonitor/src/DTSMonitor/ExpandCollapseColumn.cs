/*
 * Text column whose new cells are copied from an ExpandCollapseCell template.
 */
using System.Windows.Forms;

namespace DTSMonitor
{
    public class ExpandCollapseColumn:DataGridViewTextBoxColumn
    {

        public ExpandCollapseColumn()
        {
            CellTemplate = new ExpandCollapseCell();
        }

    }
}
