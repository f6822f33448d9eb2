/*
 * Draws each row's Id in its row header and keeps progress-cell columns repainting on a 500 ms
 * Windows Forms timer. Adding and removing columns keeps a list of the indexes of columns whose
 * cell template is a ProgressCell, and the timer runs only while that list has entries. Each tick
 * advances a frame count, invalidates those columns, and on every tenth frame invalidates the
 * whole grid. LockUpdate sets a flag that suspends this painting and moves the vertical scrollbar
 * into a hidden child control, which exists only after the handle is created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;

namespace DTSMonitor
{
    /// <summary>
    /// The sender is always the grid; id and expanded are whatever the caller of
    /// OnRowExpandedCollapsed passes.
    /// </summary>
    public delegate void OnRowExpandedCollapsed(object sender, int id, bool expanded, EventArgs e);

    public class DataGridViewEx : DataGridView
    {
        public event OnRowExpandedCollapsed RowExpandedCollapsed;

        /// <summary>
        /// Counts the timer ticks handled while unlocked; Frame exposes it read-only, and it is
        /// never reset.
        /// </summary>
        private int frame;
        private System.Windows.Forms.Timer frameUpdateTimer;
        /// <summary>
        /// Holds column indexes as they were when each column was added, guarded by a lock on the
        /// list's SyncRoot.
        /// </summary>
        private List<int> progressColumns;
        /// <summary>
        /// Hidden child that holds the vertical scrollbar while updates are locked; it is created
        /// in OnHandleCreated.
        /// </summary>
        private Control scrollbarLocker;
        private bool isLocked;

        public DataGridViewEx()
        {
            this.SetStyle(ControlStyles.DoubleBuffer, true);

            this.frame = 0;
            this.isLocked = false;
            this.progressColumns = new List<int>();
            // The timer stays stopped until the first progress column is added, and ticks on the
            // grid's thread.
            this.frameUpdateTimer = new System.Windows.Forms.Timer();
            // With 500 ms per tick, the whole-grid repaint on every tenth frame comes about every
            // five seconds.
            this.frameUpdateTimer.Interval = 500;
            this.frameUpdateTimer.Tick += FrameUpdater;
        }

        /// <summary>
        /// Raises RowExpandedCollapsed and does nothing when no handler is attached; nothing in
        /// this class calls it.
        /// </summary>
        public void OnRowExpandedCollapsed(int id, bool expanded, EventArgs e)
        {
            if (this.RowExpandedCollapsed != null)
            {
                this.RowExpandedCollapsed(this, id, expanded, e);
            }
        }

        protected override void OnRowPostPaint(DataGridViewRowPostPaintEventArgs e)
        {
            // While locked, base.OnRowPostPaint is skipped too, so RowPostPaint handlers do not
            // run either.
            if (isLocked) return;

            // Every row must be a DataGridViewExRow, or this cast throws.
            DataGridViewExRow row = (DataGridViewExRow)this.Rows[e.RowIndex];

            string description = row.Id.ToString();
            SizeF descriptionSize = e.Graphics.MeasureString(description, this.Font);

            // The header only ever widens: an Id measuring 30 px makes it at least 50 px, and a
            // shorter Id later leaves it that wide.
            if (this.RowHeadersWidth < (int)(descriptionSize.Width + 20))
            {
                this.RowHeadersWidth = (int)(descriptionSize.Width + 20);
            }

            Brush textBrush;
            // Without visual styles a selected row's header is drawn highlighted, so the text
            // takes the highlight text colour.
            if (!Application.RenderWithVisualStyles && row.Selected)
            {
                textBrush = SystemBrushes.HighlightText;
            }
            else
            {
                textBrush = SystemBrushes.ControlText;
            }

            // The text starts 15 px in from the row's left edge and is centred vertically in the
            // row.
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
                    if (progressColumns.Count == 0)
                    {
                        frameUpdateTimer.Start();
                    }

                    progressColumns.Add(e.Column.Index);
                }
            }

            base.OnColumnAdded(e);
        }

        protected override void OnColumnRemoved(DataGridViewColumnEventArgs e)
        {
            lock (((ICollection)progressColumns).SyncRoot)
            {
                if (progressColumns.Contains(e.Column.Index))
                {
                    progressColumns.Remove(e.Column.Index);
                    // The timer stops with the last progress column and starts again with the next.
                    if (progressColumns.Count == 0) frameUpdateTimer.Stop();
                }
                // Columns after the removed one move down by one, and so do their indexes.
                for (int i = 0; i < progressColumns.Count; i++)
                    if (progressColumns[i] > e.Column.Index) progressColumns[i]--;
            }

            base.OnColumnRemoved(e);
        }

        protected override void Dispose(bool disposing)
        {
            // The timer is disposed only on an explicit Dispose, not from a finalizer.
            if (disposing) frameUpdateTimer.Dispose();
            base.Dispose(disposing);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            // A scrollbar parented to this invisible, disabled control is neither shown nor
            // usable.
            this.scrollbarLocker = new Control();
            this.scrollbarLocker.Visible = false;
            this.scrollbarLocker.Enabled = false;
            this.scrollbarLocker.TabStop = false;

            this.Controls.Add(scrollbarLocker);
        }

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

            // The flag only pauses header painting and the timer's repaints; rows can still change
            // while it is set.
            this.isLocked = lockUpdate;

            if (lockUpdate)
            {
                // Parking the scrollbar in the hidden locker takes it off the grid; unlocking
                // makes the grid its parent again.
                this.VerticalScrollBar.Parent = this.scrollbarLocker;
            }
            else
            {
                this.VerticalScrollBar.Parent = this;
            }
        }

        private void FrameUpdater(object sender, EventArgs e)
        {
            // A locked tick neither advances frame nor repaints, so the frame count pauses with
            // the lock.
            if (this.isLocked) return;

            frame++;

            lock (((ICollection)progressColumns).SyncRoot)
            {
                foreach (int progressColumnIndex in progressColumns)
                {
                    // Indexes follow column removals; one at or past the current column count is
                    // skipped.
                    if(progressColumnIndex < this.Columns.Count)
                        this.InvalidateColumn(progressColumnIndex);
                }
            }

            // On frames 10, 20, 30 and so on, the whole grid is invalidated, not just the progress
            // columns.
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
