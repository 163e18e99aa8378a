// Stand-in for the VistaBridge sample library's known-folder list
// (Microsoft.SDK.Samples.VistaBridge.Library.KnownFolders), which no package registry serves:
// only the Libraries folder that FileBrowser reads.
using System;
using System.IO;

namespace Microsoft.SDK.Samples.VistaBridge.Library.KnownFolders
{
    public static class KnownFolders
    {
        /// <summary>
        /// The folder that holds the user's library description files.
        /// </summary>
        public static string Libraries
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Microsoft", "Windows", "Libraries"); }
        }
    }
}
