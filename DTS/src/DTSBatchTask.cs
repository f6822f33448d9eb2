/*
 * Gathers one batch's settings (scheduled time, whether it runs after the previous batch,
 * priority, database source, version string and timeout) together with the ordered list of atoms
 * that AddAtomTask appends to. Each property only stores and returns its field, with no range or
 * null checks. A field left unset keeps its default: DateTime.MinValue, false, 0 or null.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace DTS
{
    /// <summary>
    /// A batch of atoms as the task-scheduler host fills it before DistributeTask.
    /// </summary>
    [GuidAttribute("A4F27C39-1E6B-4D85-8C0F-5B93E2D71A06")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    public class DTSBatchTask : DTSTask, IDTSBatchTask
    {
        DateTime scheduled;
        bool afterPrevious;
        int priority;
        string databaseSource;
        string swVersion;
        int timeout;
        /// <summary>
        /// Atoms stay in the order they were added. The list is created once in the constructor, so
        /// Tasks is never null and always hands back this same list for callers to change.
        /// </summary>
        List<IDTSAtomTask> tasks;
        //
        // Constructor
        //
        public DTSBatchTask()
        {
            tasks = new List<IDTSAtomTask>();
        }

        //
        // Properties
        //
        public DateTime Scheduled
        {
            get
            {
                return scheduled;
            }

            set
            {
                scheduled = value;
            }
        }

        public bool AfterPrevious
        {
            get
            {
                return afterPrevious;
            }

            set
            {
                afterPrevious = value;
            }
        }

        public Int32 Priority
        {
            get
            {
                return priority;
            }

            set
            {
                priority = value;
            }
        }

        public string DatabaseSource
        {
            get
            {
                return databaseSource;
            }

            set
            {
                databaseSource = value;
            }
        }

        public string SWVersion
        {
            get
            {
                return swVersion;
            }

            set
            {
                swVersion = value;
            }
        }

        public int Timeout
        {
            get
            {
                return timeout;
            }

            set
            {
                timeout = value;
            }
        }

        public List<IDTSAtomTask> Tasks
        {
            get
            {
                return tasks;
            }
        }

        //
        // Methods
        //
        public void AddAtomTask(IDTSAtomTask atom)
        {
            // Null and duplicate atoms are accepted alike; nothing ties the atom to this batch
            // except its place in the list.
            tasks.Add(atom);
        }
    }
}
