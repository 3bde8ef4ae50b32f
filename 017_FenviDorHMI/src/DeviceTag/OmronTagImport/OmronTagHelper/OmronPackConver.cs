/*
 * Turns the rows of an Omron tag text export into OmronTagInfo objects, each with nested
 * VariableTagNode children, array dimensions and a string length. TxtConvertVariables walks the
 * rows in order. Names without a dot go to GetOmronTagInfo. Dotted names are fed segment by
 * segment through GetVariableTagNode, which finds or adds a node and returns that node's child
 * list, so the next segment nests below it. Data type text is parsed with similar regular
 * expressions in all three parsers: Type[a..b], lists of ranges, Type[n] and Type(n). A data type
 * equal to another row's Name is treated as a structure, whose members ProcessData builds
 * recursively; GetOmronTagInfo caches those member lists in CacheVatTagNode, which
 * TxtConvertVariables empties at the start of each call.
 */
using FenviDor.HMIWizard;
using Foundation.Service.Solution.Utilities.StructVariableTag;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using FenviDor.HMIWizard.Configurations.VariableTag;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Services.Fs;
using System.Linq;

namespace FenviDor.Hmi.DeviceTag.OmronTagImport.OmronTagHelper
{
    /// <summary>
    /// 将oc的txt转成可用对象
    /// </summary>
    public class OmronPackConver
    {
        /// <summary>
        /// Structure member lists, keyed by the Name of the row that defines the structure type.
        /// GetOmronTagInfo fills it, and TxtConvertVariables replaces it with an empty dictionary
        /// before each parse. Every variable of the same structure type receives the same list
        /// instance from here, so nodes appended to one variable's SubVariableTags appear under all
        /// of them.
        /// </summary>
        private Dictionary<string, List<VariableTagNode>> CacheVatTagNode = new Dictionary<string, List<VariableTagNode>>();
        /// <summary>
        /// Converts the rows into top-level entries in row order and never converts the row at
        /// index 0. The device's Ethernet PLC registers supply the known type names used by
        /// GetOmronTagInfo. If the device is not found, or its configuration is of another type,
        /// that dictionary stays empty and only pattern and structure parsing apply. Rows whose
        /// first name segment is the same merge into one top-level entry.
        /// </summary>
        public List<OmronTagInfo> TxtConvertVariables(List<OmronTagModel> txtData, Guid deviceId)
        {
            //文本中结构体数组等匹配
            string regStrLengthHasByte = @"\[(\d+)\]";
            // The character between the two numbers can be any single character, so Arr[3,4]
            // matches with num1 3 and num2 4. A single index such as Arr[12] never reaches this
            // pattern, because regStrLengthHasByte is tested first.
            string patternArrDimSecond = @"^(?<char>\w+)\[(?<num1>\d+).(?<num2>\d+)\]$";
            //变量设置中已添加的结构体类型
            Dictionary<string, string> defaultDataType = new Dictionary<string, string>();
            IDevice device = Services.HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetDeviceByDeviceId(deviceId);
            if (device != null)
            {
                IDeviceConfiguration deviceConfiguration = device.GetConfiguration();
                var plcConfig = (deviceConfiguration as EthernetPLCConfig);
                if (plcConfig != null)
                {
                    // Keys are the distinct register names in upper case; GetOmronTagInfo looks
                    // them up with an upper-cased data type. Every value is the first register's
                    // name, and this file only ever reads the keys.
                    defaultDataType = plcConfig
                        .Registers
                        .Select(x => x.Name.ToString())
                        .Distinct()
                        .ToDictionary(
                            key => key.ToUpper(),
                            Value => plcConfig
                        .Registers
                        .FirstOrDefault().Name
                        );
                }
            }
            //每次解析变量前，初始化结构体解析结果缓存
            CacheVatTagNode = new Dictionary<string, List<VariableTagNode>>();
            List<OmronTagInfo> omronTagInfolist = new List<OmronTagInfo>();
            string title = StringParser.Parse("${res:VariableTagImport_Importing}");
            using (var m = AsynchronousWaitDialog.ShowWaitDialog(title, false, false))
            {
                m.Progress = 0;
                for (int i = 0; i < txtData.Count; i++)
                {
                    // Reports the fraction of rows handled so far, e.g. i = 25 of 50 rows gives
                    // 0.5. The using block disposes the dialog after the last row.
                    m.Progress = (double)i / (double)txtData.Count;
                    try
                    {
                        bool hasArrDims = false;
                        List<ArrayDimInfo> arrayDims = new List<ArrayDimInfo>();
                        //字符串长度
                        int stringLength = 0;
                        // Row 0 still counts toward the progress fraction but never produces an
                        // entry.
                        if (i == 0)
                        {
                            continue;
                        }
                        // The entry starts with the full row name. For dotted names the first
                        // segment replaces it below, and neither Comment nor DataType is set on
                        // that path.
                        OmronTagInfo omronTagInfo = new OmronTagInfo();
                        omronTagInfo.SubVariableTags = new List<VariableTagNode>();
                        omronTagInfo.Name = txtData[i].Name;
                        string varName = txtData[i].Name;
                        if (varName.Contains("."))
                        {
                            // Each segment becomes one level. Segment 0 is the top-level
                            // OmronTagInfo, and later segments are nested VariableTagNode objects.
                            // variableTagNodes holds the child list that the next segment is added
                            // to.
                            string[] splitVariable = varName.Split('.');
                            List<VariableTagNode> variableTagNodes = new List<VariableTagNode>();
                            //parent node
                            for (int j = 0; j < splitVariable.Length; j++)
                            {
                                //removeStrLength
                                string newVarName = "";

                                if (j == 0)
                                {
                                    //父结点及以下的变量，判断是否是最后一层级
                                    //变量数组，设置父节点的数组元素,变量数组/最后一层级的变量都在这个循环里，前两层都是不存在变量数组的
                                    if (Regex.IsMatch(splitVariable[j], regStrLengthHasByte))
                                    {
                                        // Strips every [n] from the segment and keeps the number
                                        // of the last match, so Arr[5] gives the name Arr,
                                        // StringLength 5 and one dimension 0..5, and A[2][3] gives
                                        // A with 3.
                                        newVarName = Regex.Replace(splitVariable[j], regStrLengthHasByte, "");
                                        Regex regexHasByte = new Regex(regStrLengthHasByte);
                                        foreach (var item in regexHasByte.Matches(splitVariable[j]))
                                        {
                                            stringLength = Convert.ToInt32(((Match)item).Groups[1].Value);
                                        }
                                        omronTagInfo.StringLength = stringLength;
                                        ArrayDimInfo arrayDim = new ArrayDimInfo
                                        {
                                            ArrStart = 0,
                                            ArrEnd = stringLength,
                                        };
                                        omronTagInfo.ArrayDims = new List<ArrayDimInfo>();
                                        omronTagInfo.ArrayDims.Add(arrayDim);
                                    }
                                    else if (Regex.IsMatch(splitVariable[j], patternArrDimSecond))
                                    {
                                        // Two-number segment: Arr[3,4] gives the name Arr,
                                        // dimensions 0..3 and 0..4, and StringLength -1.
                                        arrayDims = new List<ArrayDimInfo>();
                                        MatchCollection mcs = Regex.Matches(splitVariable[j], patternArrDimSecond);
                                        if (mcs.Count > 0)
                                        {
                                            foreach (Match rangeMatch in mcs)
                                            {
                                                newVarName = rangeMatch.Groups["char"].Value;
                                                ArrayDimInfo arrayDim = new ArrayDimInfo
                                                {
                                                    ArrStart = 0,
                                                    ArrEnd = int.Parse(rangeMatch.Groups["num1"].Value)
                                                };
                                                arrayDims.Add(arrayDim);
                                                arrayDim = new ArrayDimInfo
                                                {
                                                    ArrStart = 0,
                                                    ArrEnd = int.Parse(rangeMatch.Groups["num2"].Value)
                                                };
                                                arrayDims.Add(arrayDim);
                                                hasArrDims = true;
                                            }
                                            omronTagInfo.StringLength = -1;
                                        }
                                    }
                                    else
                                    {
                                        newVarName = splitVariable[j];
                                    }
                                    // The name stays the full dotted text only when the first
                                    // segment is empty, as with a name that starts with a dot.
                                    if (!string.IsNullOrEmpty(newVarName))
                                    {
                                        omronTagInfo.Name = newVarName;
                                    }
                                    // Compared by exact name, so Arr[0].X and Arr[1].Y both land
                                    // under a single Arr entry.
                                    var parentIndex = omronTagInfolist.FindIndex(x => x.Name == omronTagInfo.Name);
                                    if (parentIndex != -1)
                                    {
                                        if (!hasArrDims)
                                        {
                                            // For single-index or plain segments, the length from
                                            // the row processed last overwrites the stored one,
                                            // together with the end of the first dimension. Rows
                                            // Arr[0].X, Arr[1].X and Arr[2].X leave StringLength 2
                                            // and dimension 0..2. A later plain first segment sets
                                            // the length back to 0.
                                            if (omronTagInfolist[parentIndex].StringLength != stringLength)
                                            {
                                                omronTagInfolist[parentIndex].StringLength = stringLength;
                                                var firstDim = omronTagInfolist[parentIndex].ArrayDims?.FirstOrDefault();
                                                if (firstDim != null)
                                                {
                                                    firstDim.ArrEnd = stringLength;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // A two-number segment replaces the stored dimensions
                                            // outright and leaves the entry's StringLength as it
                                            // was.
                                            omronTagInfolist[parentIndex].ArrayDims = arrayDims;
                                        }
                                        if (omronTagInfolist[parentIndex].SubVariableTags == null)
                                        {
                                            omronTagInfolist[parentIndex].SubVariableTags = new List<VariableTagNode>();
                                        }
                                        // Later segments of this row go under the existing entry's
                                        // children. If GetOmronTagInfo created the entry, that
                                        // list may be a structure list shared through
                                        // CacheVatTagNode.
                                        variableTagNodes = omronTagInfolist[parentIndex].SubVariableTags;
                                    }
                                    else
                                    {
                                        // A new first segment adds the entry built for this row,
                                        // keeping the length and dimensions set above.
                                        omronTagInfolist.Add(omronTagInfo);
                                        if (omronTagInfo.SubVariableTags == null)
                                        {
                                            omronTagInfo.SubVariableTags = new List<VariableTagNode>();
                                        }
                                        variableTagNodes = omronTagInfo.SubVariableTags;
                                    }
                                }
                                else
                                {
                                    // Only the final segment's data type is parsed for lengths and
                                    // dimensions.
                                    bool isLastLevel = false;
                                    if (j == splitVariable.Length - 1)
                                    {
                                        isLastLevel = true;
                                    }
                                    // Returns the child list of the node found or added for this
                                    // segment, so the next iteration nests one level deeper:
                                    // Motor.Axis.Speed puts Speed under Axis, under the top-level
                                    // Motor.
                                    variableTagNodes = GetVariableTagNode(splitVariable[j], txtData[i].DataType.ToUpper(), txtData[i].Description, variableTagNodes, isLastLevel);
                                }
                            }
                        }
                        else
                        {
                            // A name without a dot becomes one top-level entry, and its data type
                            // is upper-cased first. The entry is added without checking the list,
                            // so a repeated plain name appears twice.
                            OmronTagInfo omronTagInfonew = GetOmronTagInfo(txtData[i].Name, txtData[i].Description, txtData[i].DataType.ToUpper(), defaultDataType, txtData);

                            omronTagInfolist.Add(omronTagInfonew);
                        }
                    }
                    catch (Exception e)
                    {
                        // A row that throws is dropped and the loop continues; this covers a null
                        // DataType or numbers that fail to parse. Anything the row already added
                        // to the list remains.
                        string str = txtData[i].Name;
                    }
                }
            }

            // Entries keep the order in which their first row was met.
            return omronTagInfolist;
        }
        /// <summary>
        /// Builds one top-level entry from its data type string. A known register type is kept as
        /// is. Type[a..b] gives one dimension 0..b. Any other text containing .. is split into
        /// words and numbers: the first word becomes the type and the numbers pair into start..end
        /// dimensions. Type[n] and Type(n) give length n, stored as an array 0..n unless the type
        /// is STRING. A type equal to another row's Name becomes a structure whose members come
        /// from ProcessData.
        /// </summary>
        public OmronTagInfo GetOmronTagInfo(string name, string comment, string dataTypes, Dictionary<string, string> defaultDataType, List<OmronTagModel> txtData)
        {
            //stringlength 处理后
            bool strHasStrLength = false;
            bool hasArrDims = false;
            List<ArrayDimInfo> arrayDims = new List<ArrayDimInfo>();
            int stringLength = 0;
            // The two middle characters match any character, not only dots. INT[0..9] gives INT, 0
            // and 9.
            string patternArrDimFirst = @"^(?<char>\w+)\[(?<num1>\d+)..(?<num2>\d+)\]$";
            string patternArrDimSecond = @"^(?<char>\w+)\[(?<num>\d+)\]$";
            string patternArrByte = @"^(?<char>\w+)\((\d+)\)$";

            OmronTagInfo omronTagInfo = new OmronTagInfo();
            omronTagInfo.Name = name;
            omronTagInfo.Comment = comment;
            var dataType = dataTypes;
            //字符串后的(),[].strlength
            //用户自定义结构体变量的数据类型
            if (defaultDataType.ContainsKey(dataType.ToUpper()))
            {
                // Register type names are stored without parsing, so their ArrayDims stays empty
                // and a length of 0 becomes -1 below.
                omronTagInfo.DataType = dataType;
            }
            else
            {
                // Returns before ArrayDims and StringLength are assigned, leaving them at the
                // OmronTagInfo defaults.
                if (string.IsNullOrEmpty(dataType))
                {
                    return omronTagInfo;
                }
                if (dataType.Contains(".."))
                {
                    // Only the upper bound is used, because the dimension built below always
                    // starts at 0. INT[1..10] gives dimension 0..10 and StringLength 10.
                    MatchCollection mcs = Regex.Matches(dataType, patternArrDimFirst);
                    if (mcs.Count > 0)
                    {
                        foreach (Match m in mcs)
                        {
                            string newDataType = m.Groups["char"].Value;
                            int a = int.Parse(m.Groups["num1"].Value);
                            stringLength = int.Parse(m.Groups["num2"].Value);
                            omronTagInfo.DataType = newDataType;
                            strHasStrLength = true;
                        }
                    }
                    else if (Regex.IsMatch(dataType, @"\.{2}") && Regex.IsMatch(dataType, @"\.{2}"))
                    {
                        // Pulls out runs of letters and runs of digits in order. INT[0..3,1..5]
                        // yields INT, 0, 3, 1 and 5: INT becomes the type, and the numbers pair
                        // into dimensions 0..3 and 1..5.
                        MatchCollection mcsd = Regex.Matches(dataType, @"([a-zA-Z]+)|(\d+)");
                        string varNames = "";
                        for (int j = 0; j < mcsd.Count; j++)
                        {
                            if (j == 0)
                            {
                                omronTagInfo.DataType = mcsd[j].Value;
                            }
                            else
                            {
                                varNames += $"{mcsd[j]},";
                            }

                        }
                        varNames = varNames.TrimEnd(',');
                        var splitVarName = varNames.Split(',');


                        // Numbers are taken two at a time. An odd count indexes past the array end
                        // and throws, and TxtConvertVariables then treats the row as failed.
                        for (int j = 0; j < splitVarName.Length; j += 2)
                        {

                            ArrayDimInfo arrayDim = new ArrayDimInfo
                            {
                                ArrStart = int.Parse(splitVarName[j]),
                                ArrEnd = int.Parse(splitVarName[j + 1])
                            };
                            arrayDims.Add(arrayDim);
                        }
                        hasArrDims = true;

                    }

                }
                else if (dataType.Contains("["))
                {
                    // Type[n]: a non-STRING type becomes an array 0..n. STRING gets no dimension,
                    // and its length is reduced by one here and again below, so STRING[21] ends
                    // with StringLength 19.
                    if (Regex.IsMatch(dataType, patternArrDimSecond))
                    {
                        MatchCollection mcs = Regex.Matches(dataType, patternArrDimSecond);
                        foreach (Match m in mcs)
                        {
                            string newDataType = m.Groups["char"].Value;
                            stringLength = int.Parse(m.Groups["num"].Value);
                            omronTagInfo.DataType = newDataType;
                            if (omronTagInfo.DataType != "STRING")
                            {
                                strHasStrLength = true;
                            }
                            else
                            {
                                stringLength--;
                            }
                        }
                    }
                }
                else if (dataType.Contains("("))
                {
                    // Type(n) follows the same rules as Type[n]. The count is read through group 1
                    // because .NET numbers unnamed groups before named ones.
                    if (Regex.IsMatch(dataType, patternArrByte))
                    {
                        MatchCollection mcs = Regex.Matches(dataType, patternArrByte);
                        foreach (Match m in mcs)
                        {
                            string newDataType = m.Groups["char"].Value;
                            stringLength = Convert.ToInt32(m.Groups[1].Value);
                            omronTagInfo.DataType = newDataType;
                            if (omronTagInfo.DataType != "STRING")
                            {
                                strHasStrLength = true;
                            }
                            else
                            {
                                stringLength--;
                            }
                        }
                    }
                }
                else if (txtData.FirstOrDefault(x => string.Equals(x.Name, dataType, StringComparison.OrdinalIgnoreCase)) is OmronTagModel structRow)
                {
                    //非数组类型结构体
                    dataType = structRow.Name;
                    // The row lookup ignores case, but the cache key and ProcessData use the
                    // matching row's own Name, and ProcessData compares names with case. DataType
                    // is not assigned on this path.
                    List<VariableTagNode> variableTagsubs = new List<VariableTagNode>();

                    // Each structure type is expanded once per TxtConvertVariables call, and later
                    // variables of that type reuse the same list object.
                    if (CacheVatTagNode.ContainsKey(dataType))
                    {
                        variableTagsubs = CacheVatTagNode[dataType];
                    }
                    else
                    {
                        variableTagsubs = ProcessData(txtData, defaultDataType, dataType);
                        CacheVatTagNode.Add(dataType, variableTagsubs);
                    }
                    omronTagInfo.SubVariableTags = variableTagsubs;
                }
            }
            // Shared final step: a STRING type loses one more from its length, and a length of
            // exactly 0 then becomes -1.
            omronTagInfo.ArrayDims = new List<ArrayDimInfo>();
            omronTagInfo.StringLength = stringLength;
            if (omronTagInfo.DataType == "STRING")
            {
                omronTagInfo.StringLength--;
                stringLength--;
            }
            // Runs after the STRING step. STRING(2) goes from 2 to 1 in the parse, to 0 in the
            // STRING step, then to -1 here. GetVariableTagNode runs these two steps in the
            // opposite order.
            if (omronTagInfo.StringLength == 0)
            {
                omronTagInfo.StringLength--;
            }

            // Explicit dimension pairs take precedence over the single 0..n dimension. With
            // neither, ArrayDims stays the empty list set above.
            if (hasArrDims)
            {
                omronTagInfo.ArrayDims = new List<ArrayDimInfo>();
                omronTagInfo.ArrayDims = arrayDims;
            }
            else if (strHasStrLength)
            {
                //一维数组
                ArrayDimInfo arrayDim = new ArrayDimInfo
                {
                    ArrStart = 0,
                    ArrEnd = stringLength,
                };
                omronTagInfo.ArrayDims = new List<ArrayDimInfo>();
                omronTagInfo.ArrayDims.Add(arrayDim);
            }

            return omronTagInfo;
        }
        /// <summary>
        /// 字符类型变量后添加括号d，一维数组，[87],未添加数组类型结构体可以解析
        /// xxx."VT_UL..VT_UL[1..2]
        /// </summary>
        /// <param name="txtData"></param>
        /// <param name="defaultDataType"></param>
        /// <param name="dataType"></param>
        /// <returns></returns>

        private static List<VariableTagNode> ProcessData(List<OmronTagModel> txtData, Dictionary<string, string> defaultDataType, string dataType)
        {
            // Builds the member nodes of a structure type. Every row whose Name equals dataType
            // exactly becomes one node, carrying that row's Name, Description and parsed DataType;
            // with no such row the list comes back empty. Parsing mirrors GetOmronTagInfo, but the
            // type string is not upper-cased, so the register lookup and the STRING checks depend
            // on the casing in the file. Because the method is static, it never reads
            // CacheVatTagNode, and a nested structure is rebuilt each time it appears.
            string patternArrDimFirst = @"^(?<char>\w+)\[(?<num1>\d+)..(?<num2>\d+)\]$";
            string patternArrDimSecond = @"^(?<char>\w+)\[(?<num>\d+)\]$";
            string patternArrByte = @"^(?<char>\w+)\((\d+)\)$";
            var txtDataCurNode = txtData.Where(x => x.Name == dataType).ToList();
            List<VariableTagNode> variableTags = new List<VariableTagNode>();
            if (txtDataCurNode.Count > 0)
            {
                foreach (var item in txtDataCurNode)
                {
                    bool strHasStrLengthSubNode = false;
                    //字符串长度
                    int stringLengthSubNode = 0;
                    bool hasArrDimsSubNode = false;
                    List<ArrayDimInfo> arrayDimsSubNode = new List<ArrayDimInfo>();
                    VariableTagNode variableTag = new VariableTagNode();
                    variableTag.SubVariableTags = new List<VariableTagNode>();
                    variableTag.Name = item.Name;

                    variableTag.Comment = item.Description;
                    var dataTypes = item.DataType;

                    if (defaultDataType.ContainsKey(dataTypes))
                    {
                        variableTag.DataType = dataTypes;
                    }
                    else
                    {
                        // A row with an empty type adds no node at all, whereas GetOmronTagInfo
                        // still returns an entry in that case.
                        if (string.IsNullOrEmpty(dataTypes))
                        {
                            continue;
                        }
                        if (dataTypes.Contains(".."))
                        {
                            MatchCollection mcs = Regex.Matches(dataTypes, patternArrDimFirst);
                            if (mcs.Count > 0)
                            {
                                foreach (Match m in mcs)
                                {
                                    string newDataType = m.Groups["char"].Value;
                                    int a = int.Parse(m.Groups["num1"].Value);
                                    stringLengthSubNode = int.Parse(m.Groups["num2"].Value);
                                    variableTag.DataType = newDataType;
                                    strHasStrLengthSubNode = true;
                                }

                            }
                            else if (Regex.IsMatch(dataTypes, @"\.{2}") && Regex.IsMatch(dataTypes, @"\.{2}"))
                            {
                                // Uses the same word and number pairing as GetOmronTagInfo:
                                // DINT[0..1,0..3] gives dimensions 0..1 and 0..3.
                                MatchCollection mcsd = Regex.Matches(dataTypes, @"([a-zA-Z]+)|(\d+)");
                                string varNames = "";
                                for (int j = 0; j < mcsd.Count; j++)
                                {
                                    if (j == 0)
                                    {
                                        variableTag.DataType = mcsd[j].Value;
                                    }
                                    else
                                    {
                                        varNames += $"{mcsd[j]},";
                                    }

                                }
                                varNames = varNames.TrimEnd(',');
                                var splitVarName = varNames.Split(',');


                                for (int j = 0; j < splitVarName.Length; j += 2)
                                {

                                    ArrayDimInfo arrayDim = new ArrayDimInfo
                                    {
                                        ArrStart = int.Parse(splitVarName[j]),
                                        ArrEnd = int.Parse(splitVarName[j + 1])
                                    };
                                    arrayDimsSubNode.Add(arrayDim);
                                }
                                hasArrDimsSubNode = true;

                            }
                        }
                        else if (dataTypes.Contains("["))
                        {
                            // STRING[n] keeps n-1 here and n-2 after the shared step below. Other
                            // types become an array 0..n.
                            if (Regex.IsMatch(dataTypes, patternArrDimSecond))
                            {
                                MatchCollection mcs = Regex.Matches(dataTypes, patternArrDimSecond);
                                foreach (Match m in mcs)
                                {
                                    string newDataType = m.Groups["char"].Value;
                                    stringLengthSubNode = int.Parse(m.Groups["num"].Value);
                                    variableTag.DataType = newDataType;
                                    if (variableTag.DataType != "STRING")
                                    {
                                        strHasStrLengthSubNode = true;
                                    }
                                    else
                                    {
                                        stringLengthSubNode--;
                                    }
                                }
                            }
                        }
                        else if (dataTypes.Contains("("))
                        {
                            if (Regex.IsMatch(dataTypes, patternArrByte))
                            {
                                MatchCollection mcs = Regex.Matches(dataTypes, patternArrByte);
                                foreach (Match m in mcs)
                                {
                                    string newDataType = m.Groups["char"].Value;
                                    stringLengthSubNode = Convert.ToInt32(m.Groups[1].Value);
                                    variableTag.DataType = newDataType;
                                    if (variableTag.DataType != "STRING")
                                    {
                                        strHasStrLengthSubNode = true;
                                    }
                                    else
                                    {
                                        stringLengthSubNode--;
                                    }
                                }
                            }
                        }
                        else if (txtData.Where(x => x.Name == dataTypes).ToList().Count > 0)
                        {
                            // The member's own members come from a recursive call on its type
                            // name, and this node's DataType is left unset.
                            var varNodes = ProcessData(txtData, defaultDataType, dataTypes);
                            variableTag.SubVariableTags = varNodes;
                        }
                    }
                    // Same STRING-then-zero step as GetOmronTagInfo, so a member with no length
                    // ends with StringLength -1.
                    variableTag.StringLength = stringLengthSubNode;
                    if (variableTag.DataType == "STRING")
                    {
                        variableTag.StringLength--;
                        stringLengthSubNode--;
                    }
                    if (variableTag.StringLength == 0)
                    {
                        variableTag.StringLength--;
                    }

                    if (hasArrDimsSubNode)
                    {
                        variableTag.ArrayDims = new List<ArrayDimInfo>();
                        variableTag.ArrayDims = arrayDimsSubNode;
                    }
                    else if (strHasStrLengthSubNode)
                    {
                        //一维数组
                        ArrayDimInfo arrayDim = new ArrayDimInfo
                        {
                            ArrStart = 0,
                            ArrEnd = stringLengthSubNode,
                        };
                        variableTag.ArrayDims = new List<ArrayDimInfo>();
                        variableTag.ArrayDims.Add(arrayDim);
                    }
                    variableTags.Add(variableTag);
                }
            }
            return variableTags;
        }
        /// <summary>
        /// 处理结构体/xx.xx,生成结构体层级对象
        /// </summary>
        /// <param name="name"></param>
        /// <param name="dataType"></param>
        /// <param name="comment"></param>
        /// <param name="variableTagNodes"></param>
        /// <param name="lastLevel"></param>
        /// <returns></returns>
        public List<VariableTagNode> GetVariableTagNode(string name, string dataType, string comment, List<VariableTagNode> variableTagNodes, bool lastLevel)
        {
            //定义
            //stringlength 处理后
            bool strHasStrLength = false;
            // Handles one segment below the top level. It builds a node, reads an index from the
            // segment name, and parses the data type only when lastLevel is set. It then merges
            // the node with a same-named node in variableTagNodes, or appends it. The child list
            // of the node that is kept is returned so the caller can place the next segment under
            // it.
            int stringLength = 0;
            bool hasArrDims = false;
            List<ArrayDimInfo> arrayDims = new List<ArrayDimInfo>();
            string patternArrDimFirst = @"^(?<char>\w+)\[(?<num1>\d+)..(?<num2>\d+)\]$";
            string patternArrDimSecond = @"^(?<char>\w+)\[(?<num>\d+)\]$";
            string patternArrByte = @"^(?<char>\w+)\((\d+)\)$";
            // Two ranges in one bracket, e.g. INT[0..3,1..5], gives dimensions 0..3 and 1..5. Both
            // start values are kept, whereas the single-range pattern always starts at 0.
            string mutillimitautiArrDim = @"^(?<char>\w+)\[(?<num1>\d+)\.\.(?<num2>\d+),(?<num3>\d+)\.\.(?<num4>\d+)\]$";
            string regStrLength = @"\[(\d+)\]";
            VariableTagNode variableTag = new VariableTagNode();
            variableTag.Name = name;
            variableTag.DataType = dataType;
            variableTag.Comment = comment;
            //单个数组变量，先移除变量名中的索引
            if (Regex.IsMatch(name, regStrLength))
            {
                // An index in the segment name, e.g. Axis[3], is removed from the node name and
                // read as a length of 3. For non-STRING types this makes an array 0..3. It applies
                // at every level, not only the last.
                variableTag.Name = Regex.Replace(name, regStrLength, "");
                Regex regex = new Regex(regStrLength);
                foreach (var item in regex.Matches(name))
                {
                    stringLength = Convert.ToInt32(((Match)item).Groups[1].Value);
                }
                if (variableTag.DataType != "STRING")
                {
                    strHasStrLength = true;

                }
                else
                {
                    stringLength--;
                }
            }
            // A length found in the last segment's type replaces any length read from the name.
            if (lastLevel)
            {
                if (dataType.Contains(".."))
                {
                    MatchCollection mcs = Regex.Matches(dataType, patternArrDimFirst);
                    if (mcs.Count > 0)
                    {
                        foreach (Match m in mcs)
                        {
                            string newDataType = m.Groups["char"].Value;
                            int a = int.Parse(m.Groups["num1"].Value);
                            stringLength = int.Parse(m.Groups["num2"].Value);
                            variableTag.DataType = newDataType;
                            strHasStrLength = true;

                        }
                    }
                    else
                    {
                        MatchCollection mdcs = Regex.Matches(dataType, mutillimitautiArrDim);
                        if (mdcs.Count > 0)
                        {
                            foreach (Match m in mdcs)
                            {
                                string newDataType = m.Groups["char"].Value;
                                int firstStart = int.Parse(m.Groups["num1"].Value);
                                int firstEnd = int.Parse(m.Groups["num2"].Value);
                                ArrayDimInfo arrayDim = new ArrayDimInfo
                                {
                                    ArrStart = firstStart,
                                    ArrEnd = firstEnd,
                                };
                                arrayDims.Add(arrayDim);
                                int secondStart = int.Parse(m.Groups["num3"].Value);
                                int secondEnd = int.Parse(m.Groups["num4"].Value);
                                arrayDim = new ArrayDimInfo
                                {
                                    ArrStart = secondStart,
                                    ArrEnd = secondEnd,
                                };
                                arrayDims.Add(arrayDim);
                                variableTag.DataType = newDataType;
                            }
                            hasArrDims = true;
                        }
                    }

                }
                else if (dataType.Contains("["))
                {
                    // Type[n] sets the length to n. STRING keeps n-1 here and never becomes an
                    // array.
                    if (Regex.IsMatch(dataType, patternArrDimSecond))
                    {
                        MatchCollection mcs = Regex.Matches(dataType, patternArrDimSecond);
                        if (mcs.Count > 0)
                        {
                            foreach (Match m in mcs)
                            {
                                string newDataType = m.Groups["char"].Value;
                                int a = int.Parse(m.Groups["num"].Value);
                                stringLength = int.Parse(m.Groups["num"].Value);
                                variableTag.DataType = newDataType;
                                if (variableTag.DataType != "STRING")
                                {
                                    strHasStrLength = true;
                                }
                                else
                                {
                                    stringLength--;
                                }
                            }
                        }
                        else if (Regex.IsMatch(dataType, @"\.{2}") && Regex.IsMatch(dataType, @"\.{2}"))
                        {
                            MatchCollection mcsd = Regex.Matches(dataType, @"([a-zA-Z]+)|(\d+)");
                            string varNames = "";
                            for (int i = 0; i < mcsd.Count; i++)
                            {
                                if (i == 0)
                                {
                                    variableTag.DataType = mcsd[i].Value;
                                }
                                else
                                {
                                    varNames += $"{mcsd[i]},";
                                }

                            }
                            varNames = varNames.TrimEnd(',');
                            var splitVarName = varNames.Split(',');


                            for (int i = 0; i < splitVarName.Length; i += 2)
                            {

                                ArrayDimInfo arrayDim = new ArrayDimInfo
                                {
                                    ArrStart = int.Parse(splitVarName[i]),
                                    ArrEnd = int.Parse(splitVarName[i + 1])
                                };
                                arrayDims.Add(arrayDim);
                            }
                            hasArrDims = true;

                        }
                    }
                }
                else if (dataType.Contains("("))
                {
                    // Type(n) works the same way, reading the count from numbered group 1.
                    if (Regex.IsMatch(dataType, patternArrByte))
                    {
                        MatchCollection mcs = Regex.Matches(dataType, patternArrByte);
                        foreach (Match m in mcs)
                        {
                            string newDataType = m.Groups["char"].Value;
                            stringLength = Convert.ToInt32(m.Groups[1].Value);
                            variableTag.DataType = newDataType;
                            if (variableTag.DataType != "STRING")
                            {
                                strHasStrLength = true;
                            }
                            else
                            {
                                stringLength--;
                            }
                        }
                    }
                }

            }
            else
            {
                // Intermediate segments keep the row's type string unparsed, so Axis in
                // Motor.Axis.Speed carries Speed's type.
                variableTag.DataType = dataType;
            }

            // The zero check runs before the STRING step, the reverse of the other two methods. A
            // STRING with no length ends at -2, and any other type with no length ends at -1.
            variableTag.StringLength = stringLength;
            if (variableTag.StringLength == 0)
            {
                variableTag.StringLength--;
            }
            if (variableTag.DataType == "STRING")
            {
                variableTag.StringLength--;
                stringLength--;
            }
            if (hasArrDims)
            {
                variableTag.ArrayDims = new List<ArrayDimInfo>();
                variableTag.ArrayDims = arrayDims;
            }
            else if (strHasStrLength)
            {
                //一维数组
                ArrayDimInfo arrayDim = new ArrayDimInfo
                {
                    ArrStart = 0,
                    ArrEnd = stringLength,
                };
                variableTag.ArrayDims = new List<ArrayDimInfo>();
                variableTag.ArrayDims.Add(arrayDim);
            }
            // Matching ignores surrounding spaces. On a match, the new node is discarded except
            // for its length, and the existing node's children are returned.
            int parentIndex = variableTagNodes.FindIndex(x => x.Name.Trim() == variableTag.Name.Trim());
            if (parentIndex != -1)
            {
                // The stored length follows the row processed last, and the first dimension's end
                // moves to match: Motor.Axis[1].X then Motor.Axis[4].X leave Axis with length 4
                // and dimension 0..4. The local value skips the zero-to--1 step, so a plain
                // segment seen a second time goes from -1 to 0.
                if (variableTagNodes[parentIndex].StringLength != stringLength)
                {
                    variableTagNodes[parentIndex].StringLength = stringLength;
                    var firstDim = variableTagNodes[parentIndex].ArrayDims?.FirstOrDefault();
                    if (firstDim != null)
                    {
                        firstDim.ArrEnd = stringLength;
                    }
                }
                if (variableTagNodes[parentIndex].SubVariableTags == null)
                {
                    variableTagNodes[parentIndex].SubVariableTags = new List<VariableTagNode>();

                }
                return variableTagNodes[parentIndex].SubVariableTags;
            }
            else
            {
                // A new node is appended with an empty child list, so the next segment has a list
                // to go into.
                variableTagNodes.Add(variableTag);
                if (variableTag.SubVariableTags == null)
                {
                    variableTag.SubVariableTags = new List<VariableTagNode>();

                }
                return variableTag.SubVariableTags;
            }
        }
    }

}
