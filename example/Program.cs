// Stands in for the teach pendant's application framework (TAF): it creates the option installer
// and runs it, as the framework does at start-up.
using System;

using DRAVEVIO.Robotics.GTPU.SDK.Base;
using DRAVEVIO.Robotics.Taf.Base;

namespace DRAVEVIO.Robotics.GTPU.SDK.Example
{
    public class Program
    {
        public static int Main()
        {
            ITafOptionInstaller installer = new TpsSDKInstaller();
            int code = installer.Install();
            if (code == 0)
            {
                Console.WriteLine(String.Format("Installed into {0}", AppContext.BaseDirectory));
            }
            else
            {
                Console.WriteLine(installer.GetErrorMessage(code));
            }
            // The installer's code becomes the process exit status; only 0 counts as success, and
            // any other code is shown through GetErrorMessage.
            return code;
        }
    }
}
