using DRAVEVIO.Robotics.GTPU.SDK.Base;
using DRAVEVIO.Robotics.Taf.Base;
using Xunit;

namespace DRAVEVIO.Robotics.GTPU.SDK.Tests
{
    public class TpsSDKInstallerTests
    {
        [Fact]
        public void GetErrorMessageNamesTheInstallersErrors()
        {
            ITafOptionInstaller installer = new TpsSDKInstaller();
            Assert.Equal("[SDKInstaller]: Can't get current system.", installer.GetErrorMessage(-5100));
            Assert.Equal("[SDKInstaller]: An assembly mismatch was found.", installer.GetErrorMessage(-5101));
            Assert.Equal("Unknown error.", installer.GetErrorMessage(-1));
        }
    }
}
