using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using FenviDor.DAL;
using FenviDor.HMIWizard.Configurations.VariableTag;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace FenviDor.HMIWizard.Configurations
{
    /// <summary>
    /// Tags of OPC UA client devices. Imports stage the tag tree in VariableTagManagerV2 as the
    /// other importers do; exports write the device's stored tags. In a sheet each row is one tag,
    /// its Name the dotted path from the top level.
    /// </summary>
    public class OPCUATagManager
    {
        private static readonly string[] ExcelHeader = { "Name", "DataType", "StringLength", "ArrayDims", "Comment", "NodeId" };
        private static OPCUATagManager instance;
        private static readonly object obj = new object();

        public static OPCUATagManager Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (obj)
                    {
                        if (instance == null)
                        {
                            instance = new OPCUATagManager();
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// A PLC id of 0 means the device's own driver is looked up in the open project. An OPC UA
        /// client is an Ethernet PLC driver marked IsOPCUAConfig.
        /// </summary>
        public bool IsOpcUaClientDevice(Guid deviceId, int plcId)
        {
            try
            {
                var config = plcId != 0 ? PLCConfigManager.GetEthernetPLCConfig(plcId) : VariableTagManager.Instance.GetEthernetPLCConfig(deviceId);
                return config != null && config.IsOPCUAConfig;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void ImportOPCUATagDataFromExcel(Guid deviceId, string fileName, bool save = false)
        {
            Stage(deviceId, ReadExcel(fileName), save);
        }

        /// <summary>
        /// The argument is the outside program's command line: a mode, then the quoted path of an
        /// OPC UA node set file.
        /// </summary>
        public void ImportOPCUATagDataFromXML(Guid deviceId, string arguments, bool save = false)
        {
            int start = arguments.IndexOf('"');
            int end = arguments.LastIndexOf('"');
            if (start < 0 || end <= start)
                throw new FormatException(arguments);
            Stage(deviceId, ReadNodeSet(arguments.Substring(start + 1, end - start - 1)), save);
        }

        /// <summary>
        /// Writes the device's stored tags: a sheet for .xls, else the JSON the settings page
        /// imports.
        /// </summary>
        public void ExportOPCUATagData(Guid deviceId, string fileName)
        {
            var data = VariableTagV2DAL.GetVariableTagByDeviceId(deviceId.ToString());
            var tags = string.IsNullOrEmpty(data) ? new List<VariableTagNode>() : JsonConvert.DeserializeObject<List<VariableTagNode>>(data);
            if (!".xls".Equals(Path.GetExtension(fileName), StringComparison.OrdinalIgnoreCase))
            {
                File.WriteAllText(fileName, JsonConvert.SerializeObject(tags), Encoding.UTF8);
                return;
            }
            var workbook = new HSSFWorkbook();
            var sheet = workbook.CreateSheet("OPCUATag");
            WriteRow(sheet.CreateRow(0), ExcelHeader);
            WriteRows(sheet, tags, string.Empty);
            using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(stream);
            }
        }

        /// <summary>
        /// Browses the live server through opcua_client-core beside the library: serverPara is its
        /// command line (option 0, endpoint, full traversal, quoted user and password). It prints the
        /// nodes as a JSON list, each naming its parent in Organizes; the nodes whose parent is not
        /// in the list are the top level. An error is printed as {"Code", "Message"} and thrown.
        /// </summary>
        public List<OpcUaVariableTagInfo> GetVariableTagNodeInfoListByExe2(Guid deviceId, string serverPara)
        {
            var exe = Path.Combine((string)FenviDor.PathManager.BaseDirectory, "opcua_client-core.exe");
            string output;
            using (var process = Process.Start(new ProcessStartInfo(exe, serverPara)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = true,
                StandardOutputEncoding = Encoding.UTF8,
            }))
            {
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
            }
            var result = JToken.Parse(output);
            if (result is JObject error)
                throw new InvalidOperationException((string)error["Code"] + " " + (string)error["Message"]);
            var nodes = result.Select(n => new
            {
                Parent = (string)n["Organizes"],
                Tag = new OpcUaVariableTagInfo
                {
                    Name = (string)n["BrowseName"],
                    DataType = (string)n["DataType"],
                    Id = (string)n["NodeId"],
                    ArrayDims = new List<ArrayDimInfo>(),
                },
            }).ToList();
            var byId = nodes.ToDictionary(n => n.Tag.Id, n => n.Tag);
            var top = new List<OpcUaVariableTagInfo>();
            foreach (var node in nodes)
            {
                if (node.Parent != null && byId.TryGetValue(node.Parent, out var parent))
                    parent.SubVariableTags.Add(node.Tag);
                else
                    top.Add(node.Tag);
            }
            return top;
        }

        private static void Stage(Guid deviceId, List<VariableTagNode> tags, bool save)
        {
            VariableTagManagerV2.Instance.OpcUaTagInit(deviceId, tags);
            if (save)
                VariableTagManagerV2.Instance.SaveVariableChanges();
        }

        private static void WriteRows(ISheet sheet, List<VariableTagNode> tags, string prefix)
        {
            foreach (var tag in tags ?? new List<VariableTagNode>())
            {
                var name = prefix + tag.Name;
                var dims = tag.ArrayDims == null ? string.Empty : string.Join(",", tag.ArrayDims.Select(d => d.ArrStart + ".." + d.ArrEnd));
                WriteRow(sheet.CreateRow(sheet.LastRowNum + 1), new[] { name, tag.DataType, tag.StringLength?.ToString(), dims, tag.Comment, tag.OPCUAId });
                WriteRows(sheet, tag.SubVariableTags, name + ".");
            }
        }

        private static void WriteRow(IRow row, string[] values)
        {
            for (int i = 0; i < values.Length; i++)
                row.CreateCell(i).SetCellValue(values[i] ?? string.Empty);
        }

        /// <summary>
        /// A row whose parent path has no row of its own is refused, as is a length or array
        /// bound that is not a number (FormatException, which the callers report as a bad file).
        /// </summary>
        internal static List<VariableTagNode> ReadExcel(string fileName)
        {
            var tags = new List<VariableTagNode>();
            var byName = new Dictionary<string, VariableTagNode>();
            IWorkbook workbook;
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                workbook = new HSSFWorkbook(stream);
            }
            var sheet = workbook.GetSheetAt(0);
            for (int i = 1; i <= sheet.LastRowNum; i++)
            {
                var row = sheet.GetRow(i);
                string Cell(int c) => row.GetCell(c)?.ToString().Trim() ?? string.Empty;
                var fullName = row == null ? string.Empty : Cell(0);
                if (fullName.Length == 0)
                    continue;
                var length = Cell(2);
                var dims = Cell(3).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(d =>
                {
                    var bounds = d.Split(new[] { ".." }, StringSplitOptions.None);
                    if (bounds.Length != 2)
                        throw new FormatException(d);
                    return new ArrayDimInfo { ArrStart = int.Parse(bounds[0]), ArrEnd = int.Parse(bounds[1]) };
                }).ToList();
                int dot = fullName.LastIndexOf('.');
                var tag = new VariableTagNode(dot < 0 ? fullName : fullName.Substring(dot + 1), NullIfEmpty(Cell(1)),
                    length.Length == 0 ? null : int.Parse(length), dims.Count == 0 ? null : dims, Cell(4))
                {
                    OPCUAId = NullIfEmpty(Cell(5)),
                    IsImport = true,
                };
                if (dot < 0)
                {
                    tags.Add(tag);
                }
                else
                {
                    if (!byName.TryGetValue(fullName.Substring(0, dot), out var parent))
                        throw new FormatException(fullName);
                    (parent.SubVariableTags ?? (parent.SubVariableTags = new List<VariableTagNode>())).Add(tag);
                }
                byName[fullName] = tag;
            }
            return tags;
        }

        /// <summary>
        /// Reads the variables of an OPC UA node set file into a tree by their parent nodes; objects
        /// that hold variables become folder nodes. Data types given as node ids are named through
        /// the file's aliases.
        /// </summary>
        internal static List<VariableTagNode> ReadNodeSet(string fileName)
        {
            var doc = XDocument.Load(fileName);
            var aliases = doc.Descendants().Where(e => e.Name.LocalName == "Alias")
                .GroupBy(e => e.Value.Trim()).ToDictionary(g => g.Key, g => (string)g.First().Attribute("Alias"));
            var nodes = doc.Root.Elements().Where(e => e.Name.LocalName == "UAVariable" || e.Name.LocalName == "UAObject").ToList();
            if (doc.Root.Name.LocalName != "UANodeSet")
                throw new FormatException(fileName);
            var byId = new Dictionary<string, VariableTagNode>();
            var parents = new Dictionary<string, string>();
            foreach (var node in nodes)
            {
                var id = (string)node.Attribute("NodeId");
                var browseName = (string)node.Attribute("BrowseName") ?? id;
                var name = browseName.Contains(':') ? browseName.Substring(browseName.IndexOf(':') + 1) : browseName;
                var comment = node.Elements().FirstOrDefault(e => e.Name.LocalName == "Description")?.Value;
                VariableTagNode tag;
                if (node.Name.LocalName == "UAVariable")
                {
                    var dataType = (string)node.Attribute("DataType") ?? "BaseDataType";
                    tag = new VariableTagNode(name, aliases.TryGetValue(dataType, out var alias) ? alias : dataType, null, comment);
                    var dims = ((string)node.Attribute("ArrayDimensions") ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    if (dims.Length > 0)
                        tag.ArrayDims = dims.Select(d => new ArrayDimInfo { ArrStart = 0, ArrEnd = int.Parse(d) - 1 }).ToList();
                }
                else
                {
                    tag = new VariableTagNode(name, comment);
                }
                tag.OPCUAId = id;
                tag.IsImport = true;
                byId[id] = tag;
                var parentId = (string)node.Attribute("ParentNodeId") ?? node.Descendants().Where(e => e.Name.LocalName == "Reference"
                    && (string)e.Attribute("IsForward") == "false").Select(e => e.Value.Trim()).FirstOrDefault();
                if (parentId != null)
                    parents[id] = parentId;
            }
            var tags = new List<VariableTagNode>();
            foreach (var pair in byId)
            {
                if (parents.TryGetValue(pair.Key, out var parentId) && byId.TryGetValue(parentId, out var parent))
                    (parent.SubVariableTags ?? (parent.SubVariableTags = new List<VariableTagNode>())).Add(pair.Value);
                else
                    tags.Add(pair.Value);
            }
            // Objects that hold no variables are only the server's structure.
            return tags.Where(HasVariable).ToList();
        }

        private static bool HasVariable(VariableTagNode tag)
        {
            if (tag.DataType != null)
                return true;
            tag.SubVariableTags = tag.SubVariableTags?.Where(HasVariable).ToList();
            return tag.SubVariableTags?.Count > 0;
        }

        private static string NullIfEmpty(string value)
        {
            return value.Length == 0 ? null : value;
        }
    }
}
