/*
 * Prints a DataGridView across as many pages as needed, splitting rows into page-height bands and
 * columns into page-width bands. The constructor fixes the printable area from the document's
 * default page settings. Initialize measures every header and cell once to get column widths, row
 * height and the page total. Each DrawDataGridView call draws one page (header, one block of rows
 * for the current column band, then footer) and advances the shared cursor of currentCol,
 * currentRow and currentPage, so pages must be drawn in order on one instance; all column bands of
 * a row band come before the next row band.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;

namespace DTSMonitor
{
    public class DataGridViewExPrinter
    {
        private DataGridView dataGridView;
        private DTSPrintDocument printDocument;
        private int currentCol;
        private int currentRow;
        private int currentPage;
        private bool initialized;
        private int maxRowsPerPage;
        private int totalPages;
        List<float> columnWidths;
        private float pageWidth;
        private float pageHeight;
        private float marginLeft;
        private float marginTop;
        private float marginRight;
        private float marginBottom;
        private float rowHeight;
        private float headerHeight;

        public DataGridViewExPrinter(DataGridView dataGridView, DTSPrintDocument printDocument)
        {
            this.dataGridView = dataGridView;
            this.printDocument = printDocument;
            currentPage = 0;
            currentRow = 0;
            initialized = false;
            columnWidths = new List<float>();

            marginLeft = printDocument.DefaultPageSettings.Margins.Left;
            marginTop = printDocument.DefaultPageSettings.Margins.Top;
            marginRight = printDocument.DefaultPageSettings.Margins.Right;
            marginBottom = printDocument.DefaultPageSettings.Margins.Bottom;

            // Paper sizes are given in portrait orientation, so landscape swaps width and height;
            // after the subtraction below, pageWidth and pageHeight hold the area inside the
            // margins, in the same hundredths-of-an-inch units as Margins.
            if (!printDocument.DefaultPageSettings.Landscape)
            {
                pageWidth = printDocument.DefaultPageSettings.PaperSize.Width;
                pageHeight = printDocument.DefaultPageSettings.PaperSize.Height;

            }
            else
            {
                pageHeight = printDocument.DefaultPageSettings.PaperSize.Width;
                pageWidth = printDocument.DefaultPageSettings.PaperSize.Height;
            }

            pageWidth -= (marginLeft + marginRight);
            pageHeight -= (marginTop + marginBottom);
        }

        public void Initialize(Graphics g)
        {
            float totalWidth = 0;
            // The sample text only sets a line height, so header and row heights are the height of
            // one line of the font, not of the actual text.
            var headerSize = g.MeasureString("TEST", dataGridView.ColumnHeadersDefaultCellStyle.Font);
            headerHeight = headerSize.Height;
            foreach (DataGridViewColumn col in dataGridView.Columns)
            {
                var size = g.MeasureString(col.HeaderText, dataGridView.ColumnHeadersDefaultCellStyle.Font);
                float width = size.Width;

                size = g.MeasureString("TEST", dataGridView.DefaultCellStyle.Font);
                rowHeight = size.Height;
 
                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    size = g.MeasureString(
                        row.Cells[col.Index].EditedFormattedValue.ToString(),
                        dataGridView.DefaultCellStyle.Font);
 
                    if (size.Width > width)
                        width = size.Width;
                }

                // Each column is as wide as its widest text, header or cell, plus 10 units of
                // padding; a column whose width is 0 gets no padding and stays at 0.
                if (width > 0)
                    width += 10;
                totalWidth += width;
                columnWidths.Add(width);
            }
            // The 1.25 factor adds vertical room around the text. Example: a page height of 1000
            // with a header of 20 and rows of 17.5 gives floor(980 / 17.5) = 56 rows per page.
            rowHeight *= 1.25f;
            headerHeight *= 1.25f;
            maxRowsPerPage = (int)Math.Floor((pageHeight - headerHeight) / rowHeight);
            // Row bands times column bands. For example, 120 rows at 55 per page gives 3 bands. The
            // column bands are counted as GetCurrentPageWidth packs them, say 3. That makes 9 pages.
            int columnBands = 0, maxColumn;
            // GetCurrentPageWidth starts maxColumn at currentCol, so each pass moves on at least
            // one column and the loop ends even when a single column is wider than the page.
            for (currentCol = 0; currentCol < columnWidths.Count; columnBands++)
            {
                GetCurrentPageWidth(out maxColumn);
                currentCol = maxColumn + 1;
            }
            // The band-counting pass leaves currentCol past the last column; resetting it makes
            // the first printed page start at column 0.
            currentCol = 0;
            totalPages = (int)(Math.Ceiling(((float)dataGridView.Rows.Count) / maxRowsPerPage) *
                columnBands);
            initialized = true;
        }

        /// <summary>
        /// Greedily packs columns from currentCol while their summed width fits pageWidth and
        /// reports the last one packed in maxColumn. Example: widths 300, 250 and 200 on a 600-wide
        /// page, starting at column 0, give maxColumn 1 and a width of 550.
        /// </summary>
        private float GetCurrentPageWidth(out int maxColumn)
        {
            float width = 0;
            maxColumn = currentCol;
            for (int i = currentCol; i < columnWidths.Count; i++)
            {
                if (width + columnWidths[i] > pageWidth)
                    break;
                else
                {
                    maxColumn = i;
                    width += columnWidths[i];
                }
            }
            return Math.Min(width, pageWidth);
        }

        private void DrawHeader(Graphics g)
        {
            int maxColumn;
            float width = this.GetCurrentPageWidth(out maxColumn);
            // The band is centred across the printable width: a 550-wide band on a 600-wide page
            // starts 25 units right of the left margin.
            float left = marginLeft + (pageWidth - width) / 2;
            float top = marginTop;
            Color colFore = dataGridView.ColumnHeadersDefaultCellStyle.ForeColor;
            Color colBack = dataGridView.ColumnHeadersDefaultCellStyle.BackColor;
            Font colFont = dataGridView.ColumnHeadersDefaultCellStyle.Font;
            RectangleF headerRowBounds = new RectangleF(left, top, width, headerHeight);

            using (Brush headerBackBrush = new SolidBrush(colBack))
            {
                g.FillRectangle(headerBackBrush, headerRowBounds);
            }
            var sf = new StringFormat();
            sf.Trimming = StringTrimming.Word;
            sf.FormatFlags = StringFormatFlags.LineLimit | StringFormatFlags.NoWrap | StringFormatFlags.NoClip;

            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;

            for (int i = currentCol; i <= maxColumn; i++)
            {
                RectangleF cellBounds = new RectangleF(left, top, columnWidths[i],
                    headerHeight);
                using (Brush headerForeBrush = new SolidBrush(colFore))
                {
                    var text = dataGridView.Columns[i].HeaderText;
                    g.DrawString(text, colFont, headerForeBrush,
                        cellBounds, sf);
                }

                using (Pen p = new Pen(dataGridView.GridColor))
                {
                    g.DrawRectangle(p, cellBounds.Left, cellBounds.Top,
                        cellBounds.Width, cellBounds.Height);
                }
                left += cellBounds.Width;
            }
        }
        private void DrawFooter(Graphics g)
        {
            // The footer sits in the bottom margin, below the printable area, with the print time
            // on the left and page/total on the right.
            RectangleF footerRowBounds = new RectangleF(marginLeft,
                marginTop + pageHeight, pageWidth, marginBottom);
            var sf = new StringFormat();
            sf.LineAlignment = StringAlignment.Center;
            using (Brush fore = new SolidBrush(Color.Black))
            {
                sf.Alignment = StringAlignment.Near;
                g.DrawString(DateTime.Now.ToString(),
                    dataGridView.Font, fore, footerRowBounds, sf);

                sf.Alignment = StringAlignment.Far;
                // DrawRows has already incremented currentPage, so the first page shows 1 rather
                // than 0.
                g.DrawString(string.Format("{0}/{1}", currentPage,
                    totalPages), dataGridView.Font, fore, footerRowBounds, sf);
            }
        }

        private void DrawRows(Graphics g)
        {
            var sf = new StringFormat();
            sf.Trimming = StringTrimming.Word;
            sf.FormatFlags = StringFormatFlags.LineLimit | StringFormatFlags.NoWrap;

            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            int maxColumn;
            // This local shadows the field; this.pageWidth below is still the full printable
            // width, used to centre the band as DrawHeader does.
            float pageWidth = GetCurrentPageWidth(out maxColumn);
            float top = marginTop + headerHeight;
            // Only the rows left in the current row band are drawn: with 120 rows at 55 per page,
            // the third band draws 10.
            for (int i = 0; 
                i < Math.Min(maxRowsPerPage, dataGridView.Rows.Count - currentRow);
                i++)
            {
                float left = marginLeft + (this.pageWidth - pageWidth) / 2;
                int index = i + currentRow;
     
                for (int j = currentCol; j <= maxColumn; j++)
                {
                    RectangleF bounds = new RectangleF(left, top,
                        columnWidths[j], rowHeight);
                    using (Brush fore = new SolidBrush(dataGridView.DefaultCellStyle.ForeColor))
                    {
                        var text = dataGridView.Rows[index].Cells[j].EditedFormattedValue.ToString();
                        g.DrawString(text,
                            dataGridView.Font, fore, bounds, sf);
                    }
                    using (Pen p = new Pen(dataGridView.GridColor))
                    {
                        g.DrawRectangle(p, bounds.Left, bounds.Top, 
                            bounds.Width, bounds.Height);
                    }
                    left += bounds.Width;

                }
                top += rowHeight;
            }
            // Moves to the next column band; once every column is done it steps down one row band
            // and returns to column 0 only if rows remain, so after the final page currentCol
            // stays past the end.
            currentCol = maxColumn + 1;
            currentPage++;
            if (currentCol >= dataGridView.Columns.Count)
            {
                currentRow += maxRowsPerPage;
                if (currentRow < dataGridView.Rows.Count)
                    currentCol = 0;
            }
        }


        /// <summary>
        /// Initializes on the first call, so measurements use the same Graphics the pages are drawn
        /// with, then returns true while currentPage is below totalPages, meaning more pages
        /// remain.
        /// </summary>
        public bool DrawDataGridView(Graphics g)
        {
            if (!initialized)
                Initialize(g);
            this.DrawHeader(g);
            this.DrawRows(g);
            this.DrawFooter(g);
            return currentPage < (totalPages);
        }

    }
}
