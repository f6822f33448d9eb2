/*
 * Plain holder of a task's id, name, integer type and options, each a get/set property over a
 * field with no validation.
 */
using System;


namespace DTS
{
    public class DTSTask
    {
        int id;
        string name;
        /// <summary>
        /// The type is stored as a raw int, not a TaskType, so any value is accepted.
        /// </summary>
        int type;
        IDTSOptions options;

        public int Id
        {
            get
            {
                return id;
            }

            set
            {
                id = value;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                name = value;
            }
        }

        public int Type
        {
            get
            {
                return type;
            }

            set
            {
                type = value;
            }
        }

        public IDTSOptions Options
        {
            get
            {
                return options;
            }

            set
            {
                options = value;
            }
        }
    }
}
