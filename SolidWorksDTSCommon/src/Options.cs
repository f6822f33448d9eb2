/*
 * Abstract base for option sets, holding an id and a timeout. KnownType lets the serializer accept
 * a ConversionOptions where an Options is declared. Id and Timeout have no [DataMember], so they
 * are not part of the serialized form.
 */
using System.Runtime.Serialization;

namespace SolidWorks.DTS.Common
{
    [DataContract]
    [KnownType(typeof(ConversionOptions))]
    public abstract class Options
    {
        private int id;
        private int timeout;

        public int Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        public int Timeout
        {
            get { return this.timeout; }
            set { this.timeout = value; }
        }
    }
}
