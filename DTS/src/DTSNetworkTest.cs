/*
 * Holds one node's network folder test result: its name, ping value, coordinator flag, and the
 * failed and succeeded paths. The paths are kept in two lists that are filled through the Add
 * methods in call order.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace DTS
{
    [GuidAttribute("8BB6E520-F838-4b7a-8460-1164E2343F85")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    public class DTSNetworkTest : IDTSNetworkTest
    {
        int ping;
        string node;
        /// <summary>
        /// Both lists are created in the constructor, so the Get methods return empty arrays, not
        /// null, before anything is added.
        /// </summary>
        List<string> failedPaths;
        List<string> succeededPaths;
        /// <summary>
        /// Defaults to false unless a caller sets it.
        /// </summary>
        bool coordinator;
        //
        // Constructor
        //
        public DTSNetworkTest()
        {
            failedPaths = new List<string>();
            succeededPaths = new List<string>();
        }

        //
        // Properties
        //
        public Int32 Ping
        {
            get
            {
                return ping;
            }

            set
            {
                ping = value;
            }
        }

        public string Node
        {
            get
            {
                return node;
            }

            set
            {
                node = value;
            }
        }

        public bool Coordinator
        {
            get
            {
                return coordinator;
            }

            set
            {
                coordinator = value;
            }
        }

        //
        // Methods
        //
        public string[] GetFailedPaths()
        {
            // ToArray returns a new array, so changing the result does not change the stored list.
            return failedPaths.ToArray();
        }

        public string[] GetSucceededPaths()
        {
            return succeededPaths.ToArray();
        }

        /// <summary>
        /// Duplicates and null are added as given, with no checks.
        /// </summary>
        public void AddFailedPath(string path)
        {
            failedPaths.Add(path);
        }

        public void AddSucceededPath(string path)
        {
            succeededPaths.Add(path);
        }
    }
}
