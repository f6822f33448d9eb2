using SolidWorks.DTS.Common;
using Xunit;

namespace SolidWorks.DTS.Common.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void PortsLoadFromTheShippedSettingsFile()
        {
            Assert.True(DTSSettings.LoadPorts());
            Assert.Equal(16164, DTSSettings.Ports[DTSSettings.ServiceNameRunner].PortNumber);
        }
    }
}
