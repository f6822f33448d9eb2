/*
 * Holds a task's string key/value options in a dictionary that the application reads by key when
 * it converts a batch.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;





namespace DTS
{
    [GuidAttribute("9F0BED79-E13A-458e-B93C-9989EE878EED")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    public class DTSOptions : IDTSOptions, IDisposable
    {
        Dictionary<string, string> options;

        public DTSOptions()
        {
            // Uses the default comparer, so keys are case-sensitive.
            options = new Dictionary<string, string>();
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        //
        // Properties
        //
        public Dictionary<string, string> Options
        {
            get
            {
                return options;
            }
        }

        //
        // Methods
        //
        public void AddOption(string key, string value)
        {
            // Dictionary.Add throws ArgumentException on a duplicate key, so each key can be added
            // only once.
            options.Add(key, value);
        }
    }
}
