/*
 * Turns rows of a KEYENCE tag export into a tree of KEYENCETagInfo and VariableTagNode objects
 * that carry array bounds, string lengths and member sub-tags. Each row has a name, a data type
 * text, a description and module fields. TxtConvertVariables is the entry point: it reads the
 * device's register names as the plain types, then walks the rows under a wait dialog. It gives
 * undotted names to GetOmronTagInfo and each later segment of a dotted name to GetVariableTagNode.
 * Structure types expand through ProcessData, which matches rows by Name, or through
 * GetDataVarData, which matches rows by ModuleName. Two caches keyed by type text last for one
 * conversion.
 */
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.HMIWizard.Configurations.VariableTag;
using FenviDor.Hmi.DeviceTag.KEYENCEImport;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using FenviDor.Hmi.DeviceTag.KEYENCEImport.KEYENCETagHelper;

namespace FenviDor.Hmi.DeviceTag.KEYENCEImport
{
    /// <summary>
    /// The helper methods read the caches and the register set that TxtConvertVariables replaces at
    /// its start, so their results depend on those fields being set by that call first.
    /// </summary>
    public class KEYENCETagNode
    {
        /// <summary>
        /// Holds one line per failed row, formatted "name: exception message" and joined with
        /// Environment.NewLine. It is emptied at the start of each TxtConvertVariables, so it only
        /// reports the latest run.
        /// </summary>
        public string Message { get; set; }

        #region 判断是否是最后一层，采用递归循环

        /// <summary>
        /// Holds the sub-tag lists built by ProcessData, keyed by the structure type text.
        /// GetOmronTagInfo reuses an entry, so every undotted tag of the same structure type
        /// receives the same list instance.
        /// </summary>
        Dictionary<string, List<VariableTagNode>> CacheVatTagNode = new Dictionary<string, List<VariableTagNode>>();
        /// <summary>
        /// Holds member lists keyed by module type text, filled by GetVariableTagNode and
        /// GetDataVarData. A hit assigns the stored list itself, so all nodes of one module type
        /// share and jointly change a single member list.
        /// </summary>
        Dictionary<string, List<VariableTagNode>> CacheModuleNameValuePairs = new Dictionary<string, List<VariableTagNode>>();

        /// <summary>
        /// The keys are the distinct register names of the device's EthernetPLCConfig and mark
        /// which types are plain. Only the keys are looked up; every value is the first register's
        /// name. The dictionary stays empty when the device is missing or has another kind of
        /// configuration.
        /// </summary>
        Dictionary<string, string> defaultDataType = new Dictionary<string, string>();

