/*
 * Copies support files from the device's (SYSTEM$) and (HOME$) folders into the folder of the
 * assembly that calls Install. Install resolves that folder into the shared static _appPath, then
 * copyFilesToDevice copies DLLs and images and CopyResourceFile copies language resource DLLs, all
 * through CopyFiles on one FileSystem instance. Existing destination files are never overwritten;
 * on the first Install run each clash is logged. GetErrorMessage turns this class's error codes
 * into text.
 */
using System;
using System.IO;
using System.Reflection;

using DRAVEVIO.Robotics.Tps.Globalization;
using DRAVEVIO.Robotics.Dcl;
using DRAVEVIO.Robotics.Taf.Base;

namespace DRAVEVIO.Robotics.GTPU.SDK.Base
{

    public class TpsSDKInstaller : ITafOptionInstaller
    {
        /// <summary>
        /// Static methods have no instance to pass to the exception helpers, so they pass this name
        /// instead.
        /// </summary>
        private const string classFileName = "TpsSDKInstaller.cs";
        /// <summary>
        /// The two codes below are the ones GetErrorMessage knows; any other code yields "Unknown
        /// error.".
        /// </summary>
        private const int _GET_CURRENT_SYS_ERR = -5100;
        private const int _ASSEMBLY_MISMATCH_ERR = -5101;
        private static string _appPath;
        private static string _optDir;
        /// <summary>
        /// Controls whether CopyFiles logs files that already exist; it is cleared after the first
        /// Install.
        /// </summary>
        private static bool _firstTime = true;

        public TpsSDKInstaller()
        {
        }

        /// <summary>
        /// GetErrorMessage
        /// </summary>
        /// <param name="code">code</param>
        /// <returns>string</returns>
        string ITafOptionInstaller.GetErrorMessage(int code)
        {
            string msg = "Unknown error.";
            try
            {
                switch (code)
                {
                    case _GET_CURRENT_SYS_ERR:
                        msg = "[SDKInstaller]: Can't get current system.";
                        break;
                    case _ASSEMBLY_MISMATCH_ERR:
                        msg = "[SDKInstaller]: An assembly mismatch was found.";
                        break;
                }
            }
            catch (Exception e)
            {
                // Exceptions here go to GenerateException with the method name, and msg keeps its
                // last value.
                ExceptionHelp.GenerateException(this, "ITafOptionInstaller.GetErrorMessage", e);
            }
            return msg;
        }

        /// <summary>
        /// Install. 
        /// </summary>
        /// <returns></returns>
        int ITafOptionInstaller.Install()
        {
            // Nothing changes this value, so Install returns 0 when no exception escapes.
            int returnCode = 0;

            try
            {
                //Get the current applicaton directory
                _appPath = Path.GetDirectoryName(Assembly.GetCallingAssembly().Location);
                // Strips a leading "file:" plus the one character after it, so "file:\app" becomes
                // "app".
                if (_appPath.StartsWith("file:"))
                {
                    _appPath = _appPath.Remove(0, 6);
                }
                // GetFullPath normalises the folder and keeps a trailing separator, so CopyFiles
                // can build destination paths by plain concatenation, e.g. "C:\app\" plus "a.dll".
                _appPath = Path.GetFullPath(String.Format("{0}{1}", _appPath, Path.DirectorySeparatorChar));
                _optDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                if (_optDir.StartsWith("file:"))
                {
                    _optDir = _optDir.Remove(0, 6);
                }
                _optDir = Path.GetFullPath(String.Format("{0}{1}", _optDir, Path.DirectorySeparatorChar));
                // Must come after _appPath is set, because every copy targets that static field.
                copyFilesToDevice();
                // Cleared only once copyFilesToDevice has returned, so later Install calls skip
                // existing files without logging.
                _firstTime = false;
            }
            catch (GeneralException g)
            {
                // GeneralException goes to ReThrowException and any other exception to
                // GenerateException, the same split used in every method here.
                ExceptionHelp.ReThrowException(this, "ITafOptionInstaller.Install", g);
            }
            catch (Exception e)
            {
                ExceptionHelp.GenerateException(this, "ITafOptionInstaller.Install", e);
            }

            return returnCode;
        }

