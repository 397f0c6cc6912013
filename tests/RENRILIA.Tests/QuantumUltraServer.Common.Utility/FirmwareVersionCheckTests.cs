using QuantumUltraServer.Common.Utility.Implementations;
using Xunit;

namespace RENRILIA.Tests.QuantumUltraServer.Common.Utility
{
    public class FirmwareVersionCheckTests
    {
        [Theory]
        [InlineData("2.01.0005", true)]      // newer major
        [InlineData("1.03.0006", false)]     // older patch
        [InlineData("1.02.0009", false)]     // older minor
        [InlineData("1.03.0007-b12", true)]  // equal, build at the minimum
        [InlineData("1.03.0007-b11", false)] // build below the minimum
        [InlineData("0.00.0001", true)]      // development build passes any minimum
        [InlineData("x.y.z", false)]         // malformed: read as -1
        [InlineData("1.03", false)]          // no patch part: read as -1
        [InlineData("", false)]
        public void ChecksAgainstMinimum(string firmware, bool expected)
        {
            Assert.Equal(expected,
                DeviceFirmwareVersionCheckingUtility.CheckFirmwareVersionEqualToOrGreaterThan(firmware, 1, 3, 7, 12));
        }
    }
}
