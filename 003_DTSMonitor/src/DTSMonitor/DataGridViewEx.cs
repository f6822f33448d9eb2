using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;

namespace DTSMonitor
{
    public delegate void OnRowExpandedCollapsed(object sender, int id, bool expanded, EventArgs e);

    /// <summary>
    /// Grid whose row headers show each row's Id and whose progress columns repaint on a 500 ms
    /// timer while any exist.
    /// </summary>
    public class DataGridViewEx : DataGridView
    {
        public event OnRowExpandedCollapsed RowExpandedCollapsed;

        private int frame;
        private System.Threading.Timer frameUpdateTimer;
        private List<int> progressColumns;
        private Control scrollbarLocker;
        private bool isLocked;

        public DataGridViewEx()
        {
            this.SetStyle(ControlStyles.DoubleBuffer, true);

            this.frame = 0;
            this.isLocked = false;
            this.progressColumns = new List<int>();
            // Due time and period of -1 keep the timer stopped until the first progress column is
            // added.
            this.frameUpdateTimer = new System.Threading.Timer(FrameUpdater, null, -1, -1);
        }

        public void OnRowExpandedCollapsed(int id, bool expanded, EventArgs e)
        {
            if (this.RowExpandedCollapsed != null)
            {
                this.RowExpandedCollapsed(this, id, expanded, e);
            }
        }

        protected override void OnRowPostPaint(DataGridViewRowPostPaintEventArgs e)
        {
            if (isLocked) return;

            // Every row must be a DataGridViewExRow, or this cast throws.
            DataGridViewExRow row = (DataGridViewExRow)this.Rows[e.RowIndex];

            string description = row.Id.ToString();
            SizeF descriptionSize = e.Graphics.MeasureString(description, this.Font);

            // The header only ever widens, to text width plus 20 pixels (15 of indent plus
            // margin); text 30.4 wide gives 50.
            if (this.RowHeadersWidth < (int)(descriptionSize.Width + 20))
            {
                this.RowHeadersWidth = (int)(descriptionSize.Width + 20);
            }

            Brush textBrush;
            // Without visual styles a selected header is filled with the highlight colour, so the
            // text switches to match it.
            if (!Application.RenderWithVisualStyles && row.Selected)
            {
                textBrush = SystemBrushes.HighlightText;
            }
            else
            {
                textBrush = SystemBrushes.ControlText;
            }

            e.Graphics.DrawString(
                description,
                this.Font,
                textBrush,
                e.RowBounds.Location.X + 15,
                e.RowBounds.Location.Y + ((e.RowBounds.Height - descriptionSize.Height) / 2));

            base.OnRowPostPaint(e);
        }

        protected override void OnColumnAdded(DataGridViewColumnEventArgs e)
        {
            if (e.Column.CellTemplate is ProgressCell)
            {
                lock (((ICollection)progressColumns).SyncRoot)
                {
                    // The timer starts only when the first progress column arrives; later ones
                    // just join the list.
                    if (progressColumns.Count == 0)
                    {
                        frameUpdateTimer.Change(500, 500);
                    }

                    progressColumns.Add(e.Column.Index);
                }
            }

            base.OnColumnAdded(e);
        }

        protected override void OnColumnRemoved(DataGridViewColumnEventArgs e)
        {
            frameUpdateTimer.Dispose();

            lock (((ICollection)progressColumns).SyncRoot)
            {
                if (progressColumns.Contains(e.Column.Index))
                {
                    progressColumns.Remove(e.Column.Index);
                }
            }

            base.OnColumnRemoved(e);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            // Hidden, disabled parent that holds the vertical scroll bar while updates are locked.
            this.scrollbarLocker = new Control();
            this.scrollbarLocker.Visible = false;
            this.scrollbarLocker.Enabled = false;
            this.scrollbarLocker.TabStop = false;

            this.Controls.Add(scrollbarLocker);
        }

        /// <summary>
        /// While locked, row header text and timer repaints are skipped and the scroll bar is
        /// hidden by reparenting it.
        /// </summary>
        public void LockUpdate(bool lockUpdate)
        {
            if (lockUpdate)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            else
            {
                Cursor.Current = Cursors.Default;
            }

            this.isLocked = lockUpdate;

            if (lockUpdate)
            {
                this.VerticalScrollBar.Parent = this.scrollbarLocker;
            }
            else
            {
                this.VerticalScrollBar.Parent = this;
            }
        }

        private void FrameUpdater(object state)
        {
            if (this.isLocked) return;

            // Each tick repaints only the progress columns; every tenth tick, about 5 seconds,
            // repaints the whole grid.
            frame++;

            lock (((ICollection)progressColumns).SyncRoot)
            {
                foreach (int progressColumnIndex in progressColumns)
                {
                    // Indexes are kept from when columns were added, so one at or past the current
                    // column count is skipped.
                    if(progressColumnIndex < this.Columns.Count)
                        this.InvalidateColumn(progressColumnIndex);
                }
            }

            if ((Frame % 10) == 0)
            {
                this.Invalidate();
            }
        }

        public int Frame
        {
            get
            {
                return this.frame;
            }
        }
    }
}
