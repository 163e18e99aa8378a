// Stand-in for the Windows 7 shell-library wrapper Windows7.DesktopIntegration.ShellLibrary, which
// no package registry serves. It reads and writes the library description files (.library-ms) in
// the Libraries folder directly, with only the members FileBrowser calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Windows7.DesktopIntegration
{
    /// <summary>
    /// One library: a named set of folders, one of which is where new items are saved.
    /// </summary>
    public class ShellLibrary
    {
        private static readonly XNamespace ns = "http://schemas.microsoft.com/windows/2009/library";

        /// <summary>
        /// The known folders a library file names by id instead of by path.
        /// </summary>
        private static readonly Dictionary<string, Environment.SpecialFolder> knownFolders = new Dictionary<string, Environment.SpecialFolder>(StringComparer.OrdinalIgnoreCase)
        {
            { "{FDD39AD0-238F-46AF-ADB4-6C85480369C7}", Environment.SpecialFolder.Personal },
            { "{4BD8D571-6D19-48D3-BE97-422220080E43}", Environment.SpecialFolder.MyMusic },
            { "{33E28130-4E1E-4676-835A-98395C3BC3BB}", Environment.SpecialFolder.MyPictures },
            { "{18989B1D-99B5-455B-841C-AB7C74E4DDFC}", Environment.SpecialFolder.MyVideos },
        };

        private readonly XDocument document;
        private readonly bool isWritable;

        private ShellLibrary(string fullName, XDocument document, bool isWritable)
        {
            FullName = fullName;
            this.document = document;
            this.isWritable = isWritable;
        }

        /// <summary>
        /// Reads the library description file at path; isWritable allows AddFolder to save it.
        /// </summary>
        public static ShellLibrary Load(string path, bool isWritable)
        {
            return new ShellLibrary(Path.GetFullPath(path), XDocument.Load(path), isWritable);
        }

        /// <summary>The library's name, as the shell shows it: the file name.</summary>
        public string Name
        {
            get { return Path.GetFileNameWithoutExtension(FullName); }
        }

        /// <summary>The path of the library description file.</summary>
        public string FullName { get; private set; }

        /// <summary>
        /// The folder marked as the default save location, or empty when none is.
        /// </summary>
        public string DefaultSaveFolder
        {
            get
            {
                XElement location = Locations().FirstOrDefault(l => (string)l.Element(ns + "isDefaultSaveLocation") == "true");
                return location == null ? string.Empty : FolderOf(location);
            }
        }

        /// <summary>The folders the library holds, in file order.</summary>
        public IList<string> GetFolders()
        {
            return Locations().Select(FolderOf).Where(f => !string.IsNullOrEmpty(f)).ToList();
        }

        /// <summary>
        /// Adds a folder to the library and saves the file; the first folder of a library without
        /// a save location becomes it.
        /// </summary>
        public void AddFolder(string folderPath)
        {
            if (!isWritable)
            {
                throw new InvalidOperationException("The library was loaded read-only.");
            }
            XElement list = document.Root.Element(ns + "searchConnectorDescriptionList");
            if (list == null)
            {
                list = new XElement(ns + "searchConnectorDescriptionList");
                document.Root.Add(list);
            }
            bool isDefault = string.IsNullOrEmpty(DefaultSaveFolder);
            list.Add(new XElement(ns + "searchConnectorDescription",
                new XElement(ns + "isDefaultSaveLocation", isDefault ? "true" : "false"),
                new XElement(ns + "simpleLocation", new XElement(ns + "url", folderPath))));
            document.Save(FullName);
        }

        private IEnumerable<XElement> Locations()
        {
            return document.Root.Descendants(ns + "searchConnectorDescription");
        }

        /// <summary>
        /// The folder path of one location: its url, with a known-folder id turned into the folder.
        /// </summary>
        private static string FolderOf(XElement location)
        {
            string url = (string)location.Descendants(ns + "url").FirstOrDefault();
            if (url != null && url.StartsWith("knownfolder:", StringComparison.OrdinalIgnoreCase))
            {
                Environment.SpecialFolder folder;
                return knownFolders.TryGetValue(url.Substring("knownfolder:".Length), out folder) ? Environment.GetFolderPath(folder) : string.Empty;
            }
            return url ?? string.Empty;
        }
    }
}
