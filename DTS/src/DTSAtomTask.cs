/*
 * Holds one file name and two growable lists of integer ids, dependencies and parents, which
 * callers fill one id at a time through AddDependency and AddParent. Both lists are created in the
 * constructor and never replaced, so the getters always return the same live list objects.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace DTS
{
    /// <summary>
    /// One file of a batch, with the ids of the atoms it depends on and of its parents.
    /// </summary>
    [GuidAttribute("3C1E5B0A-7D42-4F8E-9B16-2A5D0C7E4F91")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    public class DTSAtomTask : DTSTask, IDTSAtomTask
    {
        string filename;
        List<int> dependencies;
        List<int> parents;
        //
        // Constructor
        //
        public DTSAtomTask()
        {
            dependencies = new List<int>();
            parents = new List<int>();
        }

        //
        // Properties
        //
        public string Filename
        {
            get
            {
                return filename;
            }

            set
            {
                filename = value;
            }
        }

        /// <summary>
        /// Returns the stored list itself rather than a copy, so a caller's Add or Clear changes
        /// this atom directly.
        /// </summary>
        public List<int> Dependencies
        {
            get
            {
                return dependencies;
            }
        }

        public List<int> Parents
        {
            get
            {
                return parents;
            }
        }

        //
        // Methods
        //
        public void AddDependency(Int32 dependency)
        {
            // Duplicates and the atom's own id are not checked, so adding 5 twice leaves [5, 5].
            dependencies.Add(dependency);
        }

        public void AddParent(Int32 parent)
        {
            parents.Add(parent);
        }
    }
}
