/*
 * Grid row that can own child rows, forming a two-level tree inside a flat DataGridView. Children
 * live in a list and sit in the grid only while the parent is expanded: Expand inserts them
 * directly below the parent, and Collapse and Remove take them out by their current index. Both
 * toggles expect the owning grid to be a DataGridViewEx and notify it through
 * OnRowExpandedCollapsed before the rows change, with updates and layout suspended around the
 * change.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace DTSMonitor
{
    public class DataGridViewExRow : DataGridViewRow
    {
        internal DataGridViewExRow parentRow;
        internal List<DataGridViewExRow> children;
        internal bool expanded;
        internal int id;
        internal bool parent;

        public DataGridViewExRow(bool parent)
        {
            children = new List<DataGridViewExRow>();
            this.parent = parent;
        }

        /// <summary>
        /// Sets the back link as well, so each child knows its parent; the child is not put into
        /// the grid here.
        /// </summary>
        public void AddChildRow(DataGridViewExRow row)
        {
            children.Add(row);
            row.ParentRow = this;
        }

        public DataGridViewExRow ParentRow
        {
            get { return parentRow; }
            set { parentRow = value; }
        }

        public List<DataGridViewExRow> Children
        {
            get { return children; }
        }

        public bool Parent
        {
            get { return parent; }
        }

        public bool Expanded
        {
            get { return expanded; }
            set { expanded = value; }
        }

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public void Remove()
        {
            // Children are in the grid only while expanded, so only then are they removed, each by
            // its index at that moment, before the row itself.
            if (Expanded)
            {
                foreach (DataGridViewRow cr in children)
                {
                    DataGridView.Rows.RemoveAt(cr.Index);
                }
            }
            DataGridView.Rows.RemoveAt(Index);
        }

        public void Expand()
        {
            DataGridViewEx dg = (DataGridViewEx)DataGridView;

            dg.LockUpdate(true);
            dg.SuspendLayout();

            dg.OnRowExpandedCollapsed(Id, true, EventArgs.Empty);

            for (int i = 0; i < children.Count; i++)
            {
                // Index + 1 + i keeps the children in list order directly under the parent.
                dg.Rows.Insert(Index + 1 + i, children[i]);
            }

            dg.LockUpdate(false);
            dg.ResumeLayout();
            dg.Invalidate();

            expanded = true;
        }

        public void Collapse()
        {
            DataGridViewEx dg = (DataGridViewEx)DataGridView;

            dg.LockUpdate(true);
            dg.SuspendLayout();

            dg.OnRowExpandedCollapsed(Id, false, EventArgs.Empty);

            foreach (DataGridViewRow cr in children)
            {
                dg.Rows.RemoveAt(cr.Index);
            }
            dg.LockUpdate(false);
            dg.ResumeLayout();
            dg.Invalidate();

            expanded = false;
        }
    }
}
