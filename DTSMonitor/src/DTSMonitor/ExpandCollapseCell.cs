/*
 * Text cell that, in parent rows, draws a tree-style expand/collapse glyph over its normal content
 * and toggles the row when clicked. The glyph is the visual-style tree glyph when visual styles
 * are on, and otherwise a hand-drawn plus/minus box; in child rows the cell paints and behaves as
 * a plain text cell.
 */
using System.Windows.Forms;
using System.Drawing;

namespace DTSMonitor
{
    public class ExpandCollapseCell : DataGridViewTextBoxCell
    {
        protected override void Paint(System.Drawing.Graphics graphics, System.Drawing.Rectangle clipBounds, System.Drawing.Rectangle cellBounds, int rowIndex, System.Windows.Forms.DataGridViewElementStates cellState, object value, object formattedValue, string errorText, System.Windows.Forms.DataGridViewCellStyle cellStyle, System.Windows.Forms.DataGridViewAdvancedBorderStyle advancedBorderStyle, System.Windows.Forms.DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            // OwningExRow casts the owning row, so every row that holds this cell must be a
            // DataGridViewExRow.
            if (OwningExRow.Parent)
            {
                if (Application.RenderWithVisualStyles)
                {
                    System.Windows.Forms.VisualStyles.VisualStyleElement state;

                    if (OwningExRow.Expanded)
                        state = System.Windows.Forms.VisualStyles.VisualStyleElement.TreeView.Glyph.Opened;
                    else
                        state = System.Windows.Forms.VisualStyles.VisualStyleElement.TreeView.Glyph.Closed;

                    System.Windows.Forms.VisualStyles.VisualStyleRenderer renderer = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(state);
                    // The glyph fills the full cell bounds, drawn on top of any text the base
                    // paint produced.
                    renderer.DrawBackground(graphics, cellBounds, clipBounds);
                }
                else
                {
                    int buttonSize = 8;
                    int buttonHalf = buttonSize / 2;

                    int buttonHeight = buttonSize;
                    int buttonWidth = buttonSize;

                    // The 8-pixel box is centred in the cell: for a 20 by 20 cell at (0,0), leftX
                    // and topY are both 6, and the horizontal stroke runs at y = 10 from x = 8 to
                    // 12.
                    int leftX = cellBounds.X + cellBounds.Width / 2 - buttonWidth / 2;
                    int topY = cellBounds.Y + cellBounds.Height / 2 - buttonHeight / 2;

                    graphics.DrawRectangle(SystemPens.ControlDark, leftX, topY,
                        buttonWidth, buttonHeight);
                    graphics.FillRectangle(Brushes.White, leftX + 1,
                        topY + 1, buttonWidth - 1, buttonHeight - 1);
                    graphics.DrawLine(Pens.Black,
                        leftX + 2, topY + buttonHalf, leftX + buttonWidth - 2,
                        topY + buttonHalf);

                    // Collapsed rows also get a vertical stroke, which turns the minus into a
                    // plus.
                    if (!OwningExRow.Expanded)
                        graphics.DrawLine(Pens.Black,
                            leftX + buttonHalf, topY + 2, leftX + buttonHalf,
                            topY + buttonHeight - 2);
                }
            }
        }

        protected override void OnClick(DataGridViewCellEventArgs e)
        {
            base.OnClick(e);
            // Clicking this cell in a child row does nothing beyond the base click handling.
            if (OwningExRow.Parent)
            {
                if (OwningExRow.Expanded)
                    OwningExRow.Collapse();
                else
                    OwningExRow.Expand();
            }
        }

        public ExpandCollapseCell()
        {

        }

        public DataGridViewExRow OwningExRow
        {
            get { return (DataGridViewExRow)OwningRow; }
        }
    }
}