        //读取txt标签并转化为变量标签
        public List<KEYENCETagInfo> TxtConvertVariables(List<KEYENCETagModel> txtData, Guid deviceId, string msg)
        {
            // These fields are reset before anything else, so a previous run's registers, module
            // cache and messages do not carry into this one.
            defaultDataType = new Dictionary<string, string>();
            CacheModuleNameValuePairs = new Dictionary<string, List<VariableTagNode>>();
            Message = string.Empty;

            #region 正则表达式
            //匹配字符:128 .. 149
            string regExRangeMatch = @"^(?<char>\w+)\[(?<num1>\d+)..(?<num2>\d+)\]$";
            //匹配字符数组[128]
            string regExArrayMatch = @"^(?<char>\w+)\[(?<num>\d+)\]$";
            //匹配字符串CHAR(31)
            string regExStringMatch = @"^(?<char>\w+)\((\d+)\)$";
            //匹配字母中的数字字母
            string regExString = @"\[(\d+)\]";
            // The single character between the two numbers is a wildcard. Since names are split on
            // '.' before this pattern is used, in practice it catches a comma: "Arr[3,4]" gives
            // the name Arr and the dimensions 0..3 and 0..4.
            string regExTwoDimMatch = @"^(?<char>\w+)\[(?<num1>\d+).(?<num2>\d+)\]$";
            #endregion

            // The device is found by id in the current project. Without a match, defaultDataType
            // stays empty, and only rows whose base type is some row's ModuleName pass the filter
            // further down.
            var deviceInfo = HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetDeviceByDeviceId(deviceId);
            if (deviceInfo != null)
            {
                var deviceConfiguration = deviceInfo.GetConfiguration();
                if (deviceConfiguration is EthernetPLCConfig netPlcConfig)
                {
                    // Builds the plain-type set from the register names. Distinct keeps
                    // ToDictionary from throwing on a repeated name; for example, registers named
                    // A, A, B give the keys A and B.
                    defaultDataType = netPlcConfig.Registers.Select(x => x.Name.ToString()).Distinct().ToDictionary(key => key, Value => netPlcConfig.Registers.FirstOrDefault().Name);
                }
            }
            // CacheVatTagNode is replaced here, after the device lookup, so ProcessData results
            // from an earlier run are never reused.
            CacheVatTagNode = new Dictionary<string, List<VariableTagNode>>();
            var variableTagNodes = new List<KEYENCETagInfo>();
            var str = msg;
            // The wait dialog is disposed when the using block ends. Errors from a single row are
            // caught inside the loop and do not leave it.
            using (var pm = AsynchronousWaitDialog.ShowWaitDialog(str, false, false))
            {
                pm.Progress = 0;
                //添加子标签
                for (int i = 0; i < txtData.Count; i++)
                {
                    // Reports the fraction of rows started: 50 rows at i = 25 gives 0.5. The value
                    // stops at (n-1)/n and never reaches 1 inside the loop.
                    pm.Progress = i / (double)txtData.Count;
                    try
                    {

                        var IsArray = false;
                        List<ArrayDimInfo> arrayDims = new List<ArrayDimInfo>();
                        int stringLen = 0;
                        // Row 0 is always skipped. The continue sits inside the try, so skipping
                        // it adds nothing to Message.
                        if (i == 0) continue;

                        #region 将标签转化为变量标签模型
                        // The new info takes the raw name and the raw DataType text. For a dotted
                        // name it is dropped below when a top-level tag with the same first
                        // segment already exists.
                        var omronTagInfo = new KEYENCETagInfo();
                        omronTagInfo.SubVariableTags = new List<VariableTagNode>();
                        omronTagInfo.Name = txtData[i].Name;
                        omronTagInfo.DataType = txtData[i].DataType;
                        #region 当变量标签类型是数组或者字符串的时候，进行特殊处理
                        // omronTagInfoDataType ends up as the bare base type, used only by the
                        // filter below; the stored DataType stays raw. For example, "INT[0..9]"
                        // and "INT[10]" both give INT, and "CHAR(31)" gives CHAR. Text that fits
                        // no pattern is used unchanged.
                        var omronTagInfoDataType = txtData[i].DataType;
                        var _DataType123 = omronTagInfoDataType;
                        if (_DataType123.Contains(".."))
                        {
                            MatchCollection rangeMatches = Regex.Matches(_DataType123, regExRangeMatch);
                            if (rangeMatches.Count > 0)
                            {
                                foreach (Match ma in rangeMatches)
                                {
                                    string strDataType = ma.Groups["char"].Value;
                                    omronTagInfoDataType = strDataType;
                                }
                                //当标签类型是数据范围[128 .. 149]时，只取前面的类型
                            }
                            else
                            {
                                // For multi-range text that the range pattern rejects, only the
                                // first alphabetic or numeric token is kept as the base type, so
                                // "WORD[0..3,1..5]" yields WORD.
                                if (Regex.IsMatch(_DataType123, @"\.{2}") && Regex.IsMatch(_DataType123, @"\.{2}"))
                                {
                                    MatchCollection _C = Regex.Matches(_DataType123, "([a-zA-Z]+)|(\\d+)");
                                    for (var j = 0; j < _C.Count; j++)
                                    {
                                        if (j == 0)
                                        {
                                            omronTagInfoDataType = _C[j].Value;
                                        }
                                    }
                                }
                            }

                        }
                        else if (_DataType123.Contains("["))
                        {
                            // The bracket form "INT[10]" reduces to INT. Text that has a bracket
                            // but does not fit the pattern, such as "INT[2][3]", stays whole.
                            if (Regex.IsMatch(_DataType123, regExArrayMatch))
                            {
                                MatchCollection arrayMatches = Regex.Matches(_DataType123, regExArrayMatch);
                                foreach (Match ma in arrayMatches)
                                {
                                    string strDataType = ma.Groups["char"].Value;
                                    omronTagInfoDataType = strDataType;
                                    //当标签类型是数据范围[12]时，只取前面的类型
                                }
                            }

                        }
                        else if (_DataType123.Contains("("))
                        {
                            // The parenthesis form "CHAR(31)" reduces to CHAR; other parenthesised
                            // text stays whole.
                            if (Regex.IsMatch(_DataType123, regExStringMatch))
                            {
                                MatchCollection stringMatches = Regex.Matches(_DataType123, regExStringMatch);
                                foreach (Match ma in stringMatches)
                                {
                                    string strDataType = ma.Groups["char"].Value;
                                    omronTagInfoDataType = strDataType;
                                }
                            }
                        }
                        #endregion

                        // A row is kept only if its base type is a register name or is the
                        // ModuleName of some row. Anything else is skipped silently and adds no
                        // Message line.
                        if (!defaultDataType.ContainsKey(omronTagInfoDataType))
                        {
                            if (txtData.Where(x => x.ModuleName == omronTagInfoDataType).FirstOrDefault() == null)
                                continue;
                        }


                        #endregion
                        #region 判断是否含有"."，如果有则将该标签的上层目录发布到变量列表中
                        // Dotted names are walked segment by segment. The first segment becomes a
                        // top-level tag in variableTagNodes. Each later segment is placed by
                        // GetVariableTagNode into the list returned for the segment before it: a
                        // child list, or the same level when the row's type is a module type.
                        if (omronTagInfo.Name.Contains("."))
                        {
                            //字符串名称数组
                            string[] omNames = omronTagInfo.Name.Split('.');
                            // tags is the list the next segment goes into; it is replaced on every
                            // pass of the loop.
                            List<VariableTagNode> tags = new List<VariableTagNode>();
                            //循环每个名称，判断是否在变量标签已经存在
                            for (int j = 0; j < omNames.Length; j++)
                            {
                                string firstTagsNames = "";
                                //整理第一个标签的名称类型
                                if (j == 0)
                                {
                                    // A first segment like "A[7]" is stripped to A, and the last
                                    // bracket number becomes both StringLength and a single
                                    // dimension 0..7. For "A[1][7]" both brackets are removed and
                                    // only 7 is kept.
                                    if (Regex.IsMatch(omNames[j], regExString))
                                    {

                                        firstTagsNames = Regex.Replace(omNames[j], regExString, "");
                                        Regex r = new Regex(regExString);
                                        MatchCollection m = r.Matches(omNames[j]);
                                        foreach (Match ma in m)
                                        {
                                            stringLen = Convert.ToInt32(ma.Groups[1].Value);
                                        }
                                        omronTagInfo.StringLength = stringLen;
                                        var arrayDimInfo = new ArrayDimInfo();
                                        arrayDimInfo.ArrStart = 0;
                                        arrayDimInfo.ArrEnd = stringLen;
                                        omronTagInfo.ArrayDims = new List<ArrayDimInfo>();
                                        omronTagInfo.ArrayDims.Add(arrayDimInfo);
                                        //当第一个名称含有数组[2]时，将该数组类型固定死
                                        //先判断是否超过了声明的上限，超过了修改声明上限
                                    }
                                    else if (Regex.IsMatch(omNames[j], regExTwoDimMatch))
                                    {
                                        // Two indexes, as in "A[3,4]", become the dimensions 0..3
                                        // and 0..4 with StringLength -1. IsArray then makes an
                                        // existing top-level tag take these dimensions instead of
                                        // a length.
                                        arrayDims = new List<ArrayDimInfo>();
                                        MatchCollection twoDimMatches = Regex.Matches(omNames[j], regExTwoDimMatch);
                                        if (twoDimMatches.Count > 0)
                                        {
                                            foreach (Match m in twoDimMatches)
                                            {
                                                firstTagsNames = m.Groups["char"].Value;
                                                var dimInfo = new ArrayDimInfo();
                                                dimInfo.ArrStart = 0;
                                                dimInfo.ArrEnd = int.Parse(m.Groups["num1"].Value);
                                                arrayDims.Add(dimInfo);
                                                dimInfo = new ArrayDimInfo();
                                                dimInfo.ArrStart = 0;
                                                dimInfo.ArrEnd = int.Parse(m.Groups["num2"].Value);
                                                arrayDims.Add(dimInfo);
                                                IsArray = true;
                                            }
                                            omronTagInfo.StringLength = -1;
                                        }
                                    }
                                    else
                                    {
                                        firstTagsNames = omNames[j];
                                    }
                                    // An empty result keeps the raw dotted name; otherwise the
                                    // top-level tag is known only by its first segment.
                                    if (!string.IsNullOrEmpty(firstTagsNames))
                                    {
                                        omronTagInfo.Name = firstTagsNames;
                                    }

                                    // Rows that share a first segment are merged into one
                                    // top-level tag, found by its exact name.
                                    int index = variableTagNodes.FindIndex(x => x.Name == omronTagInfo.Name);
                                    if (index != -1)
                                    {

                                        if (!IsArray)
                                        {
                                            // For a plain or single-index segment, the stored
                                            // StringLength and the end of the first dimension are
                                            // overwritten with this row's value, so the last row
                                            // wins. "A[2].x" then "A[5].x" leaves 0..5; the
                                            // reverse order leaves 0..2. A plain "A.x" after them
                                            // sets both to 0.
                                            if (variableTagNodes[index].StringLength != stringLen)
                                            {
                                                variableTagNodes[index].StringLength = stringLen;
                                                if (variableTagNodes[index].ArrayDims?.FirstOrDefault() != null)
                                                {
                                                    variableTagNodes[index].ArrayDims.FirstOrDefault().ArrEnd = stringLen;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // With two indexes, the existing tag's dimensions are
                                            // replaced by this row's pair.
                                            variableTagNodes[index].ArrayDims = arrayDims;
                                        }


                                        // The existing tag's child list is created on demand and
                                        // becomes the target for the next segment. This row's new
                                        // omronTagInfo is not added.
                                        if (variableTagNodes[index].SubVariableTags == null)
                                        {
                                            variableTagNodes[index].SubVariableTags = new List<VariableTagNode>();
                                        }
                                        tags = variableTagNodes[index].SubVariableTags;
                                    }
                                    else
                                    {
                                        // A new top-level tag keeps the raw row DataType, and the
                                        // row's description is not copied to it. Its child list
                                        // receives the next segment.
                                        variableTagNodes.Add(omronTagInfo); //将第一个标签加入
                                        if (omronTagInfo.SubVariableTags == null)
                                        {
                                            omronTagInfo.SubVariableTags = new List<VariableTagNode>();
                                        }
                                        tags = omronTagInfo.SubVariableTags;
                                    }
                                }
                                else
                                {
                                    bool lastLevel1 = false;
                                    // Only the final segment is flagged as last, which makes
                                    // GetVariableTagNode take its type and length from the
                                    // DataType text. Middle segments keep the raw DataType.
                                    if (j == omNames.Length - 1)
                                    {
                                        lastLevel1 = true;
                                    }
                                    // Each later segment gets the row's full DataType and
                                    // Description, and the returned list replaces tags for the
                                    // next segment.
                                    tags = GetVariableTagNode(omNames[j], txtData[i].DataType, txtData[i].Description, tags, lastLevel1, txtData);
                                }

                            }



                        }
                        else
                        {
                            // Undotted names skip the merge logic and are added as they come, so
                            // the same name on two rows gives two top-level entries.
                            var itemVariableTag = GetOmronTagInfo(txtData[i].Name, txtData[i].Description, txtData[i].DataType, defaultDataType, txtData);
                            variableTagNodes.Add(itemVariableTag);
                        }
                        #endregion
                    }

                    catch (Exception ex)
                    {
                        // Any exception for one row, such as a bracket number too large for int,
                        // is logged here and the loop continues with the next row.
                        string name1 = txtData[i].Name;
                        Message += string.Format("{0}: {1}", name1, ex.Message) + Environment.NewLine;
                    }

                }
            }
            //清除缓存
            CacheVatTagNode.Clear();
            // The caches are emptied after the loop; the lists they held stay reachable only
            // through the nodes that reference them.
            CacheModuleNameValuePairs.Clear();
            return variableTagNodes;
        }

        #region 转换为变量标签模型
        /// <summary>
        /// Builds one top-level tag for an undotted name from its DataType text. Register names
        /// pass through unchanged. The range, bracket and parenthesis forms give a base type plus a
        /// length or dimensions. A type that is the Name of other rows gets its sub-tags from
        /// ProcessData. StringLength -1 means no length was found.
        /// </summary>
        public KEYENCETagInfo GetOmronTagInfo(string name, string comment, string dataTypes, Dictionary<string, string> defaultDataType, List<KEYENCETagModel> txtData)
        {
            //是否存在数组
            bool IsArray = false;
            //是否存在字符串数组
            bool IsStringArray = false;
            // arrayDims is filled only by the multi-range branch and is applied only when
            // IsStringArray is set.
            List<ArrayDimInfo> arrayDims = new List<ArrayDimInfo>();
            //存放字符串标签的字符长度
            int stringLen = 0;
            //匹配区间 128 .. 149
            string regExRangeMatch = @"^(?<char>\w+)\[(?<num1>\d+)..(?<num2>\d+)\]$";
            //匹配字符数组[128]
            string regExArrayMatch = @"^(?<char>\w+)\[(?<num>\d+)\]$";
            //匹配字符串CHAR(31)
            string regExStringMatch = @"^(?<char>\w+)\((\d+)\)$";
            //创建标签
            var omronTagInfo = new KEYENCETagInfo();
            omronTagInfo.Name = name;
            omronTagInfo.Comment = comment;

            var dataType = dataTypes;
            // A register name is taken as it is and skips all parsing, so such a tag ends with
            // StringLength -1 and an empty ArrayDims.
            if (defaultDataType.ContainsKey(dataType))
            {
                omronTagInfo.DataType = dataType;
            }
            else
            {
                // An empty DataType returns early with only Name and Comment set, so StringLength
                // and ArrayDims keep whatever a new KEYENCETagInfo holds.
                if (string.IsNullOrEmpty(dataType))
                {
                    return omronTagInfo;
                }
                if (dataType.Contains(".."))
                {

                    // The range form keeps the type and only the upper bound: "INT[5..9]" gives
                    // INT, one dimension 0..9 and StringLength 9. The lower bound does not change
                    // the dimension.
                    MatchCollection rangeMatches = Regex.Matches(dataType, regExRangeMatch);
                    if (rangeMatches.Count > 0)
                    {
                        foreach (Match ma in rangeMatches)
                        {
                            string strDataType = ma.Groups["char"].Value;
                            int.Parse(ma.Groups["num1"].Value);
                            stringLen = int.Parse(ma.Groups["num2"].Value);
                            omronTagInfo.DataType = strDataType;
                            IsArray = true;
                            //当标签类型是数据范围[128 .. 149]时，只取前面的类型
                        }
                    }
                    else
                    {
                        if (Regex.IsMatch(dataType, @"\.{2}") && Regex.IsMatch(dataType, @"\.{2}"))
                        {
                            // Tokens after the type name are read as start/end pairs;
                            // "WORD[0..3,1..5]" gives dims 0..3 and 1..5. An odd count of numbers
                            // makes bounds[i + 1] throw.
                            MatchCollection _C = Regex.Matches(dataType, "([a-zA-Z]+)|(\\d+)");
                            string boundsText = "";
                            for (var i = 0; i < _C.Count; i++)
                            {
                                if (i == 0)
                                {
                                    omronTagInfo.DataType = _C[i].Value;
                                }
                                else boundsText += string.Format("{0},", _C[i]);
                            }
                            boundsText = boundsText.TrimEnd(',');
                            var bounds = boundsText.Split(',');
                            for (var i = 0; i < bounds.Length; i += 2)
                            {
                                var arrayDimInf = new ArrayDimInfo();
                                arrayDimInf.ArrStart = int.Parse(bounds[i]);
                                arrayDimInf.ArrEnd = int.Parse(bounds[i + 1]);
                                arrayDims.Add(arrayDimInf);
                            }
                            IsStringArray = true;
                        }

                    }


                }
                else if (dataType.Contains("["))
                {
                    // Bracket form: "INT[10]" becomes INT with one dimension 0..10 and
                    // StringLength 10. "STRING[32]" becomes STRING with StringLength 31 and no
                    // dimension, so for STRING the number is reduced by one.
                    if (Regex.IsMatch(dataType, regExArrayMatch))
                    {
                        MatchCollection arrayMatches = Regex.Matches(dataType, regExArrayMatch);
                        foreach (Match ma in arrayMatches)
                        {
                            string strDataType = ma.Groups["char"].Value;
                            stringLen = int.Parse(ma.Groups["num"].Value);
                            omronTagInfo.DataType = strDataType;
                            if (omronTagInfo.DataType != "STRING")
                            {
                                IsArray = true;
                            }
                            else
                            {
                                stringLen--;
                            }

                            //当标签类型是数据范围[128]时，只取前面的类型
                        }
                    }
                }
                else if (dataType.Contains("("))
                {
                    // The parenthesis form follows the same rule: "CHAR(31)" gives CHAR with the
                    // dimension 0..31, and "STRING(20)" gives StringLength 19 with no dimension.
                    if (Regex.IsMatch(dataType, regExStringMatch))
                    {
                        MatchCollection stringMatches = Regex.Matches(dataType, regExStringMatch);
                        foreach (Match ma in stringMatches)
                        {
                            string strDataType = ma.Groups["char"].Value;
                            stringLen = Convert.ToInt32(ma.Groups[1].Value);
                            omronTagInfo.DataType = strDataType;
                            if (omronTagInfo.DataType != "STRING")
                            {
                                IsArray = true;
                            }
                            else
                            {
                                stringLen--;
                            }
                        }
                    }
                }
                else if (txtData.Where(x => x.Name == dataType).ToList().Count > 0)
                {
                    // A type that appears as the Name of other rows is expanded into sub-tags. The
                    // first expansion per type text is cached, so later tags of that type share
                    // the same list.
                    List<VariableTagNode> SubVariableTags = new List<VariableTagNode>();
                    //缓存类型
                    if (CacheVatTagNode.ContainsKey(dataType))
                    {
                        SubVariableTags = CacheVatTagNode[dataType];
                    }
                    else
                    {
                        SubVariableTags = ProcessData(txtData, defaultDataType, dataType);
                        CacheVatTagNode.Add(dataType, SubVariableTags);
                    }
                    omronTagInfo.SubVariableTags = SubVariableTags;
                }
            }

            // From here every tag with a non-empty type gets ArrayDims, which stays empty unless a
            // flag below replaces it. When no branch above matched, DataType is left unset.
            omronTagInfo.ArrayDims = new List<ArrayDimInfo>();
            //处理"STRING"类型字符串，字符串长度需要减去1
            omronTagInfo.StringLength = stringLen;
            // Zero means no length was found and is stored as -1. A "STRING[1]" also ends here,
            // because its length drops to 0 first.
            if (omronTagInfo.StringLength == 0)
            {
                omronTagInfo.StringLength -= 1;

            }

            // Multi-range bounds take priority over the single 0..n dimension; only one of the two
            // is applied.
            if (IsStringArray)
            {
                omronTagInfo.ArrayDims = new List<ArrayDimInfo>();
                omronTagInfo.ArrayDims = arrayDims;
            }
            else if (IsArray)
            {
                //有数组的情况下给数组赋值
                ArrayDimInfo arrayDimInfo = new ArrayDimInfo();
                arrayDimInfo.ArrStart = 0;
                arrayDimInfo.ArrEnd = stringLen;
                omronTagInfo.ArrayDims = new List<ArrayDimInfo>();
                omronTagInfo.ArrayDims.Add(arrayDimInfo);
            }

            return omronTagInfo;
        }

        /// <summary>
        /// 处理
        /// </summary>
        /// <param name="txtData"></param>
        /// <param name="defaultDataType"></param>
        /// <param name="dataType"></param>
        /// <returns></returns>
        static List<VariableTagNode> ProcessData(List<KEYENCETagModel> txtData, Dictionary<string, string> defaultDataType, string dataType)
        {
            // Builds one child per row whose Name equals dataType, so every child carries that
            // same name. Each child's own DataType is parsed with the same rules as
            // GetOmronTagInfo. A child type that is again some row's Name is expanded by calling
            // this method again, without the cache.
            List<VariableTagNode> SubVariableTags = new List<VariableTagNode>();
            //匹配字符:128 .. 149
            string regExRangeMatch = @"^(?<char>\w+)\[(?<num1>\d+)..(?<num2>\d+)\]$";
            //匹配字符数组[128]
            string regExArrayMatch = @"^(?<char>\w+)\[(?<num>\d+)\]$";
            //匹配字符串CHAR(31)
            string regExStringMatch = @"^(?<char>\w+)\((\d+)\)$";
            // No matching rows gives an empty list, which GetOmronTagInfo caches like any other
            // result.
            var data = txtData.Where(x => x.Name == dataType).ToList();
            if (data.Count > 0)
            {
                foreach (var item in data)
                {
                    bool IsArray1 = false;
                    //存放字符串标签的字符长度
                    int stringLen = 0;
                    bool IsStringArray = false;
                    List<ArrayDimInfo> arrayDims = new List<ArrayDimInfo>();

                    VariableTagNode variableTag = new VariableTagNode();
                    variableTag.SubVariableTags = new List<VariableTagNode>();
                    variableTag.Name = item.Name;
                    variableTag.Comment = item.Description;

                    var dataTypes = item.DataType;
                    // Register types are copied unchanged; such a child ends with StringLength -1
                    // because no length was parsed.
                    if (defaultDataType.ContainsKey(dataTypes))
                    {
                        variableTag.DataType = dataTypes;
                    }
                    else
                    {
                        // Rows with an empty DataType are left out of the result rather than kept
                        // as bare nodes.
                        if (string.IsNullOrEmpty(dataTypes))
                        {
                            continue;
                        }
                        if (dataTypes.Contains(".."))
                        {

                            MatchCollection rangeMatches = Regex.Matches(dataTypes, regExRangeMatch);
                            if (rangeMatches.Count > 0)
                            {
                                foreach (Match ma in rangeMatches)
                                {
                                    string strDataType = ma.Groups["char"].Value;
                                    int.Parse(ma.Groups["num1"].Value);
                                    // As in GetOmronTagInfo, only the upper bound is kept:
                                    // "INT[3..7]" gives one dimension 0..7 and StringLength 7.
                                    stringLen = int.Parse(ma.Groups["num2"].Value);
                                    variableTag.DataType = strDataType;
                                    IsArray1 = true;

                                    //当标签类型是数据范围[128 .. 149]时，只取前面的类型
                                }
                            }
                            else
                            {
                                if (Regex.IsMatch(dataTypes, @"\.{2}") && Regex.IsMatch(dataTypes, @"\.{2}"))
                                {
                                    MatchCollection _C = Regex.Matches(dataTypes, "([a-zA-Z]+)|(\\d+)");
                                    string boundsText = "";
                                    for (var i = 0; i < _C.Count; i++)
                                    {
                                        if (i == 0)
                                        {
                                            variableTag.DataType = _C[i].Value;
                                        }
                                        else boundsText += string.Format("{0},", _C[i]);
                                    }
                                    boundsText = boundsText.TrimEnd(',');
                                    var bounds = boundsText.Split(',');
                                    for (var i = 0; i < bounds.Length; i += 2)
                                    {
                                        var arrayDimInf = new ArrayDimInfo();
                                        arrayDimInf.ArrStart = int.Parse(bounds[i]);
                                        arrayDimInf.ArrEnd = int.Parse(bounds[i + 1]);
                                        arrayDims.Add(arrayDimInf);
                                    }
                                    IsStringArray = true;
                                }

                            }


                        }
                        else if (dataTypes.Contains("["))
                        {
                            if (Regex.IsMatch(dataTypes, regExArrayMatch))
                            {
                                MatchCollection arrayMatches = Regex.Matches(dataTypes, regExArrayMatch);
                                foreach (Match ma in arrayMatches)
                                {
                                    string strDataType = ma.Groups["char"].Value;
                                    // STRING[n] and STRING(n) reduce n by one and produce no
                                    // dimension; other bracket types become an array 0..n.
                                    stringLen = int.Parse(ma.Groups["num"].Value);
                                    variableTag.DataType = strDataType;
                                    if (variableTag.DataType != "STRING")
                                    {
                                        IsArray1 = true;
                                    }
                                    else
                                    {
                                        stringLen--;
                                    }

                                    //当标签类型是数据范围[128]时，只取前面的类型
                                }
                            }
                        }
                        else if (dataTypes.Contains("("))
                        {
                            if (Regex.IsMatch(dataTypes, regExStringMatch))
                            {
                                MatchCollection stringMatches = Regex.Matches(dataTypes, regExStringMatch);
                                foreach (Match ma in stringMatches)
                                {
                                    string strDataType = ma.Groups["char"].Value;
                                    stringLen = Convert.ToInt32(ma.Groups[1].Value);
                                    variableTag.DataType = strDataType;
                                    if (variableTag.DataType != "STRING")
                                    {
                                        IsArray1 = true;
                                    }
                                    else
                                    {
                                        stringLen--;
                                    }
                                }
                            }
                        }
                        else if (txtData.Where(x => x.Name == dataTypes).ToList().Count > 0)
                        {

                            // Nested structure types recurse directly. This method is static and
                            // does not consult CacheVatTagNode.
                            var SubVariableTags1 = ProcessData(txtData, defaultDataType, dataTypes);
                            variableTag.SubVariableTags = SubVariableTags1;
                        }

                    }
                    //处理"STRING"类型字符串，字符串长度需要减去1
                    variableTag.StringLength = stringLen;
                    // A missing length is stored as -1, the same marker the other builders use.
                    if (variableTag.StringLength == 0)
                    {
                        variableTag.StringLength -= 1;

                    }

                    // Only children with a parsed form get ArrayDims; the others keep the value a
                    // new VariableTagNode starts with.
                    if (IsStringArray)
                    {
                        variableTag.ArrayDims = new List<ArrayDimInfo>();
                        variableTag.ArrayDims = arrayDims;
                    }
                    else if (IsArray1)
                    {
                        variableTag.ArrayDims = new List<ArrayDimInfo>();
                        ArrayDimInfo dimInfo = new ArrayDimInfo();
                        dimInfo.ArrStart = 0;
                        dimInfo.ArrEnd = stringLen;
                        variableTag.ArrayDims = new List<ArrayDimInfo>();
                        variableTag.ArrayDims.Add(dimInfo);
                    }

                    SubVariableTags.Add(variableTag);
                }
            }
            return SubVariableTags;
        }
        /// <summary>
        /// 获取变量标签
        /// </summary>
        /// <param name="name"></param>
        /// <param name="dataType"></param>
        /// <param name="comment"></param>
        /// <param name="variableTagNodes"></param>
        /// <param name="lastLevel"></param>
        /// <param name="txtData"></param>
        /// <returns></returns>

        public List<VariableTagNode> GetVariableTagNode(string name, string dataType, string comment, List<VariableTagNode> variableTagNodes, bool lastLevel, List<KEYENCETagModel> txtData)
        {
            // Places one later segment of a dotted name into variableTagNodes, merging it with a
            // sibling of the same trimmed name, and returns where the next segment goes. When no
            // row's ModuleName equals dataType, the segment becomes an ordinary node and its child
            // list is returned. Otherwise it is a module instance whose members GetDataVarData
            // builds, and the sibling list itself is returned.
            if (txtData.Where(x => x.ModuleName == dataType).FirstOrDefault() == null)
            {
                //是否存在数组
                bool IsArray = false;
                //是否存在字符串数组
                bool IsStringArray = false;
                //存放字符串标签的字符长度
                int stringLen = 0;
                List<ArrayDimInfo> arrayDims = new List<ArrayDimInfo>();
                //变量标签
                VariableTagNode variableTag = new VariableTagNode();
                //匹配区间 128 .. 149
                string regExRangeMatch = @"^(?<char>\w+)\[(?<num1>\d+)..(?<num2>\d+)\]$";
                //匹配字符数组[128]
                string regExArrayMatch = @"^(?<char>\w+)\[(?<num>\d+)\]$";
                //匹配字符串CHAR(31)
                string regExStringMatch = @"^(?<char>\w+)\((\d+)\)$";
                string regExString = @"\[(\d+)\]";
                variableTag.Name = name;
                variableTag.DataType = dataType;
                variableTag.Comment = comment;

                #region 如果名称存在"[2]"的形式，将该部分去掉
                //如果名称存在"[2]"的形式，将该部分去掉
                if (Regex.IsMatch(name, regExString))
                {
                    //将名称中的数组去掉
                    variableTag.Name = Regex.Replace(name, regExString, "");
                    Regex r = new Regex(regExString);
                    MatchCollection m = r.Matches(name);
                    foreach (Match ma in m)
                    {
                        stringLen = Convert.ToInt32(ma.Groups[1].Value);
                    }
                    // IsArray is set before the STRING test, so a STRING segment "s[4]" still
                    // becomes an array, with bound 3 after the decrement; a segment "b[4]" of
                    // another type keeps 4.
                    IsArray = true;
                    //当变量名显示为ab[128]时，将名称改为ab,将stringLen标记为128，IsArray标记为True
                    if (variableTag.DataType != "STRING")//因为这里返回的是1，所以STRING是特例
                    {
                        IsArray = true;
                    }
                    else
                    {
                        stringLen--;
                    }
                }
                #endregion
                else
                {
                    string regExTwoDimMatch = @"^(?<char>\w+)\[(?<num1>\d+).(?<num2>\d+)\]$";
                    // Names like "m[2,3]" give two zero-based dimensions, 0..2 and 0..3, and the
                    // node is renamed m.
                    if (Regex.IsMatch(name, regExTwoDimMatch))
                    {
                        Regex r = new Regex(regExTwoDimMatch);
                        MatchCollection m = r.Matches(name);
                        foreach (Match ma in m)
                        {
                            var strDataType = ma.Groups["char"].Value;
                            int.Parse(ma.Groups["num1"].Value);
                            int.Parse(ma.Groups["num2"].Value);
                            var arrayDimInfo = new ArrayDimInfo();
                            arrayDimInfo.ArrStart = 0;
                            arrayDimInfo.ArrEnd = int.Parse(ma.Groups["num1"].Value);
                            arrayDims.Add(arrayDimInfo);
                            arrayDimInfo = new ArrayDimInfo();
                            arrayDimInfo.ArrStart = 0;
                            arrayDimInfo.ArrEnd = int.Parse(ma.Groups["num2"].Value);
                            arrayDims.Add(arrayDimInfo);
                            variableTag.Name = strDataType;
                            IsStringArray = true;
                            IsArray = true;
                            //当变量名显示为ab[128 .. 149]时，将名称改为ab,将IsStringArray标记为True
                        }
                    }
                    string regExThreeDimMatch = @"^(?<char>\w+)\[(?<num1>\d+),(?<num2>\d+),(?<num3>\d+)\]$";
                    // Names like "m[2,3,4]" give three dimensions: 0..2, 0..3 and 0..4. This
                    // pattern and the two-index one cannot both match the same name.
                    if (Regex.IsMatch(name, regExThreeDimMatch))
                    {
                        Regex r = new Regex(regExThreeDimMatch);
                        MatchCollection m = r.Matches(name);
                        foreach (Match ma in m)
                        {
                            var strDataType = ma.Groups["char"].Value;
                            int.Parse(ma.Groups["num1"].Value);
                            int.Parse(ma.Groups["num2"].Value);
                            int.Parse(ma.Groups["num3"].Value);
                            var arrayDimInfo = new ArrayDimInfo();
                            arrayDimInfo.ArrStart = 0;
                            arrayDimInfo.ArrEnd = int.Parse(ma.Groups["num1"].Value);
                            arrayDims.Add(arrayDimInfo);
                            arrayDimInfo = new ArrayDimInfo();
                            arrayDimInfo.ArrStart = 0;
                            arrayDimInfo.ArrEnd = int.Parse(ma.Groups["num2"].Value);
                            arrayDims.Add(arrayDimInfo);
                            arrayDimInfo = new ArrayDimInfo();
                            arrayDimInfo.ArrStart = 0;
                            arrayDimInfo.ArrEnd = int.Parse(ma.Groups["num3"].Value);
                            arrayDims.Add(arrayDimInfo);
                            variableTag.Name = strDataType;
                            IsStringArray = true;
                            IsArray = true;
                            //当变量名显示为ab[128 .. 149]时，将名称改为ab,将IsStringArray标记为True
                        }
                    }
                }

                var index = -1;
                // For array segments, an existing sibling is looked up by trimmed name, so rows
                // "b[1].x" and "b[4].x" share one node b.
                if (IsArray)
                {
                    index = variableTagNodes.FindIndex(x => x.Name != null && x.Name.Trim() == variableTag.Name.Trim());
                    if (index == -1)
                    {
                        // A new single-index node gets one dimension 0..n from the bracket number;
                        // "b[4]" gives 0..4. A multi-index node takes the parsed list.
                        if (!IsStringArray)
                        {
                            //没有数组的时候给数组赋值
                            variableTag.ArrayDims = new List<ArrayDimInfo>();
                            variableTag.ArrayDims = arrayDims;
                            variableTag.ArrayDims = new List<ArrayDimInfo>();

                            ArrayDimInfo dimInfo = new ArrayDimInfo();
                            dimInfo.ArrStart = 0;
                            dimInfo.ArrEnd = stringLen;
                            variableTag.ArrayDims = new List<ArrayDimInfo>();
                            variableTag.ArrayDims.Add(dimInfo);
                        }
                        else
                        {
                            //有数组的情况下给数组赋值
                            variableTag.ArrayDims = arrayDims;
                        }

                    }
                    else
                    {
                        if (!IsStringArray)
                        {
                            // An existing single-index node only grows: the end of its first
                            // dimension rises to the new index when that is larger. Rows "b[4]"
                            // then "b[2]" keep 0..4, and "b[2]" then "b[4]" also end with 0..4.
                            if (variableTagNodes[index].StringLength != stringLen)
                            {
                                if (variableTagNodes[index].ArrayDims?.FirstOrDefault() != null && variableTagNodes[index].ArrayDims.FirstOrDefault().ArrEnd < stringLen)
                                {
                                    if (variableTagNodes[index].ArrayDims?.FirstOrDefault() != null)
                                    {
                                        variableTagNodes[index].ArrayDims.FirstOrDefault().ArrEnd = stringLen;
                                    }
                                }
                            }
                            if (variableTagNodes[index].SubVariableTags == null)
                            {
                                variableTagNodes[index].SubVariableTags = new List<VariableTagNode>();
                            }

                        }
                        else
                        {
                            // Multi-index rows replace the sibling's dimensions outright, so the
                            // bounds of the last row are kept.
                            variableTagNodes[index].ArrayDims = arrayDims;
                        }


                    }

                }

                #region 处理结束标记的标签类型
                //标记未最后一层，根据每个类型进行区分
                if (lastLevel)
                {
                    #region 如果类型是包含".."的情况下(1组)
                    // Only the final segment parses the DataType. A range keeps its upper bound as
                    // the length, and "T[n]" or "T(n)" give length n, or n-1 for STRING.
                    // Dimensions were already set above, so this part only decides DataType and
                    // the StringLength stored below.
                    var dataType2 = dataType;
                    if (dataType2.Contains(".."))
                    {
                        // Range text that does not fit the pattern makes no loop pass and leaves
                        // DataType as the raw text.
                        foreach (Match ma in Regex.Matches(dataType2, regExRangeMatch))
                        {
                            string strDataType = ma.Groups["char"].Value;
                            int.Parse(ma.Groups["num1"].Value);
                            stringLen = int.Parse(ma.Groups["num2"].Value);
                            variableTag.DataType = strDataType;
                            IsArray = true;
                            //当标签类型是数据范围[128 .. 149]时，只取前面的类型
                        }
                    }
                    #endregion
                    #region 如果类型结尾包含"["，比如(INT[1]/CHAR[60])
                    else if (dataType2.Contains("["))
                    {
                        if (Regex.IsMatch(dataType2, regExArrayMatch))
                        {
                            MatchCollection arrayMatches = Regex.Matches(dataType2, regExArrayMatch);
                            if (arrayMatches.Count > 0)
                            {
                                foreach (Match ma in arrayMatches)
                                {
                                    string strDataType = ma.Groups["char"].Value;
                                    int.Parse(ma.Groups["num"].Value);
                                    stringLen = int.Parse(ma.Groups["num"].Value);
                                    variableTag.DataType = strDataType;
                                    if (variableTag.DataType != "STRING")
                                    {
                                        IsArray = true;
                                    }
                                    else
                                    {
                                        stringLen--;
                                    }
                                    //当标签类型是数据范围[128]时，只取前面的类型
                                }
                            }
                            else
                            {
                                if (Regex.IsMatch(dataType2, @"\.{2}") && Regex.IsMatch(dataType2, @"\.{2}"))
                                {
                                    MatchCollection _C = Regex.Matches(dataType2, "([a-zA-Z]+)|(\\d+)");
                                    string boundsText = "";
                                    for (var i = 0; i < _C.Count; i++)
                                    {
                                        if (i == 0)
                                        {
                                            variableTag.DataType = _C[i].Value;
                                        }
                                        else boundsText += string.Format("{0},", _C[i]);
                                    }
                                    boundsText = boundsText.TrimEnd(',');
                                    var bounds = boundsText.Split(',');
                                    for (var i = 0; i < bounds.Length; i += 2)
                                    {
                                        var arrayDimInf = new ArrayDimInfo();
                                        arrayDimInf.ArrStart = int.Parse(bounds[i]);
                                        arrayDimInf.ArrEnd = int.Parse(bounds[i + 1]);
                                        arrayDims.Add(arrayDimInf);
                                    }
                                    IsStringArray = true;
                                }

                            }
                        }
                    }
                    #endregion
                    #region 如果类型是包含"("
                    else if (dataType2.Contains("("))
                    {
                        if (Regex.IsMatch(dataType2, regExStringMatch))
                        {
                            MatchCollection stringMatches = Regex.Matches(dataType2, regExStringMatch);
                            foreach (Match ma in stringMatches)
                            {
                                string strDataType = ma.Groups["char"].Value;
                                stringLen = Convert.ToInt32(ma.Groups[1].Value);
                                variableTag.DataType = strDataType;
                                if (variableTag.DataType != "STRING")
                                {
                                    IsArray = true;
                                }
                                else
                                {
                                    stringLen--;
                                }
                            }
                        }
                    }
                    #endregion
                }
                else
                {
                    // Middle segments keep the row's raw DataType text; "INT[10]" stays as
                    // written.
                    variableTag.DataType = dataType;
                }



                // -1 again marks no length. A middle segment "b[4]" stores 4 here because its
                // index doubles as the length.
                variableTag.StringLength = stringLen;
                if (variableTag.StringLength == 0)
                {
                    variableTag.StringLength -= 1;

                }

                #endregion

                // An existing sibling with the same trimmed name keeps its node, takes the larger
                // StringLength and hands out its child list; the new node is not added. A new name
                // is appended, and its fresh child list is returned.
                index = variableTagNodes.FindIndex(x => x.Name != null && x.Name.Trim() == variableTag.Name.Trim());
                if (index != -1)
                {

                    if (variableTagNodes[index].StringLength != stringLen)
                    {

                        if (stringLen > variableTagNodes[index].StringLength)
                        {
                            variableTagNodes[index].StringLength = stringLen;
                        }

                    }
                    if (variableTagNodes[index].SubVariableTags == null)
                    {
                        variableTagNodes[index].SubVariableTags = new List<VariableTagNode>();
                    }
                    return variableTagNodes[index].SubVariableTags;
                }
                else
                {
                    variableTagNodes.Add(variableTag); //将第一个标签加入
                    if (variableTag.SubVariableTags == null)
                    {
                        variableTag.SubVariableTags = new List<VariableTagNode>();
                    }
                    return variableTag.SubVariableTags;
                }
            }
            else
            {

                // This is a module-typed segment: the node is named without its brackets, its
                // dimension is tracked as in the ordinary branch, and its members come from the
                // rows whose ModuleName equals dataType.
                List<ArrayDimInfo> arrayDims = new List<ArrayDimInfo>();

                #region 正则表达式

                //匹配字符数组[128]
                string regExString = @"\[(\d+)\]";

                #endregion

                int stringLen = 0;
                bool IsArray = false;

                var index = variableTagNodes.FindIndex(x => x.Name == name);
                VariableTagNode variableTag1 = new VariableTagNode();
                variableTag1.Name = name;
                variableTag1.DataType = dataType;
                variableTag1.Comment = comment;
                variableTag1.SubVariableTags = new List<VariableTagNode>();
                // A STRING-typed "s[4]" gives bound 3; other types keep the bracket number.
                if (Regex.IsMatch(name, regExString))
                {
                    variableTag1.Name = Regex.Replace(name, regExString, "");
                    Regex r = new Regex(regExString);
                    MatchCollection m = r.Matches(name);
                    foreach (Match ma in m)
                    {
                        stringLen = Convert.ToInt32(ma.Groups[1].Value);
                    }
                    IsArray = true;
                    if (variableTag1.DataType == "STRING")
                    {
                        stringLen--;
                    }
                }
                index = -1;
                // New array nodes get the dimension 0..n, and existing ones only grow the end of
                // their first dimension, as in the ordinary branch. Plain names are appended only
                // when no trimmed match exists.
                if (IsArray)
                {
                    index = variableTagNodes.FindIndex(x => x.Name != null && x.Name.Trim() == variableTag1.Name.Trim());
                    if (index == -1)
                    {

                        variableTag1.ArrayDims = new List<ArrayDimInfo>();
                        variableTag1.ArrayDims = arrayDims;
                        variableTag1.ArrayDims = new List<ArrayDimInfo>();
                        ArrayDimInfo dimInfo = new ArrayDimInfo();
                        dimInfo.ArrStart = 0;
                        dimInfo.ArrEnd = stringLen;
                        variableTag1.ArrayDims = new List<ArrayDimInfo>();
                        variableTag1.ArrayDims.Add(dimInfo);
                        variableTagNodes.Add(variableTag1);

                    }
                    else
                    {
                        if (variableTagNodes[index].StringLength != stringLen)
                        {
                            if (variableTagNodes[index].ArrayDims?.FirstOrDefault() != null && variableTagNodes[index].ArrayDims.FirstOrDefault().ArrEnd < stringLen)
                            {
                                if (variableTagNodes[index].ArrayDims?.FirstOrDefault() != null)
                                {
                                    variableTagNodes[index].ArrayDims.FirstOrDefault().ArrEnd = stringLen;
                                }
                            }
                        }
                        if (variableTagNodes[index].SubVariableTags == null)
                        {
                            variableTagNodes[index].SubVariableTags = new List<VariableTagNode>();
                        }

                    }
                }
                else
                {
                    index = variableTagNodes.FindIndex(x => x.Name != null && x.Name.Trim() == variableTag1.Name.Trim());
                    if (index == -1)
                    {
                        variableTagNodes.Add(variableTag1);
                    }
                }
                // The node is found again by exact name, because the merge above compared trimmed
                // names.
                index = variableTagNodes.FindIndex(x => x.Name == variableTag1.Name);
                var SubVariableTags = txtData.Where(x => x.ModuleName == dataType).ToList();
                // Member rows are those whose ModuleName equals dataType; with none, the node
                // keeps the child list it already had.
                if (SubVariableTags != null && SubVariableTags.Count > 0)
                {
                    //缓存子类型
                    if (CacheModuleNameValuePairs.ContainsKey(dataType))
                    {
                        // A cached type assigns the stored list itself, replacing any members the
                        // node had and sharing that list with every other instance of the type.
                        variableTagNodes[index].SubVariableTags = CacheModuleNameValuePairs[dataType];
                    }
                    else
                    {
                        foreach (var item in SubVariableTags)
                        {
                            // Each member is built by GetDataVarData with the segment name as its
                            // parent and a fresh working list. A member whose name is already
                            // present has its Comment cleared and takes the new member's children,
                            // so duplicates fold into one entry.
                            var subVariableTag = GetDataVarData(name, item.OnlyName, item.DataType, item.Description, new List<VariableTagNode>(), lastLevel, txtData);
                            int subIndex = variableTagNodes[index].SubVariableTags.FindIndex(x => x.Name == subVariableTag.Name);
                            if (subIndex == -1)
                            {
                                variableTagNodes[index].SubVariableTags.Add(subVariableTag);
                            }
                            else
                            {
                                variableTagNodes[index].SubVariableTags[subIndex].Comment = "";
                                variableTagNodes[index].SubVariableTags[subIndex].SubVariableTags.AddRange(subVariableTag.SubVariableTags);
                            }
                        }
                        // The member list is cached only after all members are added, so later
                        // instances of the type receive this same list.
                        CacheModuleNameValuePairs.Add(dataType, variableTagNodes[index].SubVariableTags);
                    }


                }
            }

            // Unlike the ordinary branch, this path returns the sibling list itself, so a
            // following segment is placed beside the module node rather than under it.
            return variableTagNodes;
        }

        /// <summary>
        /// Works like the ordinary branch of GetVariableTagNode but takes no row list. It handles
        /// only single-bracket names, lets the last row win when merging, and applies an extra
        /// STRING reduction at the end.
        /// </summary>
        public List<VariableTagNode> GetVariableTagNodeAAA(string name, string dataType, string comment, List<VariableTagNode> variableTagNodes,
            bool lastLevel)
        {
            #region 正则表达式
            //是否存在数组
            bool IsArray = false;
            //存放字符串标签的字符长度
            int stringLen = 0;
            //是否存在字符串数组
            bool IsStringArray = false;
            List<ArrayDimInfo> arrayDims = new List<ArrayDimInfo>();

            //匹配区间 128 .. 149
            string regExRangeMatch = @"^(?<char>\w+)\[(?<num1>\d+)..(?<num2>\d+)\]$";
            //匹配字符数组[128]
            string regExArrayMatch = @"^(?<char>\w+)\[(?<num>\d+)\]$";
            //匹配字符串CHAR(31)
            string regExStringMatch = @"^(?<char>\w+)\((\d+)\)$";
            //匹配字母中的数字字母
            string regExString = @"\[(\d+)\]";
            #endregion

            #region 创建标签
            //变量标签
            VariableTagNode variableTag = new VariableTagNode();
            variableTag.Name = name;
            variableTag.DataType = dataType;
            variableTag.Comment = comment;

            #region 如果名称存在"[2]"的形式，将该部分去掉
            //如果名称存在"[2]"的形式，将该部分去掉
            if (Regex.IsMatch(name, regExString))
            {
                //将名称中的数组去掉
                variableTag.Name = Regex.Replace(name, regExString, "");
                Regex r = new Regex(regExString);
                MatchCollection m = r.Matches(name);
                foreach (Match ma in m)
                {
                    stringLen = Convert.ToInt32(ma.Groups[1].Value);
                }
                //当变量名显示为ab[128]时，将名称改为ab,将stringLen标记为128，IsArray标记为True

                if (variableTag.DataType != "STRING")//因为这里返回的是1，所以STRING是特例
                {
                    // A STRING name index such as "s[4]" becomes length 3 with no array; other
                    // types become an array 0..n.
                    IsArray = true;
                }
                else
                {
                    stringLen--;
                }

            }
            #endregion


            #endregion


            #region 处理结束标记的标签类型
            //标记未最后一层，根据每个类型进行区分
            if (lastLevel)
            {
                #region 如果类型是包含".."的情况下(1组)
                // On the last segment the DataType text supplies the type and length as in the
                // other builders, and a range keeps only its upper bound.
                if (dataType.Contains(".."))
                {
                    foreach (Match ma in Regex.Matches(dataType, regExRangeMatch))
                    {
                        string strDataType = ma.Groups["char"].Value;
                        int.Parse(ma.Groups["num1"].Value);
                        stringLen = int.Parse(ma.Groups["num2"].Value);
                        variableTag.DataType = strDataType;
                        IsArray = true;
                        //当标签类型是数据范围[128 .. 149]时，只取前面的类型
                    }
                }
                #endregion
                #region 如果类型结尾包含"["，比如(INT[1]/CHAR[60])
                else if (dataType.Contains("["))
                {
                    if (Regex.IsMatch(dataType, regExArrayMatch))
                    {
                        MatchCollection arrayMatches = Regex.Matches(dataType, regExArrayMatch);
                        if (arrayMatches.Count > 0)
                        {
                            foreach (Match ma in arrayMatches)
                            {
                                string strDataType = ma.Groups["char"].Value;
                                int.Parse(ma.Groups["num"].Value);
                                stringLen = int.Parse(ma.Groups["num"].Value);
                                variableTag.DataType = strDataType;
                                if (variableTag.DataType != "STRING")
                                {
                                    IsArray = true;
                                }
                                else
                                {
                                    stringLen--;
                                }
                                //当标签类型是数据范围[128]时，只取前面的类型
                            }
                        }
                        else 
                        {
                            if (Regex.IsMatch(dataType, @"\.{2}") && Regex.IsMatch(dataType, @"\.{2}"))
                            {
                                MatchCollection _C = Regex.Matches(dataType, "([a-zA-Z]+)|(\\d+)");
                                string boundsText = "";
                                for (var i = 0; i < _C.Count; i++)
                                {
                                    if (i == 0)
                                    {
                                        variableTag.DataType = _C[i].Value;
                                    }
                                    else boundsText += string.Format("{0},", _C[i]);
                                }
                                boundsText = boundsText.TrimEnd(',');
                                var bounds = boundsText.Split(',');
                                for (var i = 0; i < bounds.Length; i += 2)
                                {
                                    var arrayDimInf = new ArrayDimInfo();
                                    arrayDimInf.ArrStart = int.Parse(bounds[i]);
                                    arrayDimInf.ArrEnd = int.Parse(bounds[i + 1]);
                                    arrayDims.Add(arrayDimInf);
                                }
                                IsStringArray = true;
                            }
                           
                        }
                    }
                }
                #endregion
                #region 如果类型是包含"("
                else if (dataType.Contains("("))
                {
                    if (Regex.IsMatch(dataType, regExStringMatch))
                    {
                        MatchCollection stringMatches = Regex.Matches(dataType, regExStringMatch);
                        foreach (Match ma in stringMatches)
                        {
                            string strDataType = ma.Groups["char"].Value;
                            stringLen = Convert.ToInt32(ma.Groups[1].Value);
                            variableTag.DataType = strDataType;
                            if (variableTag.DataType != "STRING")
                            {
                                IsArray = true;
                            }
                            else
                            {
                                stringLen--;
                            }
                        }
                    }
                }
                #endregion

            }
            else
            {
                variableTag.DataType = dataType;
            }

            variableTag.StringLength = stringLen;
            if (variableTag.StringLength == 0)
            {
                variableTag.StringLength -= 1;

            }
            // A STRING node is reduced once more after the zero check. A last segment typed
            // "STRING[32]" therefore ends with StringLength 30, and a STRING without a length ends
            // at -2.
            if (variableTag.DataType == "STRING")
            {
                variableTag.StringLength -= 1;
                stringLen--;
            }

            // Dimensions are built from stringLen after all reductions; an "INT[10]" last segment
            // gives 0..10.
            if (IsStringArray)
            {
                variableTag.ArrayDims = new List<ArrayDimInfo>();
                variableTag.ArrayDims = arrayDims;
            }
            else if (IsArray)
            {
                variableTag.ArrayDims = new List<ArrayDimInfo>();
                ArrayDimInfo arrayDimInfo = new ArrayDimInfo();
                arrayDimInfo.ArrStart = 0;
                arrayDimInfo.ArrEnd = stringLen;
                variableTag.ArrayDims = new List<ArrayDimInfo>();
                variableTag.ArrayDims.Add(arrayDimInfo);
            }
            #endregion
            // An existing sibling with the same trimmed name takes this row's length and first
            // dimension end outright, so the last row wins. Its child list is returned instead of
            // the new node's.
            var index = variableTagNodes.FindIndex(x => x.Name.Trim() == variableTag.Name.Trim());
            if (index != -1)
            {
                if (variableTagNodes[index].StringLength != stringLen)
                {
                    variableTagNodes[index].StringLength = stringLen;
                    if (variableTagNodes[index].ArrayDims?.FirstOrDefault() != null)
                    {
                        variableTagNodes[index].ArrayDims.FirstOrDefault().ArrEnd = stringLen;
                    }
                }
                if (variableTagNodes[index].SubVariableTags == null)
                {
                    variableTagNodes[index].SubVariableTags = new List<VariableTagNode>();
                }

                return variableTagNodes[index].SubVariableTags;
            }
            else
            {
                variableTagNodes.Add(variableTag); //将第一个标签加入
                if (variableTag.SubVariableTags == null)
                {
                    variableTag.SubVariableTags = new List<VariableTagNode>();
                }
                return variableTag.SubVariableTags;
            }
        }

        /// <summary>
        /// Builds one member node of a module type and the members beneath it. pname names the
        /// parent, name is the member's OnlyName, and variableTagNodes is a working list that
        /// recursive calls and GetVariableTagNode add to. Rows whose ModuleName equals dataType are
        /// expanded recursively at the end and attached to this node or to the same-named list
        /// entry. The caller attaches the returned node.
        /// </summary>
        private VariableTagNode GetDataVarData(string pname, string name, string dataType, string comment, List<VariableTagNode> variableTagNodes,
            bool lastLevel, List<KEYENCETagModel> txtData)
        {
            #region 正则表达式
            //是否存在数组
            bool IsArray = false;
            //存放字符串标签的字符长度
            int stringLen = 0;
            //是否存在字符串数组
            bool IsStringArray = false;
            List<ArrayDimInfo> arrayDims = new List<ArrayDimInfo>();

            //匹配区间 128 .. 149
            string regExRangeMatch = @"^(?<char>\w+)\[(?<num1>\d+)..(?<num2>\d+)\]$";
            //匹配字符:128 .. 149
            string regExTwoDimMatch = @"^(?<char>\w+)\[(?<num1>\d+).(?<num2>\d+)\]$";
            //匹配字符数组[128]
            string regExArrayMatch = @"^(?<char>\w+)\[(?<num>\d+)\]$";
            //匹配字符串CHAR(31)
            string regExStringMatch = @"^(?<char>\w+)\((\d+)\)$";
            //匹配字母中的数字字母
            string regExString = @"\[(\d+)\]";
            #endregion

            #region 创建标签
            //变量标签
            VariableTagNode variableTag = new VariableTagNode();
            variableTag.Name = name;
            variableTag.DataType = dataType;
            variableTag.Comment = comment;
            variableTag.SubVariableTags = new List<VariableTagNode>();

            #region 如果名称存在"[2]"的形式，将该部分去掉
            //如果名称存在"[2]"的形式，将该部分去掉
            if (Regex.IsMatch(name, regExString))
            {
                //将名称中的数组去掉
                variableTag.Name = Regex.Replace(name, regExString, "");
                // A member "k[5]" is renamed k with bound 5, or 4 for STRING, and flagged as an
                // array for the dimension step further down.
                Regex r = new Regex(regExString);
                MatchCollection m = r.Matches(name);
                foreach (Match ma in m)
                {
                    stringLen = Convert.ToInt32(ma.Groups[1].Value);
                }
                IsArray = true;
                //当变量名显示为ab[128]时，将名称改为ab,将stringLen标记为128，IsArray标记为True
                if (variableTag.DataType == "STRING")
                {
                    stringLen--;
                }
            }
            #endregion
            #region Kb[5].ParaBaseAdd.B[11].B
            else if (name.Contains("."))
            {
                // A dotted member is walked like a dotted tag name: the first segment names this
                // node, and the later segments go through GetVariableTagNode into
                // variableTagNodes.
                string[] omNames = name.Split('.');
                //循环每个名称，判断是否在变量标签已经存在
                List<VariableTagNode> tempSubVarNodes = new List<VariableTagNode>();
                for (var i = 0; i < omNames.Length; i++)
                {
                    string firstTagsNames = "";
                    //整理第一个标签的名称类型
                    if (i == 0)
                    {

                        // A first segment with one index renames the node and immediately gives it
                        // the dimension 0..n and StringLength n. IsArray also drives the dimension
                        // step below, which works against the parent.
                        if (Regex.IsMatch(omNames[i], regExString))
                        {

                            firstTagsNames = Regex.Replace(omNames[i], regExString, "");
                            Regex r = new Regex(regExString);
                            MatchCollection m = r.Matches(omNames[i]);
                            foreach (Match ma in m)
                            {
                                stringLen = Convert.ToInt32(ma.Groups[1].Value);
                            }
                            IsArray = true;
                            variableTag.StringLength = stringLen;
                            if (IsArray)
                            {
                                var dimInfo = new ArrayDimInfo();
                                dimInfo.ArrStart = 0;
                                dimInfo.ArrEnd = stringLen;
                                variableTag.ArrayDims = new List<ArrayDimInfo>();
                                variableTag.ArrayDims.Add(dimInfo);
                            }

                        }
                        else if (Regex.IsMatch(omNames[i], regExTwoDimMatch))
                        {
                            // With two indexes, as in "M[2,3]", the node is renamed M; the
                            // StringLength set here is replaced by the common length step near the
                            // end.
                            arrayDims = new List<ArrayDimInfo>();
                            MatchCollection twoDimMatches = Regex.Matches(omNames[i], regExTwoDimMatch);
                            if (twoDimMatches.Count > 0)
                            {
                                foreach (Match m in twoDimMatches)
                                {
                                    firstTagsNames = m.Groups["char"].Value;
                                    var dimInfo = new ArrayDimInfo();
                                    dimInfo.ArrStart = 0;
                                    dimInfo.ArrEnd = int.Parse(m.Groups["num1"].Value);
                                    arrayDims.Add(dimInfo);
                                    dimInfo = new ArrayDimInfo();
                                    dimInfo.ArrStart = 0;
                                    dimInfo.ArrEnd = int.Parse(m.Groups["num2"].Value);
                                    arrayDims.Add(dimInfo);
                                }
                                variableTag.StringLength = -1;
                            }
                        }
                        else
                        {
                            firstTagsNames = omNames[i];
                        }
                        if (!string.IsNullOrEmpty(firstTagsNames))
                        {
                            variableTag.Name = firstTagsNames;
                        }

                        // Rows whose ModuleName equals the first segment are built recursively
                        // with the same pname and appended to variableTagNodes, not to this node.
                        var data = txtData.Where(x => x.ModuleName == firstTagsNames).ToList();
                        if (data != null && data.Count > 0)
                        {
                            foreach (var item in data)
                            {
                                VariableTagNode variableTag1 = GetDataVarData(pname, item.OnlyName, item.DataType, item.Description, variableTagNodes, lastLevel, txtData);
                                variableTagNodes.Add(variableTag1);
                            }
                        }
                    }
                    else
                    {
                        if (i == omNames.Length - 1)
                        {
                            // lastLevel is a parameter, so once set for the last segment it stays
                            // true for the rest of this call, including the member expansion at
                            // the end.
                            lastLevel = true;
                        }
                        // Later segments are placed by GetVariableTagNode using this node's
                        // DataType, which at this point is still the member's raw type text.
                        var subVariableTag = GetVariableTagNode(omNames[i], variableTag.DataType, comment, variableTagNodes, lastLevel, txtData);
                        // If the working list has no node named pname, the whole working list is
                        // copied under this node. Otherwise the list returned for the segment is
                        // appended to the pname node.
                        var parentIndex = variableTagNodes.FindIndex(x => x.Name == pname);
                        if (parentIndex == -1)
                        {
                            if (variableTag.SubVariableTags == null)
                            {
                                variableTag.SubVariableTags = new List<VariableTagNode>();
                            }

                            variableTag.SubVariableTags.AddRange(variableTagNodes);
                        }
                        else
                        {
                            if (variableTagNodes[parentIndex].SubVariableTags == null)
                            {
                                variableTagNodes[parentIndex].SubVariableTags = new List<VariableTagNode>();
                            }

                            variableTagNodes[parentIndex].SubVariableTags.AddRange(subVariableTag);
                        }
                    }
                }
            }
            else
            {
                // idx2 is -1 when no node named pname is in the list; the members are then added
                // to this node further down.
                int idx2 = variableTagNodes.FindIndex(x => x.Name == pname);

                
                // Members of this member's own type are attached to the pname node only when that
                // node is in the working list. A cached type assigns the stored list, replacing
                // that node's members.
                var data = txtData.Where(x => x.ModuleName == variableTag.DataType).ToList();
                if (idx2 != -1 && data != null && data.Count > 0)
                {
                    //缓存子类型
                    if (CacheModuleNameValuePairs.ContainsKey(variableTag.DataType))
                    {
                        variableTagNodes[idx2].SubVariableTags = CacheModuleNameValuePairs[variableTag.DataType];
                    }
                    else
                    {
                        foreach (var item in data)
                        {
                            // Each member gets name as its parent and a fresh working list; the
                            // filled list is cached under the type text afterwards.
                            var subVariableTag1 = GetDataVarData(name, item.OnlyName, item.DataType, item.Description, new List<VariableTagNode>(), lastLevel, txtData);
                            variableTagNodes[idx2].SubVariableTags.Add(subVariableTag1);
                        }
                        CacheModuleNameValuePairs.Add(variableTag.DataType, variableTagNodes[idx2].SubVariableTags);
                    }


                }
            }
            #endregion

            #endregion

            var index = -1;
            // This dimension step looks up the parent by trimmed pname, not this node. With no
            // parent, this node gets the dimension 0..n; otherwise the end of the parent's first
            // dimension rises to n when larger.
            if (IsArray)
            {
                index = variableTagNodes.FindIndex(x => x.Name.Trim() == pname.Trim());
                if (index == -1)
                {

                    //没有数组的时候给数组赋值
                    variableTag.ArrayDims = new List<ArrayDimInfo>();
                    variableTag.ArrayDims = arrayDims;

                    variableTag.ArrayDims = new List<ArrayDimInfo>();

                    ArrayDimInfo dimInfo = new ArrayDimInfo();
                    dimInfo.ArrStart = 0;
                    dimInfo.ArrEnd = stringLen;
                    variableTag.ArrayDims = new List<ArrayDimInfo>();
                    variableTag.ArrayDims.Add(dimInfo);
                  
                }
                else
                {
                    if (variableTagNodes[index].StringLength != stringLen)
                    {
                        if (variableTagNodes[index].ArrayDims?.FirstOrDefault() != null && variableTagNodes[index].ArrayDims.FirstOrDefault().ArrEnd < stringLen)
                        {


                            if (variableTagNodes[index].ArrayDims?.FirstOrDefault() != null)
                            {
                                variableTagNodes[index].ArrayDims.FirstOrDefault().ArrEnd = stringLen;
                            }

                        }
                    }
                    if (variableTagNodes[index].SubVariableTags == null)
                    {
                        variableTagNodes[index].SubVariableTags = new List<VariableTagNode>();
                    }

                }
            }

            #region 处理结束标记的标签类型
            //标记未最后一层，根据每个类型进行区分
            if (lastLevel)
            {
                // Only when lastLevel is set does the DataType text decide the final type and
                // length, using the same rules as GetVariableTagNode; dimensions are already fixed
                // by this point.
                string dataType2 = variableTag.DataType;
                #region 如果类型是包含".."的情况下(1组)
                if (dataType2.Contains(".."))
                {
                    foreach (Match ma in Regex.Matches(dataType2, regExRangeMatch))
                    {
                        string strDataType = ma.Groups["char"].Value;
                        int.Parse(ma.Groups["num1"].Value);
                        stringLen = int.Parse(ma.Groups["num2"].Value);
                        variableTag.DataType = strDataType;
                        IsArray = true;
                        //当标签类型是数据范围[128 .. 149]时，只取前面的类型
                    }
                }
                #endregion
                #region 如果类型结尾包含"["，比如(INT[1]/CHAR[60])
                else if (dataType2.Contains("["))
                {
                    if (Regex.IsMatch(dataType2, regExArrayMatch))
                    {
                        MatchCollection arrayMatches = Regex.Matches(dataType2, regExArrayMatch);
                        if (arrayMatches.Count > 0)
                        {
                            foreach (Match ma in arrayMatches)
                            {
                                string strDataType = ma.Groups["char"].Value;
                                int.Parse(ma.Groups["num"].Value);
                                stringLen = int.Parse(ma.Groups["num"].Value);
                                variableTag.DataType = strDataType;
                                if (variableTag.DataType != "STRING")
                                {
                                    IsArray = true;
                                }
                                else
                                {
                                    stringLen--;
                                }
                                //当标签类型是数据范围[128]时，只取前面的类型
                            }
                        }
                        else
                        {
                            if (Regex.IsMatch(dataType2, @"\.{2}") && Regex.IsMatch(dataType2, @"\.{2}"))
                            {
                                MatchCollection _C = Regex.Matches(dataType2, "([a-zA-Z]+)|(\\d+)");
                                string boundsText = "";
                                for (var i = 0; i < _C.Count; i++)
                                {
                                    if (i == 0)
                                    {
                                        variableTag.DataType = _C[i].Value;
                                    }
                                    else boundsText += string.Format("{0},", _C[i]);
                                }
                                boundsText = boundsText.TrimEnd(',');
                                var bounds = boundsText.Split(',');
                                for (var i = 0; i < bounds.Length; i += 2)
                                {
                                    var arrayDimInf = new ArrayDimInfo();
                                    arrayDimInf.ArrStart = int.Parse(bounds[i]);
                                    arrayDimInf.ArrEnd = int.Parse(bounds[i + 1]);
                                    arrayDims.Add(arrayDimInf);
                                }
                                IsStringArray = true;
                            }

                        }
                    }
                }
                #endregion
                #region 如果类型是包含"("
                else if (dataType2.Contains("("))
                {
                    if (Regex.IsMatch(dataType2, regExStringMatch))
                    {
                        MatchCollection stringMatches = Regex.Matches(dataType2, regExStringMatch);
                        foreach (Match ma in stringMatches)
                        {
                            string strDataType = ma.Groups["char"].Value;
                            stringLen = Convert.ToInt32(ma.Groups[1].Value);
                            variableTag.DataType = strDataType;
                            if (variableTag.DataType != "STRING")
                            {
                                IsArray = true;
                            }
                            else
                            {
                                stringLen--;
                            }
                        }
                    }
                }
                #endregion

            }
            else
            {
                // Without lastLevel the raw type text is kept; "INT[10]" is not split.
                variableTag.DataType = dataType;
            }



            // StringLength is set again here, replacing any value from the dotted branch; 0
            // becomes -1 as elsewhere.
            variableTag.StringLength = stringLen;
            if (variableTag.StringLength == 0)
            {
                variableTag.StringLength -= 1;

            }
            if (variableTag.SubVariableTags == null)
            {
                variableTag.SubVariableTags = new List<VariableTagNode>();
            }

            // Members of this node's type are matched on the original dataType argument, not on
            // the parsed type, and expanded recursively with the same working list. The node is
            // looked up by name once, before the loop. Members go to the listed node when one
            // exists and to this node otherwise.
            var datas= txtData.Where(x => x.ModuleName == dataType);
            if (datas != null )
            {
                var nodeIndex = variableTagNodes.FindIndex(x => x.Name == variableTag.Name);

                foreach (var item in datas)
                {
                    var subVariableTag = GetDataVarData(name, item.OnlyName, item.DataType, item.Description, variableTagNodes, lastLevel, txtData);
                    if (nodeIndex == -1)
                    {
                        variableTag.SubVariableTags.Add(subVariableTag);
                    }
                    else
                    {
                        variableTagNodes[nodeIndex].SubVariableTags.Add(subVariableTag);
                    }
                }
            }

            // The caller attaches the returned node. Nodes placed into variableTagNodes along the
            // way stay reachable only through that list.
            return variableTag;
        }


        #endregion
        #endregion
        #endregion
    }
}
