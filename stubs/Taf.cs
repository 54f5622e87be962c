// Stand-in for the teach pendant's application framework (TAF): the option installer interface,
// its exception helpers and its event log, which writes each message as one line on standard output.
using System;

namespace DRAVEVIO.Robotics.Taf.Base
{
    public interface ITafOptionInstaller
    {
        int Install();
        string GetErrorMessage(int code);
    }

    public class GeneralException : Exception
    {
        public GeneralException(string message, Exception inner) : base(message, inner)
        {
        }
    }

    public class ExceptionHelp
    {
        public static void GenerateException(object source, string method, Exception e)
        {
            throw new GeneralException(String.Format("{0}.{1}: {2}", source, method, e.Message), e);
        }

        public static void ReThrowException(object source, string method, GeneralException g)
        {
            throw g;
        }
    }

    public class FPLogMsg
    {
        public string TitleResource { get; set; }
        public string Title { get; set; }
        public string DescriptionInfoResource { get; set; }
        public string DescriptionInfo { get; set; }
        public string ExtendedInfoResource { get; set; }
        public string ExtendedInfo { get; set; }
    }

    public class FPLog
    {
        public static void Add(FPLogMsg msg)
        {
            string line = "FPLog:";
            foreach (string s in new string[] { msg.TitleResource, msg.Title, msg.DescriptionInfoResource, msg.DescriptionInfo, msg.ExtendedInfoResource, msg.ExtendedInfo })
            {
                if (s != null)
                {
                    line = String.Format("{0} {1}", line, s);
                }
            }
            Console.WriteLine(line);
        }
    }
}
