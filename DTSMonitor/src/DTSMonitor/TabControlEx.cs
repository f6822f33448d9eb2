/*
 * Draws a tab control entirely by hand: a blue-gray body, a white strip across the top, and each
 * tab as a filled shape with a slanted right edge, an optional icon and its text. OnPaint passes
 * the paint clip to DrawControl, which fills the body and the strip and then calls DrawTab for
 * every tab. The selected tab uses the body colour, and other tabs use a lighter shade. Disabled
 * pages are drawn grayed and cannot be selected.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DTSMonitor
{
    public class TabControlEx : TabControl
    {
        private static Color backColor = Color.FromArgb(168, 174, 194);
        private static Color inactiveTabColor = Color.FromArgb(200, 204, 220);

        public TabControlEx()
            : base()
        {
            // UserPaint hands all drawing to OnPaint, and double buffering with repaint on resize
            // keeps the custom drawing from flickering or going stale.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            base.OnSelecting(e);

            // Cancelling here keeps the current tab when the user clicks a disabled page.
            if (!e.TabPage.Enabled)
            {
                e.Cancel = true;
            }

        }

        protected override void OnPaint(PaintEventArgs e)
        {
            DrawControl(e.Graphics, e.ClipRectangle);
        }

        internal void DrawControl(Graphics g, Rectangle clip)
        {

            if (!Visible)  
            {
                return;
            }

            // GetTabRect(0) below needs at least one tab, so an empty control paints nothing at
            // all.
            if (TabPages.Count == 0)
            {
                return;
            }

            Rectangle tabControlRect = this.ClientRectangle;

            using (Brush backBrush = new SolidBrush(backColor))
            {
                g.FillRectangle(backBrush, tabControlRect);
            }

            Rectangle tabRect = GetTabRect(0);
            // The strip is made two pixels taller than the tab row.
            tabRect.Height += 2;

            Rectangle tabStripRect = new Rectangle(
                tabControlRect.Left,
                tabControlRect.Left,
                tabControlRect.Width,
                tabRect.Height);

            // Tabs are redrawn only when the invalidated area touches the strip, so repaints of
            // the page body skip them.
            if (clip.IntersectsWith(tabStripRect))
            {
                using (Brush b = new SolidBrush(Color.White))
                {
                    g.FillRectangle(b, tabStripRect);
                }

                for (int i = 0; i < TabCount; i++)
                {
                    DrawTab(g, TabPages[i], i);
                }
            }
        }

        internal void DrawTab(Graphics g, TabPage tabPage, int tabIndex)
        {
            Rectangle tabBounds = GetTabRect(tabIndex);
            Rectangle fillRect = GetTabRect(tabIndex);
            Color fillColor;

            if (tabIndex == SelectedIndex)
            {
                fillColor = backColor;
            }
            else
            {
                fillColor = inactiveTabColor;
            }

            using (Brush br = new SolidBrush(fillColor))
            {
                // The tab is cut back by its own height and a right triangle fills the gap; for an
                // 80x20 tab, a 60-wide rectangle is filled and the triangle runs from x+60 at the
                // top to x+80 at the bottom.
                int rightEdge = tabBounds.Height;
                tabBounds.Width -= rightEdge;
                g.FillRectangle(br, tabBounds.X, tabBounds.Y, tabBounds.Width, tabBounds.Height);
                Point[] pts = new Point[3];
                pts[0] = new Point(tabBounds.Right, tabBounds.Top);
                pts[1] = new Point(tabBounds.Right, tabBounds.Bottom);
                pts[2] = new Point(tabBounds.Right + rightEdge, tabBounds.Bottom);
                g.FillPolygon(br, pts);
            }

            if (tabPage.ImageIndex >= 0 && ImageList != null && ImageList.Images[tabPage.ImageIndex] != null)
            {

                Image imageToDraw = ImageList.Images[tabPage.ImageIndex];
                Rectangle imageRect = new Rectangle(
                    fillRect.Left + 1,
                    fillRect.Top + fillRect.Height / 2 - imageToDraw.Height / 2,
                    imageToDraw.Width,
                    imageToDraw.Height);

                // Text starts after the icon plus one pixel of spacing.
                fillRect.Offset(imageToDraw.Width + 1, 0);

                if (tabPage.Enabled)
                {
                    g.DrawImage(imageToDraw, imageRect);
                }
                else
                {
                    ControlPaint.DrawImageDisabled(g, imageToDraw, imageRect.Left, imageRect.Top, Color.FromArgb(0, 0, 0));
                }
            }

            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Near;
            sf.LineAlignment = StringAlignment.Center;

            Color textColor;

            if (tabPage.Enabled)
            {
                textColor = tabPage.ForeColor;
            }
            else
            {
                textColor = SystemColors.GrayText;
            }

            using (Brush textBrush = new SolidBrush(textColor))
            {
                g.DrawString(tabPage.Text, Font, textBrush, fillRect, sf);
            }
            sf.Dispose();
        }
    }
}
