/*
 * Common state of a unit of work that services exchange as a data contract: a batch id, a retry
 * count, the file it works on, an add-in switch, a result, and its place in a task graph. That
 * place is held as lists of child ids (Dependencies), parent ids (Parents) and reference paths.
 * Subclasses give their TaskType and implement Clone, usually through a copy constructor that
 * chains to the one here. RefCount and Visited have no DataMember, so they are not serialized and
 * stay in the process that sets them.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace SolidWorks.DTS.Common
{
    /// <summary>
    /// KnownType lets the data contract serializer accept a ConversionAtomTask where this base type
    /// is declared.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ConversionAtomTask))]
    public abstract class AtomTask : Task, ICloneable
    {
        private int                             batchId;
        private int                             retried;
        private string                          filename;
        private List<int>                       dependencies;
        private List<int>                       parents;
        private List<string>                    refPaths;
        private TaskResult                      result;
        /// <summary>
        /// The copy constructor does not set refCount or visited, so a copied task starts with 0
        /// and false.
        /// </summary>
        private int                             refCount;
        private bool                            visited;
        private bool                            m_disableAddins;

        #region Public methods
        public abstract TaskType Type { get; }
        public abstract object Clone();

        /// <summary>
        /// Starts with empty, non-null lists, so the array properties and the Remove methods work
        /// before any setter has run.
        /// </summary>
        public AtomTask()
        {
            refCount                            = 0;
            batchId                             = 0;
            retried                             = 0;
            dependencies                        = null;
            filename                            = null;
            visited                             = false;

            dependencies = new List<int>();
            parents = new List<int>();
            refPaths = new List<string>();
        }

        /// <summary>
        /// Copies the batch, retry, file, add-in and result state of the source task; the lists
        /// are copied, so edits to the copy's graph leave the source alone.
        /// </summary>
        public AtomTask(AtomTask atom) : base(atom)
        {
            batchId                             = atom.batchId;
            retried                             = atom.retried;
            filename                            = atom.filename;
            m_disableAddins                     = atom.m_disableAddins;
            dependencies = new List<int>(atom.dependencies);
            parents = new List<int>(atom.parents);
            refPaths = new List<string>(atom.refPaths);
            result = atom.result;
        }
        /// <summary>
        /// Maps the extension of Filename to a FileType, ignoring case: .prt and .sldprt give Part,
        /// .asm and .sldasm give Assembly, .drw and .slddrw give Drawing, and any other extension
        /// or none gives None. For example, Bracket.SLDPRT yields Part. Filename must be set first,
        /// because FileInfo rejects a null path.
        /// </summary>
        public FileType GetFileType()
        {
            FileInfo fileInfo = new FileInfo(filename);

            if (String.Compare(fileInfo.Extension, ".prt", true) == 0 || String.Compare(fileInfo.Extension, ".sldprt", true) == 0)
                return FileType.Part;

            if (String.Compare(fileInfo.Extension, ".asm", true) == 0 || String.Compare(fileInfo.Extension, ".sldasm", true) == 0)
                return FileType.Assembly;

            if (String.Compare(fileInfo.Extension, ".drw", true) == 0 || String.Compare(fileInfo.Extension, ".slddrw", true) == 0)
                return FileType.Drawing;

            return FileType.None;
        }

        /// <summary>
        /// Removes only the first matching id; an id that is not in the list leaves it unchanged.
        /// </summary>
        public void RemoveChildRef(Int32 id)
        {
            dependencies.Remove(id);
        }

        /// <summary>
        /// Same rule as RemoveChildRef, applied to the parent list.
        /// </summary>
        public void RemoveParentRef(Int32 id)
        {
            parents.Remove(id);
        }
        #endregion

        #region Public properties
        public int RefCount
        {
            get { return refCount; }
            set { refCount = value; }

        }

        public bool Visited
        {
            get { return visited; }
            set { visited = value; }
        }

        [DataMember]
        public int BatchId
        {
            get { return batchId; }
            set { batchId = value; }
        }

        [DataMember]
        public TaskResult Result
        {
            get { return result; }
            set { result = value; }
        }

        [DataMember]
        public bool DisableAddins
        {
            get { return m_disableAddins; }
            set { m_disableAddins = value; }
        }

        [DataMember]
        public string Filename
        {
            get { return filename; }
            set { filename = value; }
        }

        [DataMember]
        public int Retried
        {
            get { return retried; }
            set { retried = value; }
        }

        /// <summary>
        /// Each getter returns a new array and each setter copies the array into a new list, so
        /// callers cannot change the task's graph through an array they hold. Setting null throws
        /// ArgumentNullException from the List constructor.
        /// </summary>
        [DataMember]
        public int[] Dependencies
        {
            get { return dependencies.ToArray(); }
            set { dependencies = new List<int>(value); }
        }

        [DataMember]
        public int[] Parents
        {
            get { return parents.ToArray(); }
            set { parents = new List<int>(value); }
        }

        [DataMember]
        public string[] RefPaths
        {
            get { return refPaths.ToArray(); }
            set { refPaths = new List<string>(value); }
        }
        #endregion
    }
}
