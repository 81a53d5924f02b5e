using System;
using System.IO;

namespace QuavaVex
{
    internal static class DirEx
    {
        /// <summary>
        /// The running program's folder, ending with a path separator.
        /// </summary>
        public static string CurrentDir()
        {
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            return dir.EndsWith(Path.DirectorySeparatorChar.ToString()) ? dir : dir + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// Creates the folder when it is missing; an empty name is the current folder and does nothing.
        /// </summary>
        public static void CreateDir(string folder)
        {
            if (!folder.IsNullOrEmpty() && !Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
        }
    }
}
