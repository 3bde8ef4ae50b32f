using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace FenviDor.Utility
{
    /// <summary>
    /// Sets of HMI product ids that share a feature, read at first use from PIDUtils.xml (shipped in this
    /// assembly): one node per set. The ids come from the device catalogue.
    /// </summary>
    public static class PIDUtils
    {
        static PIDUtils()
        {
            XElement root;
            using (var stream = typeof(PIDUtils).Assembly.GetManifestResourceStream("FenviDor.Utility.PIDUtils.xml"))
            {
                root = XElement.Load(new StreamReader(stream));
            }
            HMI63Series = ReadSet(root, "HMI63Series");
            HMI73Series = ReadSet(root, "HMI73Series");
            HMI110 = ReadSet(root, "HMI110");
            HMIHasRightDropDown = ReadSet(root, "HMIHasRightDropDown");
            HMINewFeature = ReadSet(root, "HMINewFeature");
            ZH_HmiModelDiffDic = ReadDiffs(root, "ZH_HmiModelDiffDic");
            EN_HmiModelDiffDic = ReadDiffs(root, "EN_HmiModelDiffDic");
        }

        public static HashSet<int> HMI63Series { get; private set; }

        public static HashSet<int> HMI73Series { get; private set; }

        public static HashSet<int> HMI110 { get; private set; }

        public static HashSet<int> HMIHasRightDropDown { get; private set; }

        public static HashSet<int> HMINewFeature { get; private set; }

        /// <summary>The template screens of each model, by product id (Chinese templates).</summary>
        public static Dictionary<int, HmiModelDiff> ZH_HmiModelDiffDic { get; private set; }

        /// <summary>The template screens of each model, by product id (other languages).</summary>
        public static Dictionary<int, HmiModelDiff> EN_HmiModelDiffDic { get; private set; }

        private static XElement Node(XElement root, string name)
        {
            return root.Elements().First(e => (string)e.Attribute("Name") == name);
        }

        private static HashSet<int> ReadSet(XElement root, string name)
        {
            return new HashSet<int>(Node(root, name).Elements("Id").Select(e => (int)e));
        }

        private static Dictionary<int, HmiModelDiff> ReadDiffs(XElement root, string name)
        {
            return Node(root, name).Elements("Model").ToDictionary(
                e => (int)e.Attribute("Id"),
                e => new HmiModelDiff { WindowsPath = e.Elements("Window").Select(w => w.Value).ToList() });
        }
    }

    /// <summary>The screens of a model's template that a model switch carries into the project.</summary>
    public class HmiModelDiff
    {
        /// <summary>Paths of the template's window files, under its HMI\Frame folder.</summary>
        public List<string> WindowsPath { get; set; }
    }
}
