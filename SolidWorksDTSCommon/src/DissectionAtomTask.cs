/*
 * Holds three path strings for a dissection task as data-contract members and reports the task
 * type as Dissection. Clone builds a new instance through the copy constructor, which copies these
 * three values after the base copy.
 */
using System;
using System.Runtime.Serialization;

namespace SolidWorks.DTS.Common
{
	[DataContract]
	public class DissectionAtomTask : AtomTask
	{
		public DissectionAtomTask()
		{
		}
		public DissectionAtomTask(DissectionAtomTask atom) : base(atom)
		{
			workingDir = atom.workingDir;
			dataDir = atom.dataDir;
			FilePathName = atom.FilePathName;
		}

		public override TaskType Type => TaskType.Dissection;

		[DataMember]
		public string workingDir { get; set; }

		[DataMember]
		public string dataDir { get; set; }

		[DataMember]
		public string FilePathName { get; set; }

		public override object Clone()	// implementing IClonable so that we can clone objects
		{
			return new DissectionAtomTask(this);
		}
	}
}
