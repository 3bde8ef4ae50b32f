/*
 * Serves lists of OPC UA standard nodes read from CSV files in a data folder beside the
 * application, keeping each loaded list in a static cache keyed by file name. LoadCSVFileName
 * offers the names a caller can pick, with "None" first. LoadNodes turns a name into its Variable
 * nodes, and GetNodes filters those by a keyword. The two DTO classes at the end describe PLC type
 * entries for data-contract serialization.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using CsvHelper;
using FenviDor.Models.HMI;
using System.Xml.Serialization;
using XmlSerialization = System.Xml.Serialization;
using DataContract = System.Runtime.Serialization;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Dynamic;
using System.Collections.ObjectModel;
using FenviDor.Hmi.Device;
using FenviDor.HMIWizard.Configurations;

namespace FenviDor.HMIWizard.Configurations
{
    public class OPCUAStandardNodeCollection : Dictionary<string, ICollection<OPCUAStandardNode>>
    {
        private static string _standardOPCUACsvPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\data\opcua");
        /// <summary>
        /// Shared by all callers for the life of the process; nothing here removes an entry, so an
        /// edited CSV is only reread after a restart.
        /// </summary>
        static Dictionary<string, ICollection<OPCUAStandardNode>> _allNodes = new Dictionary<string, ICollection<OPCUAStandardNode>>();

        public static ICollection<OPCUAStandardNode> LoadNodes(string name)
        {
            ICollection<OPCUAStandardNode> nodes = new Collection<OPCUAStandardNode>();
            try
            {
                // Empty names and "None", the entry that LoadCSVFileName lists first, return an
                // empty collection without touching the disk.
                if (Torvoto.StringExtensions.IsNullOrEmpty(name) || name == "None")
                    return nodes;
                if (_allNodes.ContainsKey(name))
                {
                    nodes = _allNodes[name];
                }
                else
                {
                    var path = Path.Combine(_standardOPCUACsvPath, $"{name}.csv");
                    // A missing file returns an empty collection and is not cached, so later calls
                    // check the disk again.
                    if (File.Exists(path))
                    {
                        nodes = ReadCsvFileRows<OPCUAStandardNode>(path);
                        // Only rows whose NodeType is exactly "Variable" are kept. The cached
                        // array is fixed-size, so callers that Add to the returned collection get
                        // NotSupportedException.
                        nodes = nodes.Where(x => x.NodeType == "Variable").ToArray();
                        _allNodes[name] = nodes;
                    }
                }
            }
            catch (Exception exc)
            {
                // Any failure, including a CSV row that cannot be mapped, reaches the caller as
                // ApplicationException carrying only the message text.
                throw new ApplicationException(exc.Message);
            }
            return nodes;
        }

        public static ICollection<OPCUAStandardNode> GetNodes(string name, string keyWord)
        {
            ICollection<OPCUAStandardNode> resultOPCUANode = new Collection<OPCUAStandardNode>();
            ICollection<OPCUAStandardNode> opcuaNodes = LoadNodes(name);
            // Matching is a case-insensitive substring test: keyword "temp" matches "Temperature",
            // and an empty keyword matches every node. A null keyword or node name throws
            // NullReferenceException.
            if (opcuaNodes != null)
                resultOPCUANode = opcuaNodes.Where(x => x.Name.ToLower().Contains(keyWord.ToLower())).ToArray();
            return resultOPCUANode;
        }

        private static ICollection<T> ReadCsvFileRows<T>(string file) where T : class
        {
            Collection<T> nodes = new Collection<T>();
            //FileName为csv文件路径
            using (StreamReader sr = new StreamReader(file))
            {
                CsvReader csvReader = new CsvReader(sr);
                // The file has no header line, so its first line is read as a node like every
                // other line.
                csvReader.Configuration.HasHeaderRecord = false;
                while (csvReader.Read())
                {
                    var node = csvReader.GetRecord<T>();
                    if (node == null) break;
                    nodes.Add(node);

                }
                return nodes;
            }
        }

        public static List<string> LoadCSVFileName()
        {
            List<string> models = new List<string>();
            models.Add("None");
            if (!Directory.Exists(_standardOPCUACsvPath))
                return models;
            foreach (var file in Directory.GetFiles(_standardOPCUACsvPath, "*.csv", SearchOption.TopDirectoryOnly))
            {
                string _extension = file.Substring(file.LastIndexOf("."));
                // The search pattern alone can also match longer extensions such as .csv2 on some
                // systems, so this exact check keeps only .csv files. Replace strips every ".csv",
                // so a file named x.csv.csv is listed as x.
                if (_extension == ".csv")
                    models.Add(Path.GetFileName(file).Replace(".csv", ""));
            }
            return models;
        }

    }

    /// <summary>
    /// EmitDefaultValue=false leaves null members out of the serialized output, so an item with no
    /// PlcTypeItems writes no element for them.
    /// </summary>
    [DataContract.DataContract(Name = "OemPlcTypeItem", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class OemPlcTypeItemDto
    {
        [DataContract.DataMember(Name = "Category", EmitDefaultValue = false)]
        public string Category { get; set; }
        [DataContract.DataMember(Name = "PlcName", EmitDefaultValue = false)]
        public string PlcName { get; set; }
        [DataContract.DataMember(Name = "PlcTypeItems", EmitDefaultValue = false)]
        public List<PlcTypeItemDto> PlcTypeItems { get; set; }
    }

    [DataContract.DataContract(Name = "PlcTypeItem", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class PlcTypeItemDto
    {
        [DataContract.DataMember(Name = "PlcTypeTag", EmitDefaultValue = false)]
        public string PlcTypeTag { get; set; }
    }
}
