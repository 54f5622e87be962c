// Stand-in for the robot controller's file system: the folder named by the environment variable
// DCL_CONTROLLER_DIR (the current folder when it is unset) stands for the controller, and a volume
// such as (SYSTEM$) or (HOME$) is its subfolder SYSTEM or HOME.
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace DRAVEVIO.Robotics.Dcl
{
    public class DclFileInfo
    {
        public DclFileInfo(string name, string fullName)
        {
            Name = name;
            FullName = fullName;
        }

        public string Name { get; private set; }
        public string FullName { get; private set; }
    }

    public class FileSystem : IDisposable
    {
        private string _root = Environment.GetEnvironmentVariable("DCL_CONTROLLER_DIR") ?? ".";

        private string LocalPath(string path)
        {
            return Path.Combine(_root, Regex.Replace(path, @"^\((\w+)\$\)", "$1"));
        }

        public bool FileInfoExist(string path, string pattern)
        {
            string dir = LocalPath(path);
            return Directory.Exists(dir) && Directory.GetFiles(dir, pattern).Length > 0;
        }

        public void GetFiles(string filter, string path, out DclFileInfo[] fileInfos)
        {
            string[] files = Directory.GetFiles(LocalPath(path), filter.Length == 0 ? "*" : filter);
            fileInfos = new DclFileInfo[files.Length];
            for (int i = 0; i < files.Length; i++)
            {
                string name = Path.GetFileName(files[i]);
                fileInfos[i] = new DclFileInfo(name, String.Format("{0}/{1}", path.TrimEnd('/'), name));
            }
        }

        public void GetFileUsingPath(string controllerPath, string localPath)
        {
            File.Copy(LocalPath(controllerPath), localPath);
        }

        public void Dispose()
        {
        }
    }
}