        private static void copyFilesToDevice()
        {
            try
            {
                using (FileSystem dclFS = new FileSystem())
                {
                    string[] copyExtensions = new string[]
                    {
                        ".dll",
                        ".bmp",
                        ".jpg",
                        ".gif",
                        ".png"
                    };
                    // Copy the executable files
                    CopyFiles(dclFS, "(SYSTEM$)", _appPath, copyExtensions);
                    // SYSTEM$ is copied first and existing files are skipped, so a file present in
                    // both folders comes from SYSTEM$, and on the first run the HOME$ copy is
                    // logged as already existing.
                    CopyFiles(dclFS, "(HOME$)", _appPath, copyExtensions);
                    // Reuses the open dclFS, so resource files are copied before the FileSystem is
                    // disposed.
                    CopyResourceFile(dclFS);
                }
            }
            catch (GeneralException g)
            {
                ExceptionHelp.ReThrowException(classFileName, "copyFilesToDevice", g);
            }
            catch (Exception e)
            {
                ExceptionHelp.GenerateException(classFileName, "copyFilesToDevice", e);
            }
        }

        private static void CopyResourceFile(FileSystem dclFS)
        {
            try
            {
                string language = TpsCultureInfo.GetLanguage();

                // English needs no satellite folder; any other language gets a subfolder of
                // _appPath named after it.
                if (language != "en")
                {
                    // Check if language folder exists
                    string destLanguagePath = Path.Combine(_appPath, language);
                    if (!Directory.Exists(destLanguagePath))
                        Directory.CreateDirectory(destLanguagePath);
                    // The trailing separator lets CopyFiles append file names directly to this
                    // path.
                    destLanguagePath += Path.DirectorySeparatorChar;
                    string[] extensions = new string[]
                    {
                        ".resources.dll"
                    };

                    // For language "de" this reads "(SYSTEM$)/language/de/tps/", and the HOME$
                    // path follows with the same pattern.
                    string srcLanguagePath = String.Format("(SYSTEM$)/language/{0}/tps/", language);
                    CopyFiles(dclFS, srcLanguagePath, destLanguagePath, extensions);

                    srcLanguagePath = String.Format("(HOME$)/language/{0}/tps/", language);
                    CopyFiles(dclFS, srcLanguagePath, destLanguagePath, extensions);
                }
            }
            catch (GeneralException g)
            {
                ExceptionHelp.ReThrowException(classFileName, "CopyResourceFile", g);
            }
            catch (Exception e)
            {
                ExceptionHelp.GenerateException(classFileName, "CopyResourceFile", e);
            }
        }

        private static void CopyFiles(FileSystem dclFS, string sourcePath, string destPath, string[] extensions)
        {
            try
            {
                DclFileInfo[] fileInfos = null;
                // A source folder with no files is skipped without calling GetFiles.
                if (dclFS.FileInfoExist(sourcePath, @"*.*"))
                {
                    dclFS.GetFiles(string.Empty, sourcePath, out fileInfos);

                    if (fileInfos != null)
                    {
                        for (int i = 0; i < fileInfos.Length; i++)
                        {
                            DclFileInfo dfi = fileInfos[i];

                            if (extensions != null)
                            {
                                foreach (string extension in extensions)
                                {
                                    // Only the name is lowercased, so extensions must be
                                    // lowercase: "Logo.PNG" matches ".png" and is copied as
                                    // "C:\app\Logo.PNG", keeping its case.
                                    if (dfi.Name.ToLower().EndsWith(extension))
                                    {
                                        string destFile = String.Format("{0}{1}", destPath, dfi.Name);
                                        // Existing files are left in place rather than
                                        // overwritten.
                                        if (File.Exists(destFile))
                                        {
                                            if (_firstTime)
                                            {
                                                // The log entry names the file and uses resource
                                                // keys for title, description and extra info.
                                                FPLogMsg msg = new FPLogMsg();
                                                msg.TitleResource = "STBEVT_TXT_STARTPRBLM";
                                                msg.Title = null;
                                                msg.DescriptionInfoResource = "STBEVT_TXT_ERRORLOADFILE";
                                                msg.DescriptionInfo = dfi.Name;
                                                msg.ExtendedInfoResource = "STBEVT_TXT_ADDTNFO";
                                                msg.ExtendedInfo = "The file already exists.";
                                                FPLog.Add(msg);
                                            }
                                        }
                                        else
                                        {
                                            // Fetches the file from its full source path into
                                            // destFile.
                                            dclFS.GetFileUsingPath(dfi.FullName, destFile);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (GeneralException g)
            {
                ExceptionHelp.ReThrowException(classFileName, "CopyFiles", g);
            }
            catch (Exception e)
            {
                ExceptionHelp.GenerateException(classFileName, "CopyFiles", e);
            }
        }
    }

}
