using System;
using System.IO;

namespace bravoRix
{
    /// <summary>
    /// File and folder helpers for the dialogs and the XIF conversion.
    /// </summary>
    public static class FileSupport
    {
        /// <summary>
        /// The folder and the name without extension of one file path.
        /// </summary>
        public class FSOFileInfo
        {
            public string Directory { get; internal set; }
            public string PureName { get; internal set; }
        }

        public static FSOFileInfo GetFSOFileInfo(string path)
        {
            FSOFileInfo fileInfo = new FSOFileInfo();
            fileInfo.Directory = Path.GetDirectoryName(path);
            fileInfo.PureName = Path.GetFileNameWithoutExtension(path);
            return fileInfo;
        }

        public static string GetFolderMyDocuments()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        }
    }
}
