/*
 * Carries the settings of an RNDR_Anim_File atom as serialized strings. These are the working
 * directory; the task file's type, path, name and a directory value; the animation's view, name,
 * size, image type, image unit and a DPU value; a delete-temp-files value; a view position; and
 * three annotation and alpha output values. Every value is text, and nothing here parses, checks
 * or combines them. Clone goes through the copy constructor, which copies all seventeen fields
 * after the AtomTask copy.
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
    public class RenderAnimationFileAtomTask : AtomTask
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
        private string taskRenderAnimationWidth;
        private string taskRenderAnimationHeight;
        /// <summary>
        /// Image type, image unit and the DPU value are three separate strings; nothing here checks
        /// that they fit together.
        /// </summary>
        private string taskRenderAnimationImageType;
        private string taskRenderAnimationImageUnit;
        private string taskRenderAnimationImage_DPU;
        private string taskDeleteTempFiles;
        private string taskViewPosition;

        /// <summary>
        /// The annotation and alpha settings are strings as well, so a yes-or-no choice arrives as
        /// whatever text the sender put in.
        /// </summary>
        private string taskRenderIncludeAnnotations;
        private string taskRenderAnnotationsToSeparateImage;
        private string taskRenderAlphaOutput;

        public RenderAnimationFileAtomTask()
        {
        
        }

        /// <summary>
        /// Copies each field by assignment. A field added to the class needs a line here, or Clone
        /// returns it as null.
        /// </summary>
        public RenderAnimationFileAtomTask(RenderAnimationFileAtomTask atom) : base(atom)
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
            taskRenderAnimationImageType = atom.taskRenderAnimationImageType;
            taskRenderAnimationImageUnit = atom.taskRenderAnimationImageUnit;
            taskRenderAnimationImage_DPU = atom.taskRenderAnimationImage_DPU;
            taskDeleteTempFiles = atom.taskDeleteTempFiles;
            taskViewPosition = atom.taskViewPosition;
            taskRenderIncludeAnnotations = atom.taskRenderIncludeAnnotations;
            taskRenderAnnotationsToSeparateImage = atom.taskRenderAnnotationsToSeparateImage;
            taskRenderAlphaOutput = atom.taskRenderAlphaOutput;
        }

        /// <summary>
        /// Constant for this class; with no setter and no DataMember, it is not part of the
        /// serialized data.
        /// </summary>
        public override TaskType Type
        {
            get { return TaskType.RNDR_Anim_File; }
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
        public string TaskRenderAnimationImageType
        {
            get { return taskRenderAnimationImageType; }
            set { taskRenderAnimationImageType = value; }
        }

        [DataMember]
        public string TaskRenderAnimationImageUnit
        {
            get { return taskRenderAnimationImageUnit; }
            set { taskRenderAnimationImageUnit = value; }
        }

        [DataMember]
        public string TaskRenderAnimationImage_DPU
        {
            get { return taskRenderAnimationImage_DPU; }
            set { taskRenderAnimationImage_DPU = value; }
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
        /// Stored as text; nothing here links it to TaskRenderAnnotationsToSeparateImage.
        /// </summary>
        [DataMember]
        public string TaskRenderIncludeAnnotations
        {
            get { return taskRenderIncludeAnnotations; }
            set { taskRenderIncludeAnnotations = value; }
        }

        [DataMember]
        public string TaskRenderAnnotationsToSeparateImage
        {
            get { return taskRenderAnnotationsToSeparateImage; }
            set { taskRenderAnnotationsToSeparateImage = value; }
        }

        [DataMember]
        public string TaskRenderAlphaOutput
        {
            get { return taskRenderAlphaOutput; }
            set { taskRenderAlphaOutput = value; }
        }

        /// <summary>
        /// Returns a separate task: the AtomTask graph lists are new copies, while the string
        /// fields share their values.
        /// </summary>
        public override object Clone()
        {
            return new RenderAnimationFileAtomTask(this);
        }
    }
}
