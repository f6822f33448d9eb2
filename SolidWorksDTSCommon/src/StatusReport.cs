/*
 * A Report subtype carrying joined integer ids, added one at a time through AddJoined and sent as
 * an array.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SolidWorks.DTS.Common
{
    [DataContract]
    public class StatusReport : Report
    {
        List<int> joined;

        public StatusReport()
        {
            joined = new List<int>();
        }

        [DataMember]
        public int[] Joined
        {
            get
            {
                // Returns a copy, so adding to the array leaves the report unchanged.
                return joined.ToArray();
            }
            set
            {
                // A null array throws ArgumentNullException from the List constructor.
                joined = new List<int>(value);
            }
        }

        public void AddJoined(int joinedId)
        {
            joined.Add(joinedId);
        }
    }
}
