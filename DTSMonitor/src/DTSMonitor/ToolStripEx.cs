/*
 * Gives a tool strip ToolStripExColorTable colours, square corners and white text, all set once
 * when the control is created.
 */
using System.Windows.Forms;

namespace DTSMonitor
{
    public class ToolStripEx : ToolStrip
    {
        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            ToolStripProfessionalRenderer tspr = new ToolStripProfessionalRenderer(new ToolStripExColorTable());
            tspr.RoundedEdges = false;

            this.ForeColor = System.Drawing.Color.White;

            this.Renderer = tspr;
        }
    }
}
