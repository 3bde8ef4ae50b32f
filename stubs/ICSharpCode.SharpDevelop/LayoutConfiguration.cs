// Stand-in for the IDE host's workbench layouts (ICSharpCode.SharpDevelop.Gui; the host is not rebuilt): the layout
// files shipped in the host's data folder, which a user's copies in the config folder override. The add-in's
// "restore default view" command uses it: it deletes the user's copies of the shipped layouts, then reloads.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ICSharpCode.Core;

namespace ICSharpCode.SharpDevelop.Gui
{
    public class LayoutConfiguration
    {
        static List<LayoutConfiguration> layouts;

        /// <summary>The layout's file name (the same in the data and the config folder).</summary>
        public string FileName { get; private set; }

        public static string DataLayoutPath
        {
            get { return Path.Combine(PathManager.DataDirectory, "layouts"); }
        }

        public static string ConfigLayoutPath
        {
            get { return Path.Combine(PropertyService.ConfigDirectory, "layouts"); }
        }

        /// <summary>The shipped layouts, read from the data folder on first use and on each reload.</summary>
        public static IList<LayoutConfiguration> Layouts
        {
            get { return layouts ?? (layouts = ReadLayouts()); }
        }

        /// <summary>Reads the layouts again, so the user's copies deleted since then no longer apply.</summary>
        public static void ReloadDefaultLayout()
        {
            layouts = ReadLayouts();
        }

        static List<LayoutConfiguration> ReadLayouts()
        {
            if (!Directory.Exists(DataLayoutPath))
                return new List<LayoutConfiguration>();
            return Directory.GetFiles(DataLayoutPath, "*.xml")
                .Select(f => new LayoutConfiguration { FileName = Path.GetFileName(f) })
                .ToList();
        }
    }
}
