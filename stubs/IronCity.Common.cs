// Stand-in for the tuning SDK's common logging library, which cannot be had here.
using System;
using System.IO;

namespace IronCity.Common
{
    public static class FileSystemCommon
    {
        public static string XtuLogDataDirectory
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "XtuCLI", "Logs"); }
        }
    }

    public static class Log
    {
        public static void Initialize(string name, string folder)
        {
            Directory.CreateDirectory(folder);
        }
    }
}
