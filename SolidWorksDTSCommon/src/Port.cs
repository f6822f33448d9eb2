/*
 * Holds a port number together with a state, and can swap a number outside 1024 to 49151 for a
 * default.
 */
using System.Net.Sockets;
using System.Timers;
using System.Security.Policy;

namespace SolidWorks.DTS.Common
{
    public class Port
    {
        private int portNumber;
        private PortState portState;

        public Port(int portNumber)
        {
            this.portNumber = portNumber;
            this.portState  = PortState.Valid;
        }

        public Port(int portNumber, PortState state)
        {
            this.portNumber = portNumber;
            this.portState  = state;
        }

        /// <summary>
        /// The bounds are inclusive: 1024 and 49151 stay, while 80 becomes defaultPort with state
        /// InvalidRange. A number in range leaves the state as it was, and defaultPort itself is
        /// not checked.
        /// </summary>
        public void ValidateRange(int defaultPort)
        {
            if (portNumber < 1024 || portNumber > 49151)
            {
                this.portNumber = defaultPort;
                this.portState = PortState.InvalidRange;
            }
        }

        public int PortNumber
        {
            get { return portNumber; }
            set { portNumber = value; }
        }

        public PortState PortState
        {
            get { return portState; }
            set { portState = value; }
        }
    }
}
