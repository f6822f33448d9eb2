/*
 * Owner-drawn flat button that paints a vertical gradient, a one-pixel border with cut corners and
 * centred text on every paint. Mouse overrides keep two flags, hover and pushed, which DrawControl
 * reads to pick the gradient colours. Pushed swaps the top and bottom colours, hover lightens
 * both, and otherwise the plain pair is used. Only a left-button release calls Invalidate itself;
 * the other flag changes show on whatever repaint comes next.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using System.Windows.Forms;
using Microsoft.Win32;

namespace DTSMonitor
{
    public class ButtonEx : Button
    {
        private bool hover;
        private bool pushed;

        public ButtonEx()
        {
            this.ForeColor = Color.White;
            // UserPaint with AllPaintingInWmPaint hands all drawing to OnPaint, so the system
            // button look never shows; DoubleBuffer avoids flicker and ResizeRedraw repaints the
            // whole face on resize.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            hover = false;
            pushed = false;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            DrawControl(e.Graphics, e.ClipRectangle);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            hover = true;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            hover = false;
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            base.OnMouseDown(mevent);
            if (mevent.Button == MouseButtons.Left) { pushed = true; }
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            base.OnMouseUp(mevent);
            if (mevent.Button == MouseButtons.Left) { pushed = false; this.Invalidate(); }
        }

        /// <summary>
        /// Scales each channel by 1.25 and caps it at 255, and the result is fully opaque. Example:
        /// topColor (129,133,149) becomes (161,166,186).
        /// </summary>
        internal Color Lighter(Color color)
        {
            return Color.FromArgb(Math.Min(255, (int)(color.R * 1.25)), Math.Min(255, (int)(color.G * 1.25)), Math.Min(255, (int)(color.B * 1.25)));
        }

        private static Color topColor = Color.FromArgb(129, 133, 149);
        private static Color bottomColor = Color.FromArgb(52, 56, 72);
        private static Color borderColor = Color.FromArgb(60, 64, 80);

        internal void DrawControl(Graphics g, Rectangle clipRectangle)
        {
            Rectangle r = new Rectangle(Point.Empty, this.Size);

            // The whole surface is cleared to a fixed colour before the clip test, so the pixels
            // outside the border show that colour rather than the parent background.
            g.Clear(Color.FromArgb(168, 174, 194));

            if (!clipRectangle.IntersectsWith(r)) return;

            if (r.Width > 0 && r.Height > 0)
            {
                // Shrinking by one makes Right and Bottom the last pixel column and row, so the
                // border lines land inside the control; r2 is the area inside that border.
                r.Width--;
                r.Height--;
                Rectangle r2 = new Rectangle(r.Left + 1, r.Top + 1, r.Width - 1, r.Height - 1);

                Color c;
                Color d;
                if (pushed)
                {
                    c = bottomColor;
                    d = topColor;
                }
                else if (hover)
                {
                    c = Lighter(topColor);
                    d = Lighter(bottomColor);
                }
                else
                {
                    c = topColor;
                    d = bottomColor;
                }

                using (Brush b = new LinearGradientBrush(r, c, d, LinearGradientMode.Vertical))
                    g.FillRectangle(b, r2);

                using (Pen p = new Pen(borderColor))
                {
                    // Each edge stops one pixel short of the corners, which leaves the four corner
                    // pixels in the cleared colour and gives a softened corner.
                    g.DrawLine(p, r.Left + 1, r.Top, r.Right - 1, r.Top);
                    g.DrawLine(p, r.Left + 1, r.Bottom, r.Right - 1, r.Bottom);

                    g.DrawLine(p, r.Left, r.Top + 1, r.Left, r.Bottom - 1);
                    g.DrawLine(p, r.Right, r.Top + 1, r.Right, r.Bottom - 1);
                }

                using (StringFormat sf = new StringFormat())
                {
                    sf.Alignment = StringAlignment.Center;
                    sf.LineAlignment = StringAlignment.Center;

                    using (Brush foreBrush = new SolidBrush(this.ForeColor))
                    {
                        g.DrawString(Text, Font, foreBrush, r, sf);
                    }
                }
            }
        }
    }
}
