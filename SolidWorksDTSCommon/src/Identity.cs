/*
 * Names a user on a machine and compares such pairs without regard to letter case. Equals and
 * GetHashCode both use current-culture, case-insensitive rules, so any two identities that Equals
 * matches also hash alike and can serve as dictionary or set keys. Either part may be null.
 */
using System;
using System.Runtime.Serialization;

namespace SolidWorks.DTS.Common
{
    [DataContract]
    public class Identity
    {
        private string user;
        private string machine;

        public Identity()
        {
            user = null;
            machine = null;
        }

        /// <summary>
        /// Takes the machine first and the user second.
        /// </summary>
        public Identity(string machine, string user)
        {
            this.machine = machine;
            this.user = user;
        }

        [DataMember]
        public string User
        {
            get { return this.user; }
            set { this.user = value; }
        }

        [DataMember]
        public string Machine
        {
            get { return this.machine; }
            set { this.machine = value; }
        }

        public override bool Equals(object obj)
        {   
            // A subclass instance also passes this is test, so it can equal a plain Identity.
            if (obj is Identity)
            {
                Identity id = (Identity)obj;

                // String.Compare with ignoreCase treats two nulls as equal and a null as unequal
                // to any string. So machine "PC1" with user "bob" equals machine "pc1" with user
                // "BOB", and an all-null identity equals another all-null one.
                return String.Compare(machine, id.Machine, true) == 0 &&
                       String.Compare(user, id.User, true) == 0;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // A null part contributes 0. XOR is symmetric, so swapping user and machine gives the
            // same hash even though Equals tells the two apart.
            return (user == null ? 0 : StringComparer.CurrentCultureIgnoreCase.GetHashCode(user)) ^
                   (machine == null ? 0 : StringComparer.CurrentCultureIgnoreCase.GetHashCode(machine));
        }
    }
}
