/*
 * Supplies fixed colours to the professional tool-strip renderer for the button border, the button
 * gradients and the strip background. Every colour it does not override comes from the base table.
 */
using System.Windows.Forms;
using System.Drawing;

namespace DTSMonitor
{
    public class ToolStripExColorTable : ProfessionalColorTable
    {
        #region Selected from ToolStrip

        public override Color ButtonSelectedBorder
        {
            get { return Color.FromArgb(87, 91, 107); }
        }

        #endregion

        #region Pressed from ToolStripButton

        /// <summary>
        /// Each gradient here runs from its lightest colour at Begin to its darkest at End. The
        /// pressed gradient, for example, goes from 96 to 54 to 19 in red.
        /// </summary>
        public override Color ButtonPressedGradientBegin
        {
            get { return Color.FromArgb(96, 100, 116); }
        }

        public override Color ButtonPressedGradientMiddle
        {
            get { return Color.FromArgb(54, 58, 74); }
        }

        public override Color ButtonPressedGradientEnd
        {
            get { return Color.FromArgb(19, 23, 39); }
        }

        #endregion

        #region Checked from ToolStripButton

        public override Color ButtonSelectedGradientBegin
        {
            get { return Color.FromArgb(162, 166, 182); }
        }

        public override Color ButtonSelectedGradientMiddle
        {
            get { return Color.FromArgb(120, 124, 140); }
        }

        public override Color ButtonSelectedGradientEnd
        {
            get { return Color.FromArgb(85, 89, 105); }
        }

        /// <summary>
        /// The checked colours are the only ones here that break the grey-blue pattern, where green
        /// is red plus 4 and blue is red plus 20.
        /// </summary>
        public override Color ButtonCheckedGradientBegin
        {
            get {  return Color.FromArgb(23, 34, 54); }
        }

        public override Color ButtonCheckedGradientMiddle
        {
            get { return Color.FromArgb(12, 24, 44); }
        }

        public override Color ButtonCheckedGradientEnd
        {
            get { return Color.FromArgb(0, 14, 37); }
        }

        #endregion

        #region Toolstrip background

        /// <summary>
        /// The strip background follows the same pattern, from 129,133,149 down to 52,56,72.
        /// </summary>
        public override Color ToolStripGradientBegin
        {
            get { return Color.FromArgb(129, 133, 149); }
        }

        public override Color ToolStripGradientMiddle
        {
            get { return Color.FromArgb(91, 95, 111); }
        }

        public override Color ToolStripGradientEnd
        {
            get { return Color.FromArgb(52, 56, 72); }
        }

        #endregion
    }
}
