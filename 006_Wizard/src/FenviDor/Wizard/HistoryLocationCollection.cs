/*
 * Keeps a most-recent-first list of project folders, backed by a plain text file with one path per
 * line despite its .xml extension. Loading reads up to ten distinct folders that still exist, and
 * falls back to the default projects directory when none are found. AddLocation moves a path to
 * the front of the in-memory list and rewrites the file with that path first. The file path is a
 * static field shared by all instances, so the bool overload of LoadFromConfigFile chooses which
 * file both loading and later saving use.
 */
using FenviDor;
using ICSharpCode.Core;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;

namespace FenviDor.Wizard
{
    /// <summary>
    /// 历史位置集合
    /// </summary>
    public class HistoryLocationCollection : ReadOnlyObservableCollection<string>
    {
        private HistoryLocationCollection(ObservableCollection<string> locations)
            : base(locations)
        { }

        /// <summary>
        /// This field is static and mutable: LoadFromConfigFile(bool) reassigns it, and every
        /// instance's save writes to whatever path it holds at that moment.
        /// </summary>
        private static string ConfigFilePath = Path.Combine(PropertyService.ConfigDirectory, "HistoryProjectFolders.xml");

        /// <summary>
        /// 从配置文件加载历史路径
        /// </summary>
        public static HistoryLocationCollection LoadFromConfigFile() {
            var locations = new ObservableCollection<string>();
            if (!File.Exists(ConfigFilePath))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(ConfigFilePath));
                // Creates an empty file so that SaveToConfigFile can later open it for reading.
                // The using statement disposes the new stream at once.
                using(File.Create(ConfigFilePath));
                locations.Add((string)PathManager.DefaultProjectsDirectory);
            }
            else
            {
                try
                {
                    using (var sr = new StreamReader(ConfigFilePath))
                    {
                        var line = "";

                        // Reading stops at the first blank or whitespace-only line as well as at
                        // end of file, so any entries after a blank line are ignored.
                        while (!string.IsNullOrWhiteSpace(line = sr.ReadLine()))
                        {
                            // Caps the list at ten entries. Folders that no longer exist, or that
                            // repeat an earlier line, are skipped and don't count toward the cap.
                            if (locations.Count >= 10)
                                break;

                            if (Directory.Exists(line) && !locations.Contains(line))
                                locations.Add(line);
                        }
                    }

                    if (locations.Count <= 0)
                        locations.Add((string)PathManager.DefaultProjectsDirectory);

                }
                catch (IOException e)
                {
                    throw new IOException(StringParser.Parse("${res:FenviDor.Wizard.CanNotOpenHistoryLocationConfigFile}"), e);
                }
            }

            return new HistoryLocationCollection(locations);
        }

        /// <summary>
        /// 从配置文件中载入历史路径
        /// </summary>
        /// <returns>历史路径集合</returns>
        public static HistoryLocationCollection LoadFromConfigFile(bool forSaveAs)
        {
            if (forSaveAs)
            {
                ConfigFilePath = Path.Combine(PropertyService.ConfigDirectory, "SaveAsHistoryProjectFolders.xml");
            }
            else
            {
                ConfigFilePath = Path.Combine(PropertyService.ConfigDirectory, "HistoryProjectFolders.xml");
            }
                       
            return LoadFromConfigFile();

        }


        /// <summary>
        /// 添加位置记录
        /// </summary>
        /// <param name="location">待添加位置</param>
        public void AddLocation(string location)
        {
            if (Items.Contains(location))
            { 
                Items.Remove(location);
                Items.Insert(0, location);
            }
            else
            {
                Items.Insert(0, location);
            }

            SaveToConfigFile(location);
        }

        private void SaveToConfigFile(string location)
        {

            var stringBuilder = new StringBuilder();

            stringBuilder.AppendLine(location);

            using (var sr = new StreamReader(ConfigFilePath))
            {
                var line = "";

                while (!string.IsNullOrWhiteSpace(line = sr.ReadLine()))
                {
                    // Drops the older copy of the location so that it appears only once, at the
                    // top. The file itself is not trimmed to ten entries.
                    if (location != line)
                    {
                        stringBuilder.AppendLine(line);
                    }
                }
            }

            using (var sw = new StreamWriter(ConfigFilePath, false))
            {
                sw.Write(stringBuilder.ToString());
            }
        }
    }
}
