/*
 * Holds a batch of AtomTask items with its schedule time, a run-after-previous flag and progress
 * counters, as a data contract for passing between services. The tasks sit in a private list that
 * AddTask and UpdateTask change in place, while the Tasks property hands out and takes in array
 * copies.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SolidWorks.DTS.Common
{
    [DataContract]
    public class BatchTask : Task
    {
        [DataMember]
        public DateTime Modified
        {
            get { return modified; }
            set { modified = value; }
        }

        [DataMember]
        public TaskType Type
        {
            get { return type; }
            set { type = value; }
        }

        [DataMember]
        public AtomTask[] Tasks
        {
            // ToArray returns a new array, so writing into its slots leaves the batch unchanged;
            // use AddTask or UpdateTask to change the list.
            get
            { return tasks.ToArray(); }
            set
            {
                // Copies the given array into a fresh list; a null value makes the List
                // constructor throw.
                tasks = new List<AtomTask>(value);
            }
        }
        [DataMember]
        public DateTime Scheduled
        {
            get { return scheduled; }
            set { scheduled = value; }
        }

        [DataMember]
        public bool AfterPrevious
        {
            get { return afterPrevious; }
            set { afterPrevious = value; }
        }

        [DataMember]
        public int TasksCompleted
        {
            get { return tasksCompleted; }
            set { tasksCompleted = value; }
        }

        [DataMember]
        public int TasksTotal
        {
            get { return tasksTotal; }
            set { tasksTotal = value; }
        }

        /// <summary>
        /// Not marked DataMember, so it is not serialized and a received batch holds the default
        /// false.
        /// </summary>
        public bool Expanded
        {
            get { return expanded; }
            set { expanded = value; }
        }

        public BatchTask()
            : base()
        {
            tasks = new List<AtomTask>();
            // A new batch waits for the previous one and is scheduled at creation time until these
            // are set otherwise.
            afterPrevious = true;
            scheduled = DateTime.Now;
            expanded = false;
        }

        public void AddTask(AtomTask task)
        {
            tasks.Add(task);
        }

        public void UpdateTask(int index, AtomTask task)
        {
            // Replaces an existing slot only; an index outside 0 to count-1 throws
            // ArgumentOutOfRangeException.
            tasks[index] = task;
        }

        private List<AtomTask> tasks;
        private DateTime scheduled;
        private bool afterPrevious;
        private TaskType type;
        private DateTime modified;
        private int tasksCompleted;
        private int tasksTotal;
        private bool expanded;
    }
}
