/*
 * A serializable major.minor version pair that parses from text and formats back to it.
 */
using System.Runtime.Serialization;
using System;

namespace SolidWorks.DTS.Common
{
    [DataContract]
    public class ProductVersion
    {
        int major;
        int minor;

        /// <summary>
        /// Splits at the first dot: for "12.5", msep is 2, so major is 12 and minor is 5. Input
        /// with no dot gives msep -1, and Substring throws ArgumentOutOfRangeException. For
        /// "1.2.3", minor is left as "2.3", which Int32.Parse rejects with FormatException.
        /// </summary>
        public ProductVersion(string version)
        {
            int msep = version.IndexOf('.');
            major = Int32.Parse(version.Substring(0, msep));
            minor = Int32.Parse(version.Substring(msep + 1));
        }

        public ProductVersion(int major, int minor)
        {
            this.major = major;
            this.minor = minor;
        }

        [DataMember]
        public int Major
        {
            get
            {
                return major;
            }
            set
            {
                major = value;
            }
        }

        [DataMember]
        public int Minor
        {
            get
            {
                return minor;
            }
            set
            {
                minor = value;
            }
        }

        public override string ToString()
        {
            // Writes the same "major.minor" shape the string constructor parses, so the output
            // parses back to equal parts.
            return string.Format("{0}.{1}", major, minor);
        }
    }
}
