/*
 * Carries the settings of an RNDR_Anim_Avi atom as serialized strings. These are the working
 * directory; the task file's type, path, name and a directory value; the animation's view, name,
 * size, buffer, output type, time span and frame rate; a delete-temp-files value; and a view
 * position. Sizes, times and the frame rate are text too, and nothing here parses or checks them.
 * Clone goes through the copy constructor, which copies all sixteen fields after the AtomTask
 * copy.
 */
using System;
using System.ServiceModel;
using System.Runtime.Serialization;

namespace SolidWorks.DTS.Common
{
    /// <summary>
    /// DataMember sits on the properties, so their names, such as TaskFileDir_2B_del, are the wire
    /// names; the private field names never appear in the data.
    /// </summary>
    [DataContract]
    public class RenderAnimationAVIAtomTask : AtomTask
    {
        /// <summary>
        /// Every field is a string and the parameterless constructor sets none, so each one is null
        /// until it is set or deserialized.
        /// </summary>
        private string workingDir;

        private string taskFileType;
        private string taskFilePathName;
        private string taskFileName;
        private string taskFileDir2bDel;

        private string taskRenderAnimationView;
        private string taskRenderAnimationName;
        /// <summary>
        /// Width, height and frame rate are kept exactly as given, so 1920 and 1920.0 stay two
        /// different strings.
        /// </summary>
        private string taskRenderAnimationWidth;
        private string taskRenderAnimationHeight;
        private string taskRenderAnimationBuffer;
        private string taskRenderAnimationOutPutType;
        /// <summary>
        /// Start and end times are two separate strings; nothing here checks that the start comes
        /// before the end.
        /// </summary>
        private string taskRenderAnimationTimeStart;
        private string taskRenderAnimationTimeEnd;
        private string taskRenderAnimationAVI_FPS;
        private string taskDeleteTempFiles;
        private string taskViewPosition;

        public RenderAnimationAVIAtomTask()
        {

        }

        /// <summary>
        /// Copies each field by assignment. A field added to the class needs a line here, or Clone
        /// returns it as null.
        /// </summary>
        public RenderAnimationAVIAtomTask(RenderAnimationAVIAtomTask atom) : base(atom)
        {
            workingDir = atom.workingDir;
            taskFileType = atom.taskFileType;
            taskFilePathName = atom.taskFilePathName;
            taskFileName = atom.taskFileName;
            taskFileDir2bDel = atom.taskFileDir2bDel;
            taskRenderAnimationView = atom.taskRenderAnimationView;
            taskRenderAnimationName = atom.taskRenderAnimationName;
            taskRenderAnimationWidth = atom.taskRenderAnimationWidth;
            taskRenderAnimationHeight = atom.taskRenderAnimationHeight;
            taskRenderAnimationBuffer = atom.taskRenderAnimationBuffer;
            taskRenderAnimationOutPutType = atom.taskRenderAnimationOutPutType;
            taskRenderAnimationTimeStart = atom.taskRenderAnimationTimeStart;
            taskRenderAnimationTimeEnd = atom.taskRenderAnimationTimeEnd;
            taskRenderAnimationAVI_FPS = atom.taskRenderAnimationAVI_FPS;
            taskDeleteTempFiles = atom.taskDeleteTempFiles;
            taskViewPosition = atom.taskViewPosition;
        }

        /// <summary>
        /// Constant for this class; with no setter and no DataMember, it is not part of the
        /// serialized data.
        /// </summary>
        public override TaskType Type
        {
            get { return TaskType.RNDR_Anim_Avi; }
        }

    
        [DataMember]
        public string WorkingDir
        {
            get { return workingDir; }
            set { workingDir = value; }
        }

        [DataMember]
        public string TaskFileName
        {
            get { return taskFileName; }
            set { taskFileName = value; }
        }

        [DataMember]
        public string TaskFilePathName
        {
            get { return taskFilePathName; }
            set { taskFilePathName = value; }
        }

        [DataMember]
        public string TaskFileType
        {
            get { return taskFileType; }
            set { taskFileType = value; }
        }

        /// <summary>
        /// The property name differs from the field name taskFileDir2bDel, and only the property
        /// name is serialized.
        /// </summary>
        [DataMember]
        public string TaskFileDir_2B_del
        {
            get { return taskFileDir2bDel; }
            set { taskFileDir2bDel = value; }
        }

        [DataMember]
        public string TaskRenderAnimationView
        {
            get { return taskRenderAnimationView; }
            set { taskRenderAnimationView = value; }
        }

        [DataMember]
        public string TaskRenderAnimationName
        {
            get { return taskRenderAnimationName; }
            set { taskRenderAnimationName = value; }
        }

        [DataMember]
        public string TaskRenderAnimationWidth
        {
            get { return taskRenderAnimationWidth; }
            set { taskRenderAnimationWidth = value; }
        }

        [DataMember]
        public string TaskRenderAnimationHeight
        {
            get { return taskRenderAnimationHeight; }
            set { taskRenderAnimationHeight = value; }
        }

        [DataMember]
        public string TaskRenderAnimationBuffer
        {
            get { return taskRenderAnimationBuffer; }
            set { taskRenderAnimationBuffer = value; }
        }

        [DataMember]
        public string TaskRenderAnimationOutPutType
        {
            get { return taskRenderAnimationOutPutType; }
            set { taskRenderAnimationOutPutType = value; }
        }

        [DataMember]
        public string TaskRenderAnimationTimeStart
        {
            get { return taskRenderAnimationTimeStart; }
            set { taskRenderAnimationTimeStart = value; }
        }

        [DataMember]
        public string TaskRenderAnimationTimeEnd
        {
            get { return taskRenderAnimationTimeEnd; }
            set { taskRenderAnimationTimeEnd = value; }
        }

        [DataMember]
        public string TaskRenderAnimationAVI_FPS
        {
            get { return taskRenderAnimationAVI_FPS; }
            set { taskRenderAnimationAVI_FPS = value; }
        }

        [DataMember]
        public string TaskDeleteTempFiles
        {
            get { return taskDeleteTempFiles; }
            set { taskDeleteTempFiles = value; }
        }

        [DataMember]
        public string TaskViewPosition
        {
            get { return taskViewPosition; }
            set { taskViewPosition = value; }
        }


        /// <summary>
        /// Returns a separate task: the AtomTask graph lists are new copies, while the string
        /// fields share their values.
        /// </summary>
        public override object Clone()
        {
            return new RenderAnimationAVIAtomTask(this);
        }
    }
}
