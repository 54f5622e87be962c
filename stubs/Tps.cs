// Stand-in for the teach pendant's language setting: read from the environment variable TPS_LANGUAGE, "en" when it is unset.
using System;

namespace DRAVEVIO.Robotics.Tps.Globalization
{
    public class TpsCultureInfo
    {
        public static string GetLanguage()
        {
            string language = Environment.GetEnvironmentVariable("TPS_LANGUAGE");
            return String.IsNullOrEmpty(language) ? "en" : language;
        }
    }
}
