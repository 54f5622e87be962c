using System;
using System.IO;

using DRAVEVIO.Robotics.GTPU.SDK.Base;
using DRAVEVIO.Robotics.Taf.Base;
using Xunit;

namespace DRAVEVIO.Robotics.GTPU.SDK.Tests
{
    // One class, so that its tests, which share the settings and the static state of the installer, run one at a time.
    public class TpsSDKInstallerTests
    {
        /// <summary>
        /// Install is expected to copy into this folder, the same base directory the example
        /// program reports.
        /// </summary>
        private static readonly string _app = AppContext.BaseDirectory;

        // Makes a controller folder holding the given files, each with its own path as content, and points the stand-in at it.
        private static void Controller(params string[] files)
        {
            // A random name gives each test a fresh controller, so files left by one test can't
            // satisfy another's checks.
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(root);
            foreach (string f in files)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(root, f)));
                // Each file holds its own relative path, so an assert can tell which source was
                // copied; for example, TpsTestSys.dll must read "SYSTEM/TpsTestSys.dll".
                File.WriteAllText(Path.Combine(root, f), f);
            }
            Environment.SetEnvironmentVariable("DCL_CONTROLLER_DIR", root);
        }

        [Fact]
        public void GetErrorMessageNamesTheInstallersErrors()
        {
            ITafOptionInstaller installer = new TpsSDKInstaller();
            Assert.Equal("[SDKInstaller]: Can't get current system.", installer.GetErrorMessage(-5100));
            Assert.Equal("[SDKInstaller]: An assembly mismatch was found.", installer.GetErrorMessage(-5101));
            // Any code other than the installer's own, such as -1, gives the generic text.
            Assert.Equal("Unknown error.", installer.GetErrorMessage(-1));
        }

        [Fact]
        public void InstallCopiesTheControllersFilesAndReportsThoseThereOnlyTheFirstTime()
        {
            // The .dll, .bmp and .png files are expected to be copied and the .txt file not;
            // TpsTestOld.dll is also placed in the base folder below.
            Controller("SYSTEM/TpsTestSys.dll", "SYSTEM/TpsTestSys.bmp", "HOME/TpsTestHome.png", "HOME/TpsTestHome.txt", "HOME/TpsTestOld.dll",
                "SYSTEM/language/sv/tps/TpsTestSys.resources.dll", "HOME/language/sv/tps/TpsTestHome.resources.dll");
            File.WriteAllText(Path.Combine(_app, "TpsTestOld.dll"), "old");
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            try
            {
                ITafOptionInstaller installer = new TpsSDKInstaller();
                Environment.SetEnvironmentVariable("TPS_LANGUAGE", "en");
                Assert.Equal(0, installer.Install());
                Assert.Equal("SYSTEM/TpsTestSys.dll", File.ReadAllText(Path.Combine(_app, "TpsTestSys.dll")));
                Assert.Equal("SYSTEM/TpsTestSys.bmp", File.ReadAllText(Path.Combine(_app, "TpsTestSys.bmp")));
                Assert.Equal("HOME/TpsTestHome.png", File.ReadAllText(Path.Combine(_app, "TpsTestHome.png")));
                Assert.False(File.Exists(Path.Combine(_app, "TpsTestHome.txt")));
                // The existing file must keep its "old" content, and its name must appear in a log
                // line.
                Assert.Equal("old", File.ReadAllText(Path.Combine(_app, "TpsTestOld.dll")));
                Assert.Contains("TpsTestOld.dll", log.ToString());
                Assert.False(Directory.Exists(Path.Combine(_app, "sv")));

                // Clearing the log lets the second run's output be checked on its own.
                log.GetStringBuilder().Clear();
                Environment.SetEnvironmentVariable("TPS_LANGUAGE", "sv");
                // The same instance runs again with "sv", so the resource assemblies under
                // language/sv/tps of both volumes should land in the sv subfolder, and nothing
                // should be logged although TpsTestOld.dll is still there.
                Assert.Equal(0, installer.Install());
                Assert.Equal("SYSTEM/language/sv/tps/TpsTestSys.resources.dll", File.ReadAllText(Path.Combine(_app, "sv", "TpsTestSys.resources.dll")));
                Assert.Equal("HOME/language/sv/tps/TpsTestHome.resources.dll", File.ReadAllText(Path.Combine(_app, "sv", "TpsTestHome.resources.dll")));
                Assert.Equal("", log.ToString());
            }
            finally
            {
                Console.SetOut(console);
                // This also removes the pre-existing TpsTestOld.dll.
                foreach (string f in Directory.GetFiles(_app, "TpsTest*"))
                {
                    File.Delete(f);
                }
                if (Directory.Exists(Path.Combine(_app, "sv")))
                {
                    Directory.Delete(Path.Combine(_app, "sv"), true);
                }
            }
        }

        [Fact]
        public void InstallThrowsGeneralExceptionWhenACopyFails()
        {
            Controller();
            Environment.SetEnvironmentVariable("TPS_LANGUAGE", "fi");
            string blocker = Path.Combine(_app, "fi");
            // A plain file named fi sits where Install must create the fi language folder, so that
            // step is expected to fail and surface as GeneralException.
            File.WriteAllText(blocker, "a plain file where the language folder must be made");
            try
            {
                ITafOptionInstaller installer = new TpsSDKInstaller();
                Assert.Throws<GeneralException>(() => installer.Install());
            }
            finally
            {
                File.Delete(blocker);
            }
        }
    }
}
