using SolidWorks.DTS.Common;
using System.Drawing;
using System.Windows.Forms;

namespace DTSMonitor
{
    // Specialized cell that contains a progress column
    // the column in RunningTask Form always holds a progress image of it is running or processing
    public class ProgressCell : DataGridViewTextBoxCell 
    {
        // Paint this cell using specialized pain method
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            //call the painting method of base types
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);

            // get current progress image
            Bitmap b = DTSMonitor.Properties.Resources.ImageProgress;

            // get the progress image from the animated gif
            int frame = ((DataGridViewEx)DataGridView).Frame;
            // The progress bitmap is a horizontal strip of square frames whose side equals the
            // image height. For a 160x16 strip, n is 10; frame 23 picks index 3, at x 48.
            int n = b.Width / b.Height;
            int index = frame % n;
            // The source rectangle is centred in the cell below. The frame number wraps, so any
            // counter value selects a valid frame.
            Rectangle srcRect = new Rectangle(index * b.Height, 0, b.Height, b.Height);

            // calculate destination rectangle
            Rectangle destRect = new Rectangle(cellBounds.X + cellBounds.Width / 2 - srcRect.Width / 2,
                            cellBounds.Y + cellBounds.Height / 2 - srcRect.Height / 2,
                            srcRect.Width, srcRect.Height);

            // formatted value is empty then draw the icon
            if (formattedValue.ToString().Length == 0)
            {
                // draw the image
                graphics.DrawImage(b, destRect, srcRect, GraphicsUnit.Pixel);
            }
        }

        // Return the Cell's owner Row
        public DataGridViewExRow OwningExRow
        {
            get
            {
                // This cast is valid only while the cell sits in a DataGridViewExRow; the Frame
                // lookup above likewise needs a DataGridViewEx.
                return (DataGridViewExRow)OwningRow;
            }
        }
    }

    // represents a progress column it is a TextBox with an animated image
    public class ProgressColumn : DataGridViewTextBoxColumn
    {
        // create a progress cell
        public ProgressColumn()
        {
            // Every new row clones this template, so each cell in the column is a ProgressCell.
            CellTemplate = new ProgressCell();
        }
    }
}
