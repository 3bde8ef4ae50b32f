/*
 * Loads the HMI type entries from the HMI_index.cfg XML file (under Device\HMI, one level above
 * the application directory) into two lazily built singleton collections. The standard one is
 * driven by IHmiConfigStrategy and the "Global" one by IHmiConfigStrategy2. Each constructor loads
 * the file into the shared static _hmiCfgRoot, then a load method narrows the HMIType elements by
 * whitelist and OEM rules. It then lets the strategy veto each ID, builds an HMIConfig, and
 * records its LCD size, display size and series name in sorted, distinct static lists. The Global
 * instance writes to its own suffix-2 lists. Instance is the entry point and switches to Instance2
 * for the GlobalMatic "306" case.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.DAL;
using FenviDor.Services.Fs;
using FenviDor.Utility;

namespace FenviDor.HMIWizard.Configurations
{
    /// <summary>
    /// HMIConfig的集合
    /// </summary>
    public class HMIConfigCollection : Collection<HMIConfig>
    {
        /// <summary>
        /// Assigned only by the Instance getter on the GlobalMatic "306" path, where it holds the
        /// standard collection; otherwise it stays null.
        /// </summary>
        public static Collection<HMIConfig> TorvotoHMIConfigs;

        /// <summary>
        /// Reads the static list filled by the standard constructor, whichever instance it is read
        /// through.
        /// </summary>
        public IEnumerable<string> SeriesNames
        {
            get { return _seriesNames; }
            private set { _seriesNames = (List<string>)value; }
        }

        public IEnumerable<double> LCDSizes
        {
            get { return _lcdSizes; }
            private set { _lcdSizes = (List<double>)value; }
        }

        public IEnumerable<DisplaySize> DisplaySizes
        {
            get { return _displaySizes; }
        }

        /// <summary>
        /// Filled only by the Global constructor, through LoadHMIConfigs2 and the suffix-2 Add
        /// helpers.
        /// </summary>
        public IEnumerable<string> SeriesNames2
        {
            get { return _seriesNames2; }
            private set { _seriesNames2 = (List<string>)value; }
        }

        public IEnumerable<double> LCDSizes2
        {
            get { return _lcdSizes2; }
            private set { _lcdSizes2 = (List<double>)value; }
        }

        public IEnumerable<DisplaySize> DisplaySizes2
        {
            get { return _displaySizes2; }
        }
        private static HMIConfigCollection _instance;

        /// <summary>
        /// Reassigned to the strategy's MapFLink on every accepted element, so it ends as that map,
        /// or stays null when no element passes CanPresent.
        /// </summary>
        public Dictionary<int,string> FlinkDictionary { get; set; }

        private static HMIConfigCollection _instance2;

        /// <summary>
        /// Builds the standard collection first even on the Global path, so TorvotoHMIConfigs is
        /// filled before Instance2 is returned. Not thread-safe: two first callers can each build
        /// an instance.
        /// </summary>
        public static HMIConfigCollection Instance
        {
            get
            {
                if (_instance == null)
                {
                    // When the file is missing, _instance stays null, so the next call checks for
                    // the file again.
                    if (!File.Exists(_hmiCfgPath))
                    {
                        throw new IOException(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIWizard.Configurations.CannotFindCFG}"));
                    }
                    _instance = new HMIConfigCollection();
                }
               // This check runs on every call, not only the first, so the returned instance
               // follows the current flag and OEM name.
               if(HMIBrandTypeDAL.isGlobalMatic && ProductInformation.OemName == "306")
                {
                    TorvotoHMIConfigs = _instance;
                    return Instance2;
                }
                return _instance;
            }
        }

        /// <summary>
        /// Built once, through the "Global" constructor; if the cfg file is missing it throws a
        /// localized IOException and leaves _instance2 null, so a later call retries.
        /// </summary>
        public static HMIConfigCollection Instance2
        {
            get
            {
                if (_instance2 == null)
                {
                    if (!File.Exists(_hmiCfgPath))
                    {
                        throw new IOException(
                            ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIWizard.Configurations.CannotFindCFG}"));
                    }
                    _instance2 = new HMIConfigCollection("Global");
                }
                return _instance2;
            }
        }

        /// <summary>
        /// Keeps the list distinct and in ascending order by sorting after each new value; a
        /// duplicate costs only the Contains scan.
        /// </summary>
        private void AddProductSeries(string seriesName)
        {
            if (!_seriesNames.Contains(seriesName))
            {
                _seriesNames.Add(seriesName);
                _seriesNames.Sort();
            }
        }

        /// <summary>
        /// Sort uses DisplaySize's default comparer, so DisplaySize must be comparable for the sort
        /// to succeed.
        /// </summary>
        private void AddDisplaySize(DisplaySize displaySize)
        {
            if (!_displaySizes.Contains(displaySize))
            {
                _displaySizes.Add(displaySize);
                _displaySizes.Sort();
            }
        }

        private void AddLCDSize(double lcdSize)
        {
            if (!_lcdSizes.Contains(lcdSize))
            {
                _lcdSizes.Add(lcdSize);
                _lcdSizes.Sort();
            }
        }



        /// <summary>
        /// Resolved once from the application base directory, so moving the executable changes
        /// which index file is read.
        /// </summary>
        private static string _hmiCfgPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\Device\HMI\HMI_index.cfg");

        /// <summary>
        /// Shared by both constructors; each reloads the file into it right before its own load
        /// pass.
        /// </summary>
        static XElement _hmiCfgRoot = null;
 
        static List<string> _seriesNames = null;

        static List<double> _lcdSizes = null;

        static List<DisplaySize> _displaySizes = null;


        static List<string> _seriesNames2 = null;

        static List<double> _lcdSizes2 = null;

        static List<DisplaySize> _displaySizes2 = null;

        /// <summary>
        /// Resets the three standard static lists before loading, so a newly built standard
        /// instance starts from empty lists.
        /// </summary>
        private HMIConfigCollection()
        {
            _seriesNames = new List<string>();
            _displaySizes = new List<DisplaySize>();
            _lcdSizes = new List<double>();

            _hmiCfgRoot = XElement.Load(_hmiCfgPath);
            LoadHMIConfigs(IoC.Resolve<IHmiConfigStrategy>());
        }
        private HMIConfigCollection(string global)
        {
            _seriesNames2 = new List<string>();
            _displaySizes2 = new List<DisplaySize>();
            _lcdSizes2 = new List<double>();

            _hmiCfgRoot = XElement.Load(_hmiCfgPath);
            LoadHMIConfigs2(IoC.Resolve<IHmiConfigStrategy2>());
        }
        private void LoadHMIConfigs(IHmiConfigStrategy hmiConfigStrategy)
        {
            // This query is deferred: each FirstOrDefault in the whitelist loop enumerates it
            // again from the root.
            IEnumerable<XElement> hmiTypeElements = from x in _hmiCfgRoot.Elements("HMITypes").Elements("HMIType") select x;

            var hmiIds = hmiConfigStrategy.WhiteIds;
            
            var selectedElements = new List<XElement>();
            // In whitelist mode the result follows WhiteIds order, not file order. IDs not found
            // in the file are skipped, and every HMIType needs a numeric ID or Convert throws. For
            // example, WhiteIds {12, 5, 99} with only 5 and 12 in the file yields [12, 5]. With a
            // null WhiteIds no narrowing happens.
            if (hmiConfigStrategy.HmiDeviceFilterStrategy == HmiDeviceFilterStrategy.White && hmiIds != null)
            {
                foreach (var id in hmiIds)
                {
                    XElement hmiTypeElement = hmiTypeElements.FirstOrDefault(x => Convert.ToInt32(x.Attribute("ID").Value) == id);

                    if (hmiTypeElement != null)
                    {
                        selectedElements.Add(hmiTypeElement);
                    }
                }
                hmiTypeElements = selectedElements;
            }

            // 如果不是 OEM，或者名称是中性，或者离线，就过滤 OEMID 不为空的节点
            if (!ProductInformation.IsOem 
                || ProductInformation.OemName.Equals("Neutral", StringComparison.OrdinalIgnoreCase)
                || ProductInformation.OemName.Equals("Offline", StringComparison.OrdinalIgnoreCase)
                || ProductInformation.OemName.Equals("306", StringComparison.OrdinalIgnoreCase)
                || ProductInformation.OemName.Equals("309", StringComparison.OrdinalIgnoreCase))
            {
                // 只加载中性的 HMI,去掉带 OEMID 的 HMI
                hmiTypeElements = from x in hmiTypeElements where (string.IsNullOrEmpty(x.Attribute("OEMID")?.Value)) select x;
            }

            // Elements reach this loop after both filters, where a missing or empty OEMID counts
            // as neutral. CanPresent gives the strategy a final per-ID say before an HMIConfig is
            // built.
            foreach (XElement hmiElement in hmiTypeElements)
            {
                int hmiId = HMIConfig.GetId(hmiElement);

                if (hmiConfigStrategy.CanPresent(hmiId))
                {
                    HMIConfig hmiConfig = HMIConfig.Load(hmiElement, hmiConfigStrategy);
                    base.Add(hmiConfig);

                    AddLCDSize(hmiConfig.LCDSize);
                    AddDisplaySize(hmiConfig.DisplaySize);
                    AddProductSeries(hmiConfig.SeriesName);
                    FlinkDictionary = hmiConfigStrategy.MapFLink;
                }
            }
        }

        /// <summary>
        /// Same steps as LoadHMIConfigs, but uses IHmiConfigStrategy2, HMIConfig.Load2 and the
        /// suffix-2 lists, leaving the standard lists untouched.
        /// </summary>
        private void LoadHMIConfigs2(IHmiConfigStrategy2 hmiConfigStrategy)
        {
            IEnumerable<XElement> hmiTypeElements = from x in _hmiCfgRoot.Elements("HMITypes").Elements("HMIType") select x;

            var hmiIds = hmiConfigStrategy.WhiteIds;

            var selectedElements = new List<XElement>();
            if (hmiConfigStrategy.HmiDeviceFilterStrategy == HmiDeviceFilterStrategy.White && hmiIds != null)
            {
                foreach (var id in hmiIds)
                {
                    XElement hmiTypeElement = hmiTypeElements.FirstOrDefault(x => Convert.ToInt32(x.Attribute("ID").Value) == id);

                    if (hmiTypeElement != null)
                    {
                        selectedElements.Add(hmiTypeElement);
                    }
                }
                hmiTypeElements = selectedElements;
            }

            // 如果不是 OEM，或者名称是中性，或者离线，就过滤 OEMID 不为空的节点
            if (!ProductInformation.IsOem
                || ProductInformation.OemName.Equals("Neutral", StringComparison.OrdinalIgnoreCase)
                || ProductInformation.OemName.Equals("Offline", StringComparison.OrdinalIgnoreCase)
                || ProductInformation.OemName.Equals("306", StringComparison.OrdinalIgnoreCase)
                || ProductInformation.OemName.Equals("309", StringComparison.OrdinalIgnoreCase))
            {
                // 只加载中性的 HMI,去掉带 OEMID 的 HMI
                hmiTypeElements = from x in hmiTypeElements where (string.IsNullOrEmpty(x.Attribute("OEMID")?.Value)) select x;
            }

            foreach (XElement hmiElement in hmiTypeElements)
            {
                int hmiId = HMIConfig.GetId(hmiElement);

                if (hmiConfigStrategy.CanPresent(hmiId))
                {
                    HMIConfig hmiConfig = HMIConfig.Load2(hmiElement, hmiConfigStrategy);
                    base.Add(hmiConfig);

                    AddLCDSize2(hmiConfig.LCDSize);
                    AddDisplaySize2(hmiConfig.DisplaySize);
                    AddProductSeries2(hmiConfig.SeriesName);
                    FlinkDictionary = hmiConfigStrategy.MapFLink;
                }
            }
        }

        private void AddProductSeries2(string seriesName)
        {
            if (!_seriesNames2.Contains(seriesName))
            {
                _seriesNames2.Add(seriesName);
                _seriesNames2.Sort();
            }
        }

        private void AddDisplaySize2(DisplaySize displaySize)
        {
            if (!_displaySizes2.Contains(displaySize))
            {
                _displaySizes2.Add(displaySize);
                _displaySizes2.Sort();
            }
        }

        private void AddLCDSize2(double lcdSize)
        {
            if (!_lcdSizes2.Contains(lcdSize))
            {
                _lcdSizes2.Add(lcdSize);
                _lcdSizes2.Sort();
            }
        }

        /// <summary>
        /// Searches Instance rather than this collection, so on the GlobalMatic "306" path it
        /// searches Instance2. It returns null when no ID matches and the first entry when several
        /// match.
        /// </summary>
        [CanBeNull]
        public HMIConfig GetHmiConfig(int hmiId)
        {
            return Instance.FirstOrDefault(t => t.ID == hmiId);
        }

        [CanBeNull]
        public HMIConfig GetHmiConfig(string hmiName, StringComparison stringComparison = StringComparison.Ordinal)
        {
            // Compares Name with the given comparison, ordinal by default, so case matters unless
            // a case-insensitive option is passed. An entry with a null Name would throw
            // NullReferenceException here.
            return Instance.FirstOrDefault(t => t.Name.Equals(hmiName, stringComparison));
        }
    }
}
