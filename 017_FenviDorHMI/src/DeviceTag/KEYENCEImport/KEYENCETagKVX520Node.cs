/*
 * Turns imported tag rows into a tree of KEYENCETagInfo and VariableTagNode objects for one
 * device. TxtConvertVariables removes the first row, splits the rest into batches of 5000 and runs
 * ProcessBatch on each batch under one lock, while a wait dialog shows progress. ProcessBatch
 * finds each row's base type and drops rows whose type is neither a device register name nor a
 * module of the batch. It then builds a flat tag through GetOmronTagInfo, or follows a dotted name
 * segment by segment through GetVariableTagNode, which expands module types through
 * GetDataVarData. Results, error text and two type caches live in instance fields that these
 * methods share.
 */
using FenviDor.HMIWizard;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.DeviceTag.KEYENCEImport;
using FenviDor.Hmi.Services;
using FenviDor.Services.Fs;
using FenviDor.HMIWizard.Configurations;
using FenviDor.HMIWizard.Configurations.VariableTag;
using FenviDor.Models.HMI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using FenviDor.Hmi.DeviceTag.KEYENCEImport.KEYENCETagHelper;

namespace FenviDor.Hmi.DeviceTag.KEYENCEImport
{
    /// <summary>
    /// Each call of TxtConvertVariables resets every field, so one instance holds the results of
    /// one import at a time, and the returned list is the instance's own field rather than a copy.
    /// </summary>
    public class KEYENCETagKVX520Node
    {
        /// <summary>
        /// Collects one line per failed row, made of the raw row name, a colon and the exception
        /// message. It is cleared at the start of each TxtConvertVariables call and appended to
        /// from ProcessBatch while batchLock is held.
        /// </summary>
        public string Message { get; set; }
        //保存处理过的数据/数据优化
        Dictionary<string, List<VariableTagNode>> CacheVatTagNode = new Dictionary<string, List<VariableTagNode>>();
        /// <summary>
        /// Maps a module type name to the member list built for the first node of that type.
        /// GetVariableTagNode and GetDataVarData hand that same list instance to later nodes of the
        /// type, so a change to one node's members shows under every node of that module type.
        /// </summary>
        Dictionary<string, List<VariableTagNode>> CacheModuleNameValuePairs = new Dictionary<string, List<VariableTagNode>>();
        /// <summary>
        /// Read only through ContainsKey, so it acts as a set of basic type names: the keys are the
        /// register names from the device's Ethernet PLC configuration.
        /// </summary>
        Dictionary<string, string> defaultDataType = new Dictionary<string, string>();

        /// <summary>
        /// ProcessBatch appends top-level tags here and merges dotted rows into existing entries by
        /// stripped name; TxtConvertVariables returns this same instance.
        /// </summary>
        List<KEYENCETagInfo> omronTagInfos = new List<KEYENCETagInfo>();
        /// <summary>
        /// Held for each whole ProcessBatch call, so batches run one after another even though each
        /// has its own thread. This also keeps omronTagInfos, Message and both caches from being
        /// changed by two batches at once.
        /// </summary>
        private readonly object batchLock = new object();
        /// <summary>
        /// Converts the rows for the device with id deviceId and returns the collected tags; msg
        /// only becomes the wait dialog caption. The call blocks until every batch thread has
        /// joined. txtData must hold at least one row, because its first row is removed from the
        /// caller's own list before batching.
        /// </summary>
        public List<KEYENCETagInfo> TxtConvertVariables(List<KEYENCETagModel> txtData, Guid deviceId, string msg)
        {
            // State from an earlier import is dropped here. defaultDataType stays empty when the
            // device is not found or its configuration is not an EthernetPLCConfig, and then only
            // rows typed with a module name of the same batch pass the type check in ProcessBatch.
            defaultDataType = new Dictionary<string, string>();
            CacheModuleNameValuePairs = new Dictionary<string, List<VariableTagNode>>();
            Message = string.Empty;
            var config = HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetDeviceByDeviceId(deviceId);
            if (config != null)
            {
                var plcConfig = config.GetConfiguration();
                if (plcConfig is EthernetPLCConfig ethernetPLCConfig)
                {
                    // Distinct register names become the keys, so two registers with one name give
                    // a single key and ToDictionary does not throw on them. Each value is the
                    // first register's name and is never read; with no registers the value
                    // selector is never called and the dictionary is empty.
                    defaultDataType = ethernetPLCConfig.Registers.Select(x => x.Name.ToString()).Distinct().ToDictionary(key => key, Value => ethernetPLCConfig.Registers.FirstOrDefault().Name);
                }
            }

            // Reset right before batching, so the list returned at the end holds only tags from
            // this call.
            CacheVatTagNode = new Dictionary<string, List<VariableTagNode>>();
            omronTagInfos = new List<KEYENCETagInfo>();
            string caption = msg;
            // The dialog is disposed when the using block ends, which is only after every thread
            // has joined; its Progress is moved from 0 toward 1 by the join loop below.
            using (IProgressMonitor monitor = AsynchronousWaitDialog.ShowWaitDialog(caption, false, false))
            {


                monitor.Progress = 0;

                List<Thread> list = new List<Thread>();

                // Rows per thread; the last batch takes whatever is left.
                int batchSize = 5000; // 每个线程处理的数据量
                // Removes the first row from the caller's list itself. An empty list makes
                // RemoveAt throw ArgumentOutOfRangeException, which is not caught in this method.
                txtData.RemoveAt(0);
                // Rounds up so a partial last batch still gets a thread: 12001 rows give 2.4,
                // rounded to 3 threads covering rows 0-4999, 5000-9999 and 10000-12000. With no
                // rows left, no thread starts and an empty list comes back.
                int threadCount = (int)Math.Ceiling((double)txtData.Count / batchSize); // 计算线程数量
                for (int i = 0; i < threadCount; i++)
                {
                    // The lookup methods read the field, not the argument passed to ProcessBatch,
                    // and this loop assigns a new dictionary to the field on the calling thread
                    // while threads started in earlier iterations may already be running.
                    CacheModuleNameValuePairs = new Dictionary<string, List<VariableTagNode>>();
                    int startIndex = i * batchSize;
                    // endIndex is clamped to the row count, so the last range may be shorter than
                    // batchSize; GetRange then builds a new list per batch, holding the same row
                    // objects.
                    int endIndex = Math.Min(startIndex + batchSize, txtData.Count);

                    // 创建当前批次的数据
                    List<KEYENCETagModel> batch = txtData.GetRange(startIndex, endIndex - startIndex);

                    // batch is declared inside the loop, so each lambda captures its own batch.
                    // Since the whole call runs inside the lock, only one ProcessBatch runs at a
                    // time, and the order between batches depends on which thread takes the lock
                    // first.
                    Thread thread = new Thread(() =>
                    {
                        lock (batchLock)
                        {
                            // The field is read when the thread runs, inside the lock;
                            // ProcessBatch replaces its parameter with a new dictionary at once,
                            // so the caching in the other methods goes through the field.
                            ProcessBatch(batch, defaultDataType, CacheModuleNameValuePairs);
                        }
                    });
                    list.Add(thread);
                    thread.Start();
                }




                int progress = 0;
                foreach (Thread item in list)
                {
                    // Progress is set before each Join, so it reports the share of threads already
                    // joined: with 3 threads it shows 0, 1/3 and 2/3, and never reaches 1 inside
                    // this loop.
                    monitor.Progress = (double)progress / list.Count;
                    progress++;
                    item.Join();
                }
            }
            // Clear empties only the dictionaries; the tag trees in omronTagInfos still reference
            // the cached child lists, which keep their members.
            CacheVatTagNode.Clear();
            CacheModuleNameValuePairs.Clear();
            return omronTagInfos;
        }

        /// <summary>
        /// Processes the rows of one batch in order and adds top-level tags to omronTagInfos. Every
        /// lookup of module or type rows searches only txtData, which is this batch, so a module
        /// defined in a different batch is not found. An exception from any row is caught and
        /// recorded in Message, and the loop goes on with the next row.
        /// </summary>
        private void ProcessBatch(List<KEYENCETagModel> txtData, Dictionary<string, string> defaultDataType, Dictionary<string, List<VariableTagNode>> CacheModuleNameValuePairs)
        {
            // The argument is replaced here, so this method keeps no module cache of its own;
            // GetVariableTagNode and GetDataVarData use the field.
            CacheModuleNameValuePairs = new Dictionary<string, List<VariableTagNode>>();
            // Captures the type before a bracketed pair of bounds: INT[0..9] gives INT, 0 and 9.
            // The two dots are unescaped and match any two characters, but the pattern is only
            // tried on text that contains '..'.
            string regExRangeMatch = @"^(?<char>\w+)\[(?<num1>\d+)..(?<num2>\d+)\]$";
            string regExArrayMatch = @"^(?<char>\w+)\[(?<num>\d+)\]$";
            // Matches forms such as STRING(32), capturing the name before the parenthesis and, in
            // group 1, the count inside it.
            string regExStringMatch = @"^(?<char>\w+)\((\d+)\)$";
            // Finds a single bracketed index anywhere in a name segment, so Arr[5] gives 5 and
            // Regex.Replace with it turns Arr[5] into Arr.
            string regExString = @"\[(\d+)\]";
            // Two bounds in one bracket with any one character between them, so Tbl[3,4] gives
            // Tbl, 3 and 4.
            string regext = "^(?<char>\\w+)\\[(?<num1>\\d+).(?<num2>\\d+)\\]$";
            for (int i = 0; i < txtData.Count; i++)
            {
                try
                {
                    // Set when the first name segment carries two bounds, so an existing top-level
                    // tag has its dimension list replaced rather than its single bound updated.
                    bool moreArr = false;
                    List<ArrayDimInfo> arrayDimInfos = new List<ArrayDimInfo>();
                    // Holds the last index read from the first name segment and stays 0 when that
                    // segment has none.
                    int byteSizeByStringLen = 0;
                    KEYENCETagInfo omronTagInfo = new KEYENCETagInfo();
                    omronTagInfo.SubVariableTags = new List<VariableTagNode>();
                    omronTagInfo.Name = txtData[i].Name;
                    omronTagInfo.DataType = txtData[i].DataType;

                    var name = txtData[i].Name;
                    var dataType = txtData[i].DataType;
                    // Base type used only for the type check below; the tag's own DataType keeps
                    // the raw text of the row.
                    string omronTagInfoDataType = dataType;
                    // The branches strip an array, range or length suffix: INT[0..9], INT[10] and
                    // STRING(32) give INT, INT and STRING. Text that fits none of them keeps the
                    // whole string, which is how a plain module name reaches the check.
                    if (dataType.Contains(".."))
                    {
                        MatchCollection rangeMatches = Regex.Matches(dataType, regExRangeMatch);
                        if (rangeMatches.Count > 0)
                        {
                            foreach (Match match in rangeMatches)
                            {
                                string dtype = match.Groups["char"].Value;
                                omronTagInfoDataType = dtype;
                            }
                        }
                        else if (Regex.IsMatch(dataType, @"\.{2}") && Regex.IsMatch(dataType, @"\.{2}"))
                        {
                            // Reached when the range does not fit the single-pair pattern, such as
                            // INT[0..3,0..4]; the tokens are INT, 0, 3, 0 and 4, and only the
                            // first, the letters, is kept here.
                            MatchCollection typeAndBoundMatches = Regex.Matches(dataType, @"([a-zA-Z]+)|(\d+)");
                            for (int j = 0; j < typeAndBoundMatches.Count; j++)
                            {
                                if (j == 0)
                                {
                                    omronTagInfoDataType = typeAndBoundMatches[j].Value;
                                }
                            }
                        }
                    }
                    else if (dataType.Contains("["))
                    {
                        if (Regex.IsMatch(dataType, regExArrayMatch))
                        {
                            MatchCollection arrayMatches = Regex.Matches(dataType, regExArrayMatch);
                            foreach (Match match in arrayMatches)
                            {
                                string dtype = match.Groups["char"].Value;
                                omronTagInfoDataType = dtype;
                            }
                        }
                    }
                    else if (dataType.Contains("("))
                    {
                        if (Regex.IsMatch(dataType, regExStringMatch))
                        {
                            MatchCollection stringMatches = Regex.Matches(dataType, regExStringMatch);
                            foreach (Match match in stringMatches)
                            {
                                string dtype = match.Groups["char"].Value;
                                omronTagInfoDataType = dtype;
                            }
                        }
                    }

                    // A row goes on when its base type is a register name of the device or when
                    // some row of this batch has that base type as its ModuleName; every other row
                    // is skipped without a Message entry.
                    if (!defaultDataType.ContainsKey(omronTagInfoDataType))
                    {
                        var all = txtData.Where(x => x.ModuleName == omronTagInfoDataType).FirstOrDefault();
                        if (all == null)
                        {
                            continue;
                        }
                    }




                    // A dotted name such as Arr[5].Member.Val is built as a path: the first
                    // segment selects or creates a top-level tag, and each later segment goes one
                    // level deeper through GetVariableTagNode.
                    if (name.Contains("."))
                    {
                        var omronTagNames = name.Split('.');
                        var variableTagNodes = new List<VariableTagNode>();
                        for (int j = 0; j < omronTagNames.Length; j++)
                        {
                            string onlyName = "";
                            if (j == 0)
                            {
                                // The single-index pattern is tried before the two-bound one
                                // because the latter's one-character separator would also accept a
                                // plain index of three or more digits, reading x[123] as bounds 1
                                // and 3. All bracketed indexes are removed from the name, and with
                                // several of them the loop keeps the last value.
                                if (Regex.IsMatch(omronTagNames[j], regExString))
                                {
                                    onlyName = Regex.Replace(omronTagNames[j], regExString, "");
                                    Regex reg = new Regex(regExString);
                                    MatchCollection indexMatches = reg.Matches(omronTagNames[j]);
                                    foreach (Match match in indexMatches)
                                    {
                                        byteSizeByStringLen = Convert.ToInt32(match.Groups[1].Value);
                                    }
                                    int regexInt = 1;
                                    omronTagInfo.StringLength = byteSizeByStringLen;
                                    if (regexInt != 0)
                                    {
                                        // An index n becomes one dimension from 0 to n, so Arr[5]
                                        // gives StringLength 5 and dimension 0..5.
                                        ArrayDimInfo arrayDimInfo = new ArrayDimInfo();
                                        arrayDimInfo.ArrStart = 0;
                                        arrayDimInfo.ArrEnd = byteSizeByStringLen;
                                        omronTagInfo.ArrayDims = new List<ArrayDimInfo>();
                                        omronTagInfo.ArrayDims.Add(arrayDimInfo);
                                    }
                                }
                                else if (Regex.IsMatch(omronTagNames[j], regext))
                                {

                                    arrayDimInfos = new List<ArrayDimInfo>();
                                    // Tbl[3,4] gives name Tbl and dimensions 0..3 and 0..4; these
                                    // replace the stored dimensions when the tag already exists.
                                    MatchCollection twoDimMatches = Regex.Matches(omronTagNames[j], regext);
                                    if (twoDimMatches.Count > 0)
                                    {
                                        foreach (Match match in twoDimMatches)
                                        {
                                            onlyName = match.Groups["char"].Value;
                                            ArrayDimInfo dimInfo = new ArrayDimInfo();
                                            dimInfo.ArrStart = 0;
                                            dimInfo.ArrEnd = int.Parse(match.Groups["num1"].Value);
                                            arrayDimInfos.Add(dimInfo);
                                            dimInfo = new ArrayDimInfo();
                                            dimInfo.ArrStart = 0;
                                            dimInfo.ArrEnd = dimInfo.ArrEnd = int.Parse(match.Groups["num2"].Value);
                                            arrayDimInfos.Add(dimInfo);
                                            moreArr = true;
                                        }
                                        // -1 is the same value the other methods give when no
                                        // length was read.
                                        omronTagInfo.StringLength = -1;
                                    }

                                }
                                else
                                {
                                    onlyName = omronTagNames[j];

                                }
                                if (!string.IsNullOrEmpty(onlyName))
                                {
                                    omronTagInfo.Name = onlyName;
                                }
                                // Top-level tags merge by stripped name, so Arr[0].x and Arr[7].x
                                // share one Arr tag. For a single index the most recent row's
                                // value replaces the stored length and first upper bound,
                                // including 0 when the segment has no index, so the result depends
                                // on row order.
                                var existingOmro = omronTagInfos.FindIndex(x => x.Name == omronTagInfo.Name);
                                if (existingOmro != -1)
                                {
                                    if (!moreArr)
                                    {
                                        if (omronTagInfos[existingOmro].StringLength != byteSizeByStringLen)
                                        {
                                            omronTagInfos[existingOmro].StringLength = byteSizeByStringLen;
                                            if ((omronTagInfos[existingOmro].ArrayDims?.FirstOrDefault()) != null)
                                            {
                                                omronTagInfos[existingOmro].ArrayDims.FirstOrDefault().ArrEnd = byteSizeByStringLen;
                                            }

                                        }
                                    }
                                    else
                                    {
                                        // For a two-bound segment the whole dimension list from
                                        // this row replaces the existing one.
                                        omronTagInfos[existingOmro].ArrayDims = arrayDimInfos;
                                    }

                                    if (omronTagInfos[existingOmro].SubVariableTags == null)
                                    {
                                        omronTagInfos[existingOmro].SubVariableTags = new List<VariableTagNode>();
                                    }
                                    // From here variableTagNodes points at the matched tag's child
                                    // list, so the later segments of this row are added beneath
                                    // it.
                                    variableTagNodes = omronTagInfos[existingOmro].SubVariableTags;
                                }
                                else
                                {
                                    // The new tag carries its stripped name and the raw DataType
                                    // of this row; later rows with the same stripped name merge
                                    // into it.
                                    omronTagInfos.Add(omronTagInfo);

                                    if (omronTagInfo.SubVariableTags == null)
                                    {
                                        omronTagInfo.SubVariableTags = new List<VariableTagNode>();
                                    }
                                    variableTagNodes = omronTagInfo.SubVariableTags;
                                }
                            }
                            else
                            {
                                bool lastLevel = false;
                                // Only the final segment has the row's data type parsed for bounds
                                // or length in GetVariableTagNode; earlier segments keep the raw
                                // type text.
                                if (j == omronTagNames.Length - 1)
                                {

                                    lastLevel = true;

                                }
                                // Every segment is passed the row's full DataType, not a type of
                                // its own, so whether GetVariableTagNode takes its module path is
                                // decided once per row. The result becomes the list the next
                                // segment goes into: the node's children on the plain path, the
                                // same list on the module path.
                                variableTagNodes = GetVariableTagNode(omronTagNames[j], txtData[i].DataType, txtData[i].Description, variableTagNodes, lastLevel, txtData);


                            }
                        }
                    }
                    else
                    {
                        // A name without dots becomes a separate top-level tag and is appended
                        // without a name check, so a repeated plain name gives two entries.
                        var tagInfo = GetOmronTagInfo(txtData[i].Name, txtData[i].Description, txtData[i].DataType, defaultDataType, txtData);
                        omronTagInfos.Add(tagInfo);
                    }
                }
                catch (Exception es)
                {
                    // Any exception, such as a bound that is not a number or an odd count of
                    // bounds, is recorded with the raw row name; changes the row already made to
                    // the tree are kept.
                    var name = txtData[i].Name;
                    Message += string.Format("{0}: {1}", name, es.Message) + Environment.NewLine;
                }
            }
        }
        /// <summary>
        /// 获取omronTagInfo
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="comment">描述</param>
        /// <param name="dataTypes">结构体类型</param>
        /// <param name="defaultDataType">基础数据类型</param>
        /// <returns></returns>
        public KEYENCETagInfo GetOmronTagInfo(string name, string comment, string dataTypes, Dictionary<string, string> defaultDataType, List<KEYENCETagModel> txtData)
        {
            // Builds a flat tag from one row. A register name is kept as the type; Type[a..b]
            // gives one dimension 0..b; Type[a..b,c..d] gives one dimension per bound pair;
            // Type[n] or Type(n) gives dimension 0..n, or for STRING a length of n-1 without
            // dimensions; and a name of other rows makes those rows its children.
            bool Arrayregex = false;
            bool Arrayregex1 = false;
            List<ArrayDimInfo> arrayDimInfos = new List<ArrayDimInfo>();
            int byteSizeByStringLen = 0;
            string regExRangeMatch = @"^(?<char>\w+)\[(?<num1>\d+)..(?<num2>\d+)\]$";
            string regExArrayMatch = @"^(?<char>\w+)\[(?<num>\d+)\]$";
            string regExStringMatch = @"^(?<char>\w+)\((\d+)\)$";
            KEYENCETagInfo omronTagInfo = new KEYENCETagInfo();
            omronTagInfo.Name = name;
            omronTagInfo.Comment = comment;
            var dataType = dataTypes;
            // A register type is taken as is, so its StringLength ends at -1 and its dimension
            // list empty.
            if (defaultDataType.ContainsKey(dataType))
            {
                omronTagInfo.DataType = dataType;

            }
            else
            {
                // An empty type returns at once with only Name and Comment set, leaving
                // StringLength at its default and ArrayDims unset.
                if (string.IsNullOrEmpty(dataType))
                {
                    return omronTagInfo;
                }
                if (dataType.Contains(".."))
                {
                    MatchCollection rangeMatches = Regex.Matches(dataType, regExRangeMatch);
                    if (rangeMatches.Count > 0)
                    {
                        foreach (Match match in rangeMatches)
                        {
                            string dtype = match.Groups["char"].Value;
                            string num1 = match.Groups["num1"].Value;
                            string num2 = match.Groups["num2"].Value;
                            // For INT[0..9] this gives DataType INT and length 9, and the single
                            // dimension built below is 0..9; the lower bound is read but not used.
                            omronTagInfo.StringLength = byteSizeByStringLen = Convert.ToInt32(num2);
                            omronTagInfo.DataType = dtype;
                            Arrayregex = true;
                        }
                    }
                    else if (Regex.IsMatch(dataType, @"\.{2}") && Regex.IsMatch(dataType, @"\.{2}"))
                    {
                        // For INT[0..3,0..4] this gives DataType INT, tempStr 0,3,0,4 and the
                        // pairs 0..3 and 0..4. An odd count of numbers, such as INT[0..3,5], reads
                        // past the end of tempStrArray and throws, which ProcessBatch records in
                        // Message.
                        MatchCollection typeAndBoundMatches = Regex.Matches(dataType, @"([a-zA-Z]+)|(\d+)");
                        string tempStr = "";
                        for (int i = 0; i < typeAndBoundMatches.Count; i++)
                        {
                            if (i == 0)
                            {
                                omronTagInfo.DataType = typeAndBoundMatches[i].Value;
                            }
                            else
                            {
                                tempStr = tempStr + $"{typeAndBoundMatches[i]},";
                            }
                        }
                        tempStr = tempStr.TrimEnd(',');
                        string[] tempStrArray = tempStr.Split(',');
                        for (int j = 0; j < tempStrArray.Length; j += 2)
                        {
                            ArrayDimInfo arrayDimInfo = new ArrayDimInfo();
                            arrayDimInfo.ArrStart = Convert.ToInt32(tempStrArray[j]);
                            arrayDimInfo.ArrEnd = Convert.ToInt32(tempStrArray[j + 1]);
                            arrayDimInfos.Add(arrayDimInfo);
                        }
                        Arrayregex1 = true;
                    }

                }
                else if (dataType.Contains("["))
                {
                    if (Regex.IsMatch(dataType, regExArrayMatch))
                    {
                        MatchCollection arrayMatches = Regex.Matches(dataType, regExArrayMatch);
                        foreach (Match match in arrayMatches)
                        {
                            string dtype = match.Groups["char"].Value;
                            // STRING[21] ends with length 20 and no dimension; INT[10] ends with
                            // length 10 and dimension 0..10. The StringLength set here is
                            // overwritten below from byteSizeByStringLen.
                            omronTagInfo.StringLength = byteSizeByStringLen = int.Parse(match.Groups["num"].Value);
                            omronTagInfo.DataType = dtype;
                            if (omronTagInfo.DataType != "STRING")
                            {
                                Arrayregex = true;

                            }
                            else
                            {
                                byteSizeByStringLen--;
                            }
                        }
                    }
                }
                else if (dataType.Contains("("))
                {
                    if (Regex.IsMatch(dataType, regExStringMatch))
                    {
                        MatchCollection stringMatches = Regex.Matches(dataType, regExStringMatch);
                        foreach (Match match in stringMatches)
                        {
                            string dtype = match.Groups["char"].Value; //其他类型
                            omronTagInfo.DataType = dtype;
                            // Group 1 is the count inside the parentheses: STRING(32) ends with
                            // length 31, and INT(4) with length 4 and dimension 0..4.
                            byteSizeByStringLen = Convert.ToInt32(match.Groups[1].Value);
                            if (omronTagInfo.DataType != "STRING")
                            {
                                Arrayregex = true;
                            }
                            else
                            {
                                byteSizeByStringLen--;
                            }
                        }
                    }

                }
                else
                {
                    // A bare type name is expanded when rows exist whose Name equals it.
                    // ProcessData builds those rows as children, and the list is cached under the
                    // type name, so later tags of the same type in this batch share the instance.
                    var temstrList = txtData.Where(x => x.Name == dataType).ToList();
                    if (temstrList.Count > 0)
                    {
                        List<VariableTagNode> variableTagNodes = new List<VariableTagNode>();
                        if (CacheVatTagNode.ContainsKey(dataType))
                        {
                            variableTagNodes = CacheVatTagNode[dataType];
                        }
                        else
                        {
                            variableTagNodes = ProcessData(txtData, defaultDataType, dataType);
                            CacheVatTagNode.Add(dataType, variableTagNodes);
                        }
                        omronTagInfo.SubVariableTags = variableTagNodes;
                    }

                }
            }

            // Any earlier dimension list is dropped here and rebuilt from the flags set above.
            omronTagInfo.ArrayDims = new List<ArrayDimInfo>();
            omronTagInfo.StringLength = byteSizeByStringLen;
            // A length of 0 becomes -1, so a tag with nothing read ends at -1; STRING(1) also ends
            // at -1, since 1 minus 1 is 0.
            if (omronTagInfo.StringLength == 0)
            {
                omronTagInfo.StringLength = omronTagInfo.StringLength - 1;
            }
            // Bound pairs keep their own start and end values, while a single bound n gives one
            // dimension starting at 0.
            if (Arrayregex1 == true)
            {
                omronTagInfo.ArrayDims = new List<ArrayDimInfo>();
                omronTagInfo.ArrayDims = arrayDimInfos;
            }
            else if (Arrayregex == true)
            {
                ArrayDimInfo arrayDimInfo = new ArrayDimInfo();
                arrayDimInfo.ArrStart = 0;
                arrayDimInfo.ArrEnd = byteSizeByStringLen;
                omronTagInfo.ArrayDims = new List<ArrayDimInfo>();
                omronTagInfo.ArrayDims.Add(arrayDimInfo);
            }
            return omronTagInfo;
        }

        /// <summary>
        /// Builds child nodes for a type name from the rows whose Name equals it, one node per row,
        /// typed by the same rules as GetOmronTagInfo; rows with an empty type are left out. A
        /// child whose type is again a row name recurses with no cache and no depth limit, so type
        /// rows must not lead back to themselves.
        /// </summary>
        private static List<VariableTagNode> ProcessData(List<KEYENCETagModel> txtData, Dictionary<string, string> defaultDataType, string dataType)
        {
            string regExRangeMatch = @"^(?<char>\w+)\[(?<num1>\d+)..(?<num2>\d+)\]$";
            string regExArrayMatch = @"^(?<char>\w+)\[(?<num>\d+)\]$";
            string regExStringMatch = @"^(?<char>\w+)\((\d+)\)$";

            var temList = txtData.Where(x => x.Name == dataType).ToList();
            List<VariableTagNode> variableTags = new List<VariableTagNode>();
            if (temList.Count > 0)
            {
                foreach (var item in temList)
                {
                    bool Arrayregex = false;
                    int byteSizeByStringLen = 0;
                    bool Arrayregex1 = false;
                    List<ArrayDimInfo> arrayDimInfos = new List<ArrayDimInfo>();
                    VariableTagNode variableTag = new VariableTagNode();
                    variableTag.SubVariableTags = new List<VariableTagNode>();
                    variableTag.Name = item.Name;
                    variableTag.Comment = item.Description;
                    var dataTypes = item.DataType;
                    // A register type is kept as it is and ends with length -1 and no dimensions.
                    if (defaultDataType.ContainsKey(dataTypes))
                    {
                        variableTag.DataType = dataTypes;
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(dataTypes))
                        {
                            continue;
                        }
                        if (dataTypes.Contains(".."))
                        {
                            MatchCollection rangeMatches = Regex.Matches(dataTypes, regExRangeMatch);
                            if (rangeMatches.Count > 0)
                            {
                                foreach (Match match in rangeMatches)
                                {
                                    string dtype = match.Groups["char"].Value;
                                    string num1 = match.Groups["num1"].Value;
                                    string num2 = match.Groups["num2"].Value;
                                    // Only the upper bound is kept, so INT[2..9] gives length 9
                                    // and one dimension 0..9.
                                    byteSizeByStringLen = Convert.ToInt32(num2);
                                    variableTag.DataType = dtype;
                                    Arrayregex = true;
                                }
                            }
                            else if (Regex.IsMatch(dataTypes, @"\.{2}"))
                            {
                                // Several bound pairs, as in INT[0..3,0..4], each become a
                                // dimension; an odd count of numbers throws and ends the whole row
                                // in ProcessBatch.
                                MatchCollection typeAndBoundMatches = Regex.Matches(dataTypes, @"([a-zA-Z]+)|(\d+)");
                                string tempStr = "";
                                for (int i = 0; i < typeAndBoundMatches.Count; i++)
                                {
                                    if (i == 0)
                                    {
                                        variableTag.DataType = typeAndBoundMatches[i].Value;
                                    }
                                    else
                                    {
                                        tempStr = tempStr + $"{typeAndBoundMatches[i]},";
                                    }
                                }
                                tempStr = tempStr.TrimEnd(',');
                                string[] tempStrArray = tempStr.Split(',');
                                for (int j = 0; j < tempStrArray.Length; j += 2)
                                {
                                    ArrayDimInfo arrayDimInfo = new ArrayDimInfo();
                                    arrayDimInfo.ArrStart = Convert.ToInt32(tempStrArray[j]);
                                    arrayDimInfo.ArrEnd = Convert.ToInt32(tempStrArray[j + 1]);
                                    arrayDimInfos.Add(arrayDimInfo);
                                }
                                Arrayregex1 = true;
                            }

                        }
                        else if (dataTypes.Contains("["))
                        {
                            if (Regex.IsMatch(dataTypes, regExArrayMatch))
                            {
                                MatchCollection arrayMatches = Regex.Matches(dataTypes, regExArrayMatch);
                                foreach (Match match in arrayMatches)
                                {
                                    string dtype = match.Groups["char"].Value;
                                    // INT[10] gives dimension 0..10; STRING[21] gives length 20
                                    // and no dimension.
                                    byteSizeByStringLen = int.Parse(match.Groups["num"].Value);
                                    variableTag.DataType = dtype;
                                    if (variableTag.DataType != "STRING")
                                    {
                                        Arrayregex = true;
                                    }
                                    else
                                    {
                                        byteSizeByStringLen--;
                                    }
                                }
                            }
                        }
                        else if (dataTypes.Contains("("))
                        {
                            if (Regex.IsMatch(dataTypes, regExStringMatch))
                            {
                                MatchCollection stringMatches = Regex.Matches(dataTypes, regExStringMatch);
                                foreach (Match match in stringMatches)
                                {
                                    string dtype = match.Groups["char"].Value;
                                    // STRING(32) gives length 31; any other name with a count,
                                    // such as INT(4), gives dimension 0..4.
                                    byteSizeByStringLen = Convert.ToInt32(match.Groups[1].Value);
                                    variableTag.DataType = dtype;
                                    if (variableTag.DataType != "STRING")
                                    {
                                        Arrayregex = true;
                                    }
                                    else
                                    {
                                        byteSizeByStringLen--;
                                    }
                                }
                            }

                        }
                        else
                        {
                            var temstrList = txtData.Where(x => x.Name == dataTypes).ToList();
                            if (temstrList.Count > 0)
                            {
                                // Nested types recurse directly and are not stored in
                                // CacheVatTagNode, so each occurrence is built again.
                                var subVariableTags = ProcessData(txtData, defaultDataType, dataTypes);
                                variableTag.SubVariableTags = subVariableTags;

                            }

                        }
                    }
                    variableTag.StringLength = byteSizeByStringLen;
                    // As in GetOmronTagInfo, a length of 0 is stored as -1.
                    if (variableTag.StringLength == 0)
                    {
                        variableTag.StringLength = variableTag.StringLength - 1;
                    }
                    // Bound pairs become the dimension list as parsed; a single bound n gives one
                    // dimension 0..n.
                    if (Arrayregex1 == true)
                    {
                        variableTag.ArrayDims = new List<ArrayDimInfo>();
                        variableTag.ArrayDims = arrayDimInfos;
                    }
                    else if (Arrayregex == true)
                    {
                        variableTag.ArrayDims = new List<ArrayDimInfo>();
                        ArrayDimInfo arrayDimInfo = new ArrayDimInfo();
                        arrayDimInfo.ArrStart = 0;
                        arrayDimInfo.ArrEnd = byteSizeByStringLen;
                        variableTag.ArrayDims = new List<ArrayDimInfo>();
                        variableTag.ArrayDims.Add(arrayDimInfo);
                    }
                    variableTags.Add(variableTag);

                }

            }
            return variableTags;
        }

        /// <summary>
        /// 获取VariableTagNode
        /// </summary>
        /// <param name="name">标签 名称</param>
        /// <param name="dataType">结构体类型</param>
        /// <param name="comment">标签 注释</param>
        /// <param name="variableTagNodes">变量 节点</param>
        /// <param name="lastLevel">是否是最后一层 </param>
        /// <returns></returns>
        public List<VariableTagNode> GetVariableTagNode(string name, string dataType, string comment, List<VariableTagNode> variableTagNodes, bool lastLevel, List<KEYENCETagModel> txtData)
        {

            // Adds or finds the node for one later segment of a dotted name in variableTagNodes
            // and returns the list the next segment goes into. When no row has the row type as its
            // ModuleName, the segment becomes a plain node and its child list is returned;
            // otherwise the module path further down builds the node, fills its members from the
            // module rows and returns variableTagNodes itself.
            if (!txtData.Any(x => x.ModuleName == dataType))
            {
                int byteSizeByStringLenRm = 0;

                bool ArrayregexRm = false;
                bool Arrayregex1 = false;
                List<ArrayDimInfo> arrayDimInfos = new List<ArrayDimInfo>();
                string regExRangeMatch = @"^(?<char>\w+)\[(?<num1>\d+)..(?<num2>\d+)\]$";
                string regExArrayMatch = @"^(?<char>\w+)\[(?<num>\d+)\]$";
                string regExStringMatch = @"^(?<char>\w+)\((\d+)\)$";
                string regExString = @"\[(\d+)\]";
                VariableTagNode variableTag = new VariableTagNode();
                variableTag.Name = name;
                variableTag.DataType = dataType;
                variableTag.Comment = comment;
                // A single index is stripped from the name and kept as the bound; with several
                // indexes the last wins, and a node whose raw type is exactly STRING takes n-1.
                if (Regex.IsMatch(name, regExString))
                {
                    variableTag.Name = Regex.Replace(name, regExString, "");
                    Regex reg = new Regex(regExString);
                    MatchCollection indexMatches = reg.Matches(name);
                    foreach (Match match in indexMatches)
                    {
                        byteSizeByStringLenRm = Convert.ToInt32(match.Groups[1].Value);
                    }
                    ArrayregexRm = true;
                    if (variableTag.DataType == "STRING")
                    {
                        byteSizeByStringLenRm--;
                    }



                }
                else
                {
                    // Tried only when no single index matched; the separator is any one character,
                    // so Tbl[3,4] and Tbl[3;4] both give name Tbl with dimensions 0..3 and 0..4.
                    var regExTwoDimMatch = @"^(?<char>\w+)\[(?<num1>\d+).(?<num2>\d+)\]$";
                    if (Regex.IsMatch(name, regExTwoDimMatch))
                    {
                        Regex reg = new Regex(regExTwoDimMatch);
                        MatchCollection twoDimMatches = reg.Matches(name);
                        foreach (Match match in twoDimMatches)
                        {
                            var dtype = match.Groups["char"].Value;
                            var num1 = int.Parse(match.Groups["num1"].Value);
                            var num2 = int.Parse(match.Groups["num2"].Value);
                            ArrayDimInfo arrayDimInfo = new ArrayDimInfo();
                            arrayDimInfo.ArrStart = 0;
                            arrayDimInfo.ArrEnd = int.Parse(match.Groups["num1"].Value);
                            arrayDimInfos.Add(arrayDimInfo);
                            arrayDimInfo = new ArrayDimInfo();
                            arrayDimInfo.ArrStart = 0;
                            arrayDimInfo.ArrEnd = arrayDimInfo.ArrEnd = int.Parse(match.Groups["num2"].Value);
                            arrayDimInfos.Add(arrayDimInfo);
                            variableTag.Name = dtype;
                            Arrayregex1 = true;
                            ArrayregexRm = true;
                        }
                    }

                    // Three bounds need commas: Cube[2,3,4] gives dimensions 0..2, 0..3 and 0..4.
                    // The two-bound pattern cannot match this form, so at most one of the two
                    // blocks fills arrayDimInfos.
                    var regExThreeDimMatch = @"^(?<char>\w+)\[(?<num1>\d+),(?<num2>\d+),(?<num3>\d+)\]$";
                    if (Regex.IsMatch(name, regExThreeDimMatch))
                    {
                        Regex reg = new Regex(regExThreeDimMatch);
                        MatchCollection threeDimMatches = reg.Matches(name);
                        foreach (Match match in threeDimMatches)
                        {
                            var dtype = match.Groups["char"].Value;
                            var num1 = int.Parse(match.Groups["num1"].Value);
                            var num2 = int.Parse(match.Groups["num2"].Value);
                            var num3 = int.Parse(match.Groups["num3"].Value);
                            ArrayDimInfo arrayDimInfo = new ArrayDimInfo();
                            arrayDimInfo.ArrStart = 0;
                            arrayDimInfo.ArrEnd = int.Parse(match.Groups["num1"].Value);
                            arrayDimInfos.Add(arrayDimInfo);
                            arrayDimInfo = new ArrayDimInfo();
                            arrayDimInfo.ArrStart = 0;
                            arrayDimInfo.ArrEnd = arrayDimInfo.ArrEnd = int.Parse(match.Groups["num2"].Value);
                            arrayDimInfos.Add(arrayDimInfo);
                            arrayDimInfo = new ArrayDimInfo();
                            arrayDimInfo.ArrStart = 0;
                            arrayDimInfo.ArrEnd = arrayDimInfo.ArrEnd = int.Parse(match.Groups["num3"].Value);
                            arrayDimInfos.Add(arrayDimInfo);
                            variableTag.Name = dtype;
                            Arrayregex1 = true;
                            ArrayregexRm = true;
                        }
                    }
                }

                int existing = -1;
                // Indexed names merge with a sibling of the same trimmed name; a new node takes
                // dimension 0..n, or the parsed list for two or three bounds.
                if (ArrayregexRm)
                {
                    existing = variableTagNodes.FindIndex(x => x.Name != null && x.Name.Trim() == variableTag.Name.Trim());
                    if (existing == -1)
                    {
                        if (!Arrayregex1)
                        {
                            // Only the last assignment counts: one dimension from 0 to the index.
                            variableTag.ArrayDims = new List<ArrayDimInfo>();
                            variableTag.ArrayDims = arrayDimInfos;
                            variableTag.ArrayDims = new List<ArrayDimInfo>();
                            ArrayDimInfo arrayDimInfo = new ArrayDimInfo();
                            arrayDimInfo.ArrStart = 0;
                            arrayDimInfo.ArrEnd = byteSizeByStringLenRm;
                            variableTag.ArrayDims = new List<ArrayDimInfo>();
                            variableTag.ArrayDims.Add(arrayDimInfo);
                        }
                        else
                        {
                            variableTag.ArrayDims = arrayDimInfos;
                        }



                    }
                    else
                    {
                        // For an existing sibling a single index only grows the first upper bound:
                        // after S.Buf[2].x and S.Buf[7].x the bound is 7, and a later S.Buf[4].x
                        // leaves it at 7. Two or three bounds replace the list outright.
                        if (!Arrayregex1)
                        {
                            if (variableTagNodes[existing].StringLength != byteSizeByStringLenRm)
                            {
                                if ((variableTagNodes[existing].ArrayDims?.FirstOrDefault()) != null && (variableTagNodes[existing].ArrayDims?.FirstOrDefault().ArrEnd) < byteSizeByStringLenRm)
                                {

                                    variableTagNodes[existing].ArrayDims.FirstOrDefault().ArrEnd = byteSizeByStringLenRm;
                                }

                            }
                            if (variableTagNodes[existing].SubVariableTags == null)
                            {
                                variableTagNodes[existing].SubVariableTags = new List<VariableTagNode>();
                            }
                        }
                        else
                        {
                            variableTagNodes[existing].ArrayDims = arrayDimInfos;
                        }
                    }

                }



                // Only the final segment reads bounds or length from the row type; an inner
                // segment keeps the raw type text, suffix included, as its DataType.
                if (lastLevel)
                {
                    if (dataType.Contains(".."))
                    {
                        MatchCollection rangeMatches = Regex.Matches(dataType, regExRangeMatch);
                        foreach (Match match in rangeMatches)
                        {
                            var dtype = match.Groups["char"].Value;
                            var num1 = int.Parse(match.Groups["num1"].Value);
                            // The upper bound of a range becomes the count, so Val with INT[0..9]
                            // gets 9 and, unless the name set dimensions, the dimension 0..9
                            // below.
                            byteSizeByStringLenRm = int.Parse(match.Groups["num2"].Value);
                            variableTag.DataType = dtype;
                            ArrayregexRm = true;
                        }
                    }
                    else if (dataType.Contains("["))
                    {
                        if (Regex.IsMatch(dataType, regExArrayMatch))
                        {
                            MatchCollection arrayMatches = Regex.Matches(dataType, regExArrayMatch);
                            if (arrayMatches.Count > 0)
                            {
                                foreach (Match match in arrayMatches)
                                {
                                    var dtype = match.Groups["char"].Value;
                                    var num1 = int.Parse(match.Groups["num"].Value);
                                    byteSizeByStringLenRm = int.Parse(match.Groups["num"].Value);
                                    variableTag.DataType = dtype;
                                    if (variableTag.DataType != "STRING")
                                    {
                                        ArrayregexRm = true;
                                    }
                                    else
                                    {
                                        byteSizeByStringLenRm--;
                                    }
                                }
                            }
                            else if (Regex.IsMatch(dataType, @"\.{2}") && Regex.IsMatch(dataType, @"\.{2}"))
                            {
                                MatchCollection typeAndBoundMatches = Regex.Matches(dataType, @"([a-zA-Z]+)|(\d+)");
                                string tempStr = "";
                                for (int i = 0; i < typeAndBoundMatches.Count; i++)
                                {
                                    if (i == 0)
                                    {
                                        variableTag.DataType = typeAndBoundMatches[i].Value;
                                    }
                                    else
                                    {
                                        tempStr = tempStr + $"{typeAndBoundMatches[i]},";
                                    }
                                }
                                tempStr = tempStr.TrimEnd(',');
                                string[] tempStrArray = tempStr.Split(',');
                                for (int j = 0; j < tempStrArray.Length; j += 2)
                                {
                                    ArrayDimInfo arrayDimInfo = new ArrayDimInfo();
                                    arrayDimInfo.ArrStart = Convert.ToInt32(tempStrArray[j]);
                                    arrayDimInfo.ArrEnd = Convert.ToInt32(tempStrArray[j + 1]);
                                    arrayDimInfos.Add(arrayDimInfo);
                                }
                                Arrayregex1 = true;
                            }
                        }
                    }
                    else if (dataType.Contains("("))
                    {
                        if (Regex.IsMatch(dataType, regExStringMatch))
                        {
                            MatchCollection stringMatches = Regex.Matches(dataType, regExStringMatch);
                            foreach (Match match in stringMatches)
                            {
                                var dtype = match.Groups["char"].Value;
                                byteSizeByStringLenRm = Convert.ToInt32(match.Groups[1].Value);
                                variableTag.DataType = dtype;
                                if (variableTag.DataType != "STRING")
                                {
                                    ArrayregexRm = true;
                                }
                                else
                                {
                                    byteSizeByStringLenRm--;
                                }
                            }
                        }

                    }

                }
                else
                {
                    variableTag.DataType = dataType;
                }
                // An array type on the last segment gets its bounds here, after they are parsed.
                if (ArrayregexRm && (variableTag.ArrayDims == null || variableTag.ArrayDims.Count == 0))
                {
                    // When the name already produced dimensions, the type's bound does not replace
                    // them; name Val with type INT[8] gets 0..8.
                    ArrayDimInfo typeDimInfo = new ArrayDimInfo();
                    typeDimInfo.ArrStart = 0;
                    typeDimInfo.ArrEnd = byteSizeByStringLenRm;
                    variableTag.ArrayDims = new List<ArrayDimInfo>();
                    variableTag.ArrayDims.Add(typeDimInfo);
                }
                // As in the other builders, a count of 0 is stored as -1.
                variableTag.StringLength = byteSizeByStringLenRm;
                if (variableTag.StringLength == 0)
                {
                    variableTag.StringLength = variableTag.StringLength - 1;
                }
                // Looks up by trimmed name again, now for indexed and plain names alike; on a
                // match the node built above is dropped and only the existing node's length may
                // change.
                existing = variableTagNodes.FindIndex(x => x.Name != null && x.Name.Trim() == variableTag.Name.Trim());




                if (existing != -1)
                {
                    // An existing node keeps its own type and dimensions; its length changes only
                    // when this row's is larger.
                    if (variableTagNodes[existing].StringLength != byteSizeByStringLenRm)
                    {
                        if (byteSizeByStringLenRm > variableTagNodes[existing].StringLength)
                        {
                            variableTagNodes[existing].StringLength = byteSizeByStringLenRm;
                        }


                    }
                    if (variableTagNodes[existing].SubVariableTags == null)
                    {
                        variableTagNodes[existing].SubVariableTags = new List<VariableTagNode>();
                    }
                    // Returning the existing node's children makes the next segment of the row
                    // land under it.
                    return variableTagNodes[existing].SubVariableTags;
                }
                else
                {
                    // A new node is appended at this level and its empty child list returned for
                    // the next segment.
                    variableTagNodes.Add(variableTag);

                    if (variableTag.SubVariableTags == null)
                    {
                        variableTag.SubVariableTags = new List<VariableTagNode>();
                    }
                    return variableTag.SubVariableTags;
                }
            }

            // Module path: the row type is the ModuleName of some rows, and those rows become the
            // members of the node built for this segment.
            List<ArrayDimInfo> arrayDims = new List<ArrayDimInfo>();
            string regexEx5Z = @"\[(\d+)\]";
            int byteSizeByStringLen = 0;
            bool ArrayregexZ = false;
            int existingZ = variableTagNodes.FindIndex(x => x.Name == name);

            VariableTagNode variableTagNodeZ = new VariableTagNode();
            variableTagNodeZ.Name = name;
            variableTagNodeZ.DataType = dataType;
            variableTagNodeZ.Comment = comment;
            variableTagNodeZ.SubVariableTags = new List<VariableTagNode>();
            // An indexed module node is handled like the plain path: the index is stripped and
            // kept as the bound.
            if (Regex.IsMatch(name, regexEx5Z))
            {
                variableTagNodeZ.Name = Regex.Replace(name, regexEx5Z, "");
                Regex reg = new Regex(regexEx5Z);
                MatchCollection indexMatches = reg.Matches(name);
                foreach (Match match in indexMatches)
                {
                    byteSizeByStringLen = Convert.ToInt32(match.Groups[1].Value);
                }
                ArrayregexZ = true;
                if (variableTagNodeZ.DataType == "STRING")
                {
                    byteSizeByStringLen--;
                }


            }
            int existingRmZNN = -1;

            // A new indexed node gets dimension 0..n and is added; an existing sibling only has
            // its first upper bound raised when this index is larger.
            if (ArrayregexZ)
            {
                existingRmZNN = variableTagNodes.FindIndex(x => x.Name != null && x.Name.Trim() == variableTagNodeZ.Name.Trim());
                if (existingRmZNN == -1)
                {
                    variableTagNodeZ.ArrayDims = new List<ArrayDimInfo>();
                    variableTagNodeZ.ArrayDims = arrayDims;
                    variableTagNodeZ.ArrayDims = new List<ArrayDimInfo>();
                    ArrayDimInfo arrayDimInfo = new ArrayDimInfo();
                    arrayDimInfo.ArrStart = 0;
                    arrayDimInfo.ArrEnd = byteSizeByStringLen;
                    variableTagNodeZ.ArrayDims = new List<ArrayDimInfo>();
                    variableTagNodeZ.ArrayDims.Add(arrayDimInfo);
                    variableTagNodes.Add(variableTagNodeZ);
                }
                else
                {
                    if (variableTagNodes[existingRmZNN].StringLength != byteSizeByStringLen)
                    {
                        if ((variableTagNodes[existingRmZNN].ArrayDims?.FirstOrDefault()) != null && (variableTagNodes[existingRmZNN].ArrayDims?.FirstOrDefault().ArrEnd) < byteSizeByStringLen)
                        {

                            variableTagNodes[existingRmZNN].ArrayDims.FirstOrDefault().ArrEnd = byteSizeByStringLen;
                        }

                    }
                    if (variableTagNodes[existingRmZNN].SubVariableTags == null)
                    {
                        variableTagNodes[existingRmZNN].SubVariableTags = new List<VariableTagNode>();
                    }
                }

            }
            else
            {
                // A plain module node is added only when no sibling has the same trimmed name.
                existingRmZNN = variableTagNodes.FindIndex(x => x.Name != null && x.Name.Trim() == variableTagNodeZ.Name.Trim());
                if (existingRmZNN == -1)
                {
                    variableTagNodes.Add(variableTagNodeZ);
                }
            }
            // Recomputed after the add, by exact name, so it points at the node now in the list.
            existingZ = variableTagNodes.FindIndex(x => x.Name == variableTagNodeZ.Name);
            var StrList = txtData.Where(x => x.ModuleName == dataType).ToList();
            if (StrList != null && StrList.Count > 0)
            {
                // A module already expanded reuses the cached list instance, so every node of that
                // module type shares one member list.
                if (CacheModuleNameValuePairs.ContainsKey(dataType))
                {
                    variableTagNodes[existingZ].SubVariableTags = CacheModuleNameValuePairs[dataType];
                }
                else
                {
                    foreach (var item in StrList)
                    {
                        // Each member row is built by GetDataVarData with a fresh empty sibling
                        // list, its OnlyName as the name and this segment's raw name as the parent
                        // name.
                        var addStr = GetDataVarData(name, item.OnlyName, item.DataType, item.Description, new List<VariableTagNode>(), lastLevel, txtData);
                        int existing1 = variableTagNodes[existingZ].SubVariableTags.FindIndex(x => x.Name == addStr.Name);
                        // Members merge by name: a repeated name clears the existing member's
                        // comment and appends the new member's children to it.
                        if (existing1 == -1)
                        {
                            variableTagNodes[existingZ].SubVariableTags.Add(addStr);
                        }
                        else
                        {
                            variableTagNodes[existingZ].SubVariableTags[existing1].Comment = "";
                            variableTagNodes[existingZ].SubVariableTags[existing1].SubVariableTags.AddRange(addStr.SubVariableTags);
                        }

                    }
                    // The filled member list is stored under the module type, so later nodes of
                    // the type receive this same instance.
                    CacheModuleNameValuePairs.Add(dataType, variableTagNodes[existingZ].SubVariableTags);
                }
            }
            // Returns the level list, not the module node's children, so the caller's next segment
            // is added at this same level.
            return variableTagNodes;





        }





        /// <summary>
        /// 获取VariableTagNode
        /// </summary>
        /// <param name="name">标签 名称</param>
        /// <param name="dataType">结构体类型</param>
        /// <param name="comment">标签 注释</param>
        /// <param name="variableTagNodes">变量 节点</param>
        /// <param name="lastLevel">是否是最后一层 </param>
        /// <returns></returns>
        public List<VariableTagNode> GetVariableTagNodeAAA(string name, string dataType, string comment, List<VariableTagNode> variableTagNodes, bool lastLevel)
        {

            // Plain-path variant of GetVariableTagNode without module handling: it strips an index
            // from the name, parses the row type on the last level, merges with a sibling by
            // trimmed name and returns that node's children. An existing sibling takes this row's
            // length and first bound as given, whether larger or smaller.
            bool Arrayregex = false;
            int byteSizeByStringLen = 0;
            bool Arrayregex1 = false;
            List<ArrayDimInfo> arrayDimInfos = new List<ArrayDimInfo>();
            string regExRangeMatch = @"^(?<char>\w+)\[(?<num1>\d+)..(?<num2>\d+)\]$";
            string regExArrayMatch = @"^(?<char>\w+)\[(?<num>\d+)\]$";
            string regExStringMatch = @"^(?<char>\w+)\((\d+)\)$";
            string regExString = @"\[(\d+)\]";


            VariableTagNode variableTag = new VariableTagNode();
            variableTag.Name = name;
            variableTag.DataType = dataType;
            variableTag.Comment = comment;

            if (Regex.IsMatch(name, regExString))
            {
                variableTag.Name = Regex.Replace(name, regExString, "");
                Regex reg = new Regex(regExString);
                MatchCollection indexMatches = reg.Matches(name);
                foreach (Match match in indexMatches)
                {
                    byteSizeByStringLen = Convert.ToInt32(match.Groups[1].Value);
                }
                // An indexed STRING node gets no dimension and its length drops by one.
                if (variableTag.DataType != "STRING")
                {
                    Arrayregex = true;

                }
                else
                {
                    byteSizeByStringLen--;
                }
            }
            if (lastLevel)
            {
                // Only the last level reads bounds or length from the type, as in
                // GetVariableTagNode.
                if (dataType.Contains(".."))
                {
                    MatchCollection rangeMatches = Regex.Matches(dataType, regExRangeMatch);
                    foreach (Match match in rangeMatches)
                    {
                        var dtype = match.Groups["char"].Value;
                        var num1 = int.Parse(match.Groups["num1"].Value);
                        byteSizeByStringLen = int.Parse(match.Groups["num2"].Value);
                        variableTag.DataType = dtype;
                        Arrayregex = true;
                    }
                }
                else if (dataType.Contains("["))
                {
                    if (Regex.IsMatch(dataType, regExArrayMatch))
                    {
                        MatchCollection arrayMatches = Regex.Matches(dataType, regExArrayMatch);
                        if (arrayMatches.Count > 0)
                        {
                            foreach (Match match in arrayMatches)
                            {
                                var dtype = match.Groups["char"].Value;
                                var num1 = int.Parse(match.Groups["num"].Value);
                                byteSizeByStringLen = int.Parse(match.Groups["num"].Value);
                                variableTag.DataType = dtype;
                                if (variableTag.DataType != "STRING")
                                {
                                    Arrayregex = true;
                                }
                                else
                                {
                                    byteSizeByStringLen--;
                                }
                            }
                        }
                        else if (Regex.IsMatch(dataType, @"\.{2}") && Regex.IsMatch(dataType, @"\.{2}"))
                        {
                            MatchCollection typeAndBoundMatches = Regex.Matches(dataType, @"([a-zA-Z]+)|(\d+)");
                            string tempStr = "";
                            for (int i = 0; i < typeAndBoundMatches.Count; i++)
                            {
                                if (i == 0)
                                {
                                    variableTag.DataType = typeAndBoundMatches[i].Value;
                                }
                                else
                                {
                                    tempStr = tempStr + $"{typeAndBoundMatches[i]},";
                                }
                            }
                            tempStr = tempStr.TrimEnd(',');
                            string[] tempStrArray = tempStr.Split(',');
                            for (int j = 0; j < tempStrArray.Length; j += 2)
                            {
                                ArrayDimInfo arrayDimInfo = new ArrayDimInfo();
                                arrayDimInfo.ArrStart = Convert.ToInt32(tempStrArray[j]);
                                arrayDimInfo.ArrEnd = Convert.ToInt32(tempStrArray[j + 1]);
                                arrayDimInfos.Add(arrayDimInfo);
                            }
                            Arrayregex1 = true;
                        }
                    }
                }
                else if (dataType.Contains("("))
                {
                    if (Regex.IsMatch(dataType, regExStringMatch))
                    {
                        MatchCollection stringMatches = Regex.Matches(dataType, regExStringMatch);
                        foreach (Match match in stringMatches)
                        {
                            var dtype = match.Groups["char"].Value;
                            byteSizeByStringLen = Convert.ToInt32(match.Groups[1].Value);
                            variableTag.DataType = dtype;
                            if (variableTag.DataType != "STRING")
                            {
                                Arrayregex = true;
                            }
                            else
                            {
                                byteSizeByStringLen--;
                            }
                        }
                    }

                }

            }
            else
            {
                variableTag.DataType = dataType;
            }
            variableTag.StringLength = byteSizeByStringLen;
            if (variableTag.StringLength == 0)
            {
                variableTag.StringLength = variableTag.StringLength - 1;
            }

            // A STRING type loses one more here after the parse: STRING(32) gives 31 from the
            // parse and 30 after this step.
            if (variableTag.DataType == "STRING")
            {
                variableTag.StringLength = variableTag.StringLength - 1;
                byteSizeByStringLen = byteSizeByStringLen - 1;
            }
            // Bound pairs become the dimension list; a single bound n gives one dimension 0..n.
            if (Arrayregex1 == true)
            {
                variableTag.ArrayDims = new List<ArrayDimInfo>();
                variableTag.ArrayDims = arrayDimInfos;
            }
            else if (Arrayregex == true)
            {
                variableTag.ArrayDims = new List<ArrayDimInfo>();
                ArrayDimInfo arrayDimInfo = new ArrayDimInfo();
                arrayDimInfo.ArrStart = 0;
                arrayDimInfo.ArrEnd = byteSizeByStringLen;
                variableTag.ArrayDims = new List<ArrayDimInfo>();
                variableTag.ArrayDims.Add(arrayDimInfo);
            }
            // A sibling with the same trimmed name takes this row's length and first upper bound,
            // then its children are returned for the next segment.
            int existing = variableTagNodes.FindIndex(x => x.Name.Trim() == variableTag.Name.Trim());
            if (existing != -1)
            {

                if (variableTagNodes[existing].StringLength != byteSizeByStringLen)
                {
                    variableTagNodes[existing].StringLength = byteSizeByStringLen;

                    if ((variableTagNodes[existing].ArrayDims?.FirstOrDefault()) != null)
                    {
                        variableTagNodes[existing].ArrayDims.FirstOrDefault().ArrEnd = byteSizeByStringLen;
                    }
                }
                if (variableTagNodes[existing].SubVariableTags == null)
                {
                    variableTagNodes[existing].SubVariableTags = new List<VariableTagNode>();
                }
                return variableTagNodes[existing].SubVariableTags;
            }
            else
            {
                variableTagNodes.Add(variableTag);

                if (variableTag.SubVariableTags == null)
                {
                    variableTag.SubVariableTags = new List<VariableTagNode>();
                }
                return variableTag.SubVariableTags;
            }

        }

        /// <summary>
        /// 处理数据
        /// </summary>
        /// <param name="pname">标签 上一层名称</param>
        /// <param name="name">标签 名称</param>
        /// <param name="dataType">结构体类型</param>
        /// <param name="comment">标签 注释</param>
        /// <param name="variableTagNodes">变量 节点</param>
        /// <param name="lastLevel">是否是最后一层 </param>
        /// <returns></returns>
        private VariableTagNode GetDataVarData(string pname, string name, string dataType, string comment, List<VariableTagNode> variableTagNodes, bool lastLevel, List<KEYENCETagModel> txtData)
        {
            // Builds the node for one module member row: name is its OnlyName, pname the name the
            // module hangs under, and variableTagNodes a sibling list that callers pass either
            // fresh and empty or shared across a module's members. It strips index suffixes,
            // handles dotted member names, parses the type on the last level, then recurses into
            // the member's own module type and returns the node.
            string regext = @"^(?<char>\w+)\[(?<num1>\d+).(?<num2>\d+)\]$";
            bool Arrayregex = false;
            int byteSizeByStringLen = 0;
            List<ArrayDimInfo> arrayDimInfos = new List<ArrayDimInfo>();
            string regExRangeMatch = @"^(?<char>\w+)\[(?<num1>\d+)..(?<num2>\d+)\]$";
            string regExArrayMatch = @"^(?<char>\w+)\[(?<num>\d+)\]$";
            string regExStringMatch = @"^(?<char>\w+)\((\d+)\)$";
            string regExString = @"\[(\d+)\]";
            VariableTagNode variableTag = new VariableTagNode();
            variableTag.Name = name;
            variableTag.DataType = dataType;
            variableTag.Comment = comment;
            variableTag.SubVariableTags = new List<VariableTagNode>();
            // A single index is stripped and kept as the bound; a member whose raw type is exactly
            // STRING takes n-1.
            if (Regex.IsMatch(name, regExString))
            {
                variableTag.Name = Regex.Replace(name, regExString, "");
                Regex reg = new Regex(regExString);
                MatchCollection indexMatches = reg.Matches(name);
                foreach (Match match in indexMatches)
                {
                    byteSizeByStringLen = Convert.ToInt32(match.Groups[1].Value);
                }
                Arrayregex = true;
                if (variableTag.DataType == "STRING")
                {
                    byteSizeByStringLen--;
                }

            }
            else if (name.Contains("."))
            {
                var omronTagNames = name.Split('.');

                for (int j = 0; j < omronTagNames.Length; j++)
                {

                    string firstTagsNames = "";
                    if (j == 0)
                    {
                        // As in ProcessBatch, the single-index pattern comes first because the
                        // two-bound pattern would also read an index of three or more digits as
                        // two bounds.
                        if (Regex.IsMatch(omronTagNames[j], regExString))
                        {
                            firstTagsNames = Regex.Replace(omronTagNames[j], regExString, "");
                            Regex reg = new Regex(regExString);
                            MatchCollection indexMatches = reg.Matches(omronTagNames[j]);
                            foreach (Match match in indexMatches)
                            {
                                byteSizeByStringLen = Convert.ToInt32(match.Groups[1].Value);
                            }
                            Arrayregex = true;

                            variableTag.StringLength = byteSizeByStringLen;
                            if (Arrayregex)
                            {
                                ArrayDimInfo arrayDimInfo = new ArrayDimInfo();
                                arrayDimInfo.ArrStart = 0;
                                arrayDimInfo.ArrEnd = byteSizeByStringLen;
                                variableTag.ArrayDims = new List<ArrayDimInfo>();
                                variableTag.ArrayDims.Add(arrayDimInfo);
                            }
                        }
                        else if (Regex.IsMatch(omronTagNames[j], regext))
                        {
                            arrayDimInfos = new List<ArrayDimInfo>();
                            MatchCollection twoDimMatches = Regex.Matches(omronTagNames[j], regext);
                            if (twoDimMatches.Count > 0)
                            {
                                foreach (Match match in twoDimMatches)
                                {
                                    firstTagsNames = match.Groups["char"].Value;
                                    ArrayDimInfo dimInfo = new ArrayDimInfo();
                                    dimInfo.ArrStart = 0;
                                    dimInfo.ArrEnd = int.Parse(match.Groups["num1"].Value);
                                    arrayDimInfos.Add(dimInfo);
                                    dimInfo = new ArrayDimInfo();
                                    dimInfo.ArrStart = 0;
                                    dimInfo.ArrEnd = dimInfo.ArrEnd = int.Parse(match.Groups["num2"].Value);
                                    arrayDimInfos.Add(dimInfo);

                                }
                                variableTag.StringLength = -1;
                            }

                        }
                        else
                        {
                            firstTagsNames = omronTagNames[j];
                        }
                        if (!string.IsNullOrEmpty(firstTagsNames))
                        {
                            variableTag.Name = firstTagsNames;
                        }
                        // Rows whose ModuleName equals the first segment's name are built
                        // recursively with the same parent name and added to the sibling list, not
                        // to this node.
                        var strlist = txtData.Where(x => x.ModuleName == firstTagsNames).ToList();
                        foreach (var item in strlist)
                        {
                            var subVariableTag = GetDataVarData(pname, item.OnlyName, item.DataType, item.Description, variableTagNodes, lastLevel, txtData);
                            variableTagNodes.Add(subVariableTag);
                        }

                    }
                    else
                    {
                        if (j == omronTagNames.Length - 1)
                        {
                            lastLevel = true;

                        }
                        // The returned list is appended to the children of the sibling named
                        // pname; when no sibling has that name, the whole sibling list is appended
                        // to this node's children instead.
                        var variableTagNodes1 = GetVariableTagNode(omronTagNames[j], dataType, comment, variableTagNodes, lastLevel, txtData);
                        int existing1 = variableTagNodes.FindIndex(x => x.Name == pname);
                        if (existing1 == -1)
                        {
                            if (variableTag.SubVariableTags == null)
                            {
                                variableTag.SubVariableTags = new List<VariableTagNode>();
                            }
                            variableTag.SubVariableTags.AddRange(variableTagNodes);
                        }
                        else
                        {
                            if (variableTagNodes[existing1].SubVariableTags == null)
                            {
                                variableTagNodes[existing1].SubVariableTags = new List<VariableTagNode>();
                            }
                            variableTagNodes[existing1].SubVariableTags.AddRange(variableTagNodes1);
                        }
                    }
                }
            }
            else
            {
                // Members whose type is a module attach to the sibling named pname. When no sibling
                // has that name this block is skipped, and the members are added to this node's own
                // children below. A cached module list is shared as a single
                // instance, as in GetVariableTagNode.
                var strList = txtData.Where(x => x.ModuleName == dataType).ToList();
                if (strList != null && strList.Count > 0 && variableTagNodes.Any(x => x.Name == pname))
                {
                    if (CacheModuleNameValuePairs.ContainsKey(dataType))
                    {
                        variableTagNodes.FirstOrDefault(x => x.Name == pname).SubVariableTags = CacheModuleNameValuePairs[dataType];
                    }
                    else
                    {
                        foreach (var item in strList)
                        {
                            // Each member is built with a fresh sibling list and this node's raw
                            // name as parent, then added to the children of the sibling named
                            // pname; that list is then cached under the type.
                            var addStr = GetDataVarData(name, item.OnlyName, item.DataType, item.Description, new List<VariableTagNode>(), lastLevel, txtData);
                            variableTagNodes.FirstOrDefault(x => x.Name == pname).SubVariableTags.Add(addStr);
                        }

                        CacheModuleNameValuePairs.Add(dataType, variableTagNodes.FirstOrDefault(x => x.Name == pname).SubVariableTags);
                    }
                }
            }
            int existingZNY = -1;
            // With an index, a sibling named like the parent decides the bounds: with none, this
            // node gets dimension 0..n; with one, only that sibling's first upper bound grows to
            // n, and this node gets no dimension here or in the fallback below.
            if (Arrayregex)
            {
                existingZNY = variableTagNodes.FindIndex(x => x.Name.Trim() == pname.Trim());
                if (existingZNY == -1)
                {
                    variableTag.ArrayDims = new List<ArrayDimInfo>();
                    variableTag.ArrayDims = arrayDimInfos;
                    variableTag.ArrayDims = new List<ArrayDimInfo>();
                    ArrayDimInfo arrayDimInfo = new ArrayDimInfo();
                    arrayDimInfo.ArrStart = 0;
                    arrayDimInfo.ArrEnd = byteSizeByStringLen;
                    variableTag.ArrayDims = new List<ArrayDimInfo>();
                    variableTag.ArrayDims.Add(arrayDimInfo);
                }
                else
                {
                    if (variableTagNodes[existingZNY].StringLength != byteSizeByStringLen)
                    {
                        if ((variableTagNodes[existingZNY].ArrayDims?.FirstOrDefault()) != null && (variableTagNodes[existingZNY].ArrayDims?.FirstOrDefault().ArrEnd) < byteSizeByStringLen)
                        {

                            variableTagNodes[existingZNY].ArrayDims.FirstOrDefault().ArrEnd = byteSizeByStringLen;
                        }

                    }
                    if (variableTagNodes[existingZNY].SubVariableTags == null)
                    {
                        variableTagNodes[existingZNY].SubVariableTags = new List<VariableTagNode>();
                    }
                }
            }
            // lastLevel comes from the caller or from the dotted branch above; only then are
            // bounds or a length read from the type.
            if (lastLevel)
            {
                if (dataType.Contains(".."))
                {
                    MatchCollection rangeMatches = Regex.Matches(dataType, regExRangeMatch);
                    foreach (Match match in rangeMatches)
                    {
                        var dtype = match.Groups["char"].Value;
                        var num1 = int.Parse(match.Groups["num1"].Value);
                        // The upper bound of a range becomes the count, so INT[0..9] gives 9.
                        byteSizeByStringLen = int.Parse(match.Groups["num2"].Value);
                        variableTag.DataType = dtype;
                        Arrayregex = true;
                    }
                }
                else if (dataType.Contains("["))
                {
                    if (Regex.IsMatch(dataType, regExArrayMatch))
                    {
                        MatchCollection arrayMatches = Regex.Matches(dataType, regExArrayMatch);
                        if (arrayMatches.Count > 0)
                        {
                            foreach (Match match in arrayMatches)
                            {
                                var dtype = match.Groups["char"].Value;
                                var num1 = int.Parse(match.Groups["num"].Value);
                                // INT[10] gives dimension 0..10 below; STRING[21] gives length 20
                                // and no dimension.
                                byteSizeByStringLen = int.Parse(match.Groups["num"].Value);
                                variableTag.DataType = dtype;
                                if (variableTag.DataType != "STRING")
                                {
                                    Arrayregex = true;
                                }
                                else
                                {
                                    byteSizeByStringLen--;
                                }
                            }
                        }
                        else if (Regex.IsMatch(dataType, @"\.{2}") && Regex.IsMatch(dataType, @"\.{2}"))
                        {
                            MatchCollection typeAndBoundMatches = Regex.Matches(dataType, @"([a-zA-Z]+)|(\d+)");
                            string tempStr = "";
                            for (int i = 0; i < typeAndBoundMatches.Count; i++)
                            {
                                if (i == 0)
                                {
                                    variableTag.DataType = typeAndBoundMatches[i].Value;
                                }
                                else
                                {
                                    tempStr = tempStr + $"{typeAndBoundMatches[i]},";
                                }
                            }
                            tempStr = tempStr.TrimEnd(',');
                            string[] tempStrArray = tempStr.Split(',');
                            for (int j = 0; j < tempStrArray.Length; j += 2)
                            {
                                ArrayDimInfo arrayDimInfo = new ArrayDimInfo();
                                arrayDimInfo.ArrStart = Convert.ToInt32(tempStrArray[j]);
                                arrayDimInfo.ArrEnd = Convert.ToInt32(tempStrArray[j + 1]);
                                arrayDimInfos.Add(arrayDimInfo);
                            }
                        }
                    }
                }
                else if (dataType.Contains("("))
                {
                    if (Regex.IsMatch(dataType, regExStringMatch))
                    {
                        MatchCollection stringMatches = Regex.Matches(dataType, regExStringMatch);
                        foreach (Match match in stringMatches)
                        {
                            var dtype = match.Groups["char"].Value;
                            // STRING(32) gives length 31; INT(4) gives dimension 0..4.
                            byteSizeByStringLen = Convert.ToInt32(match.Groups[1].Value);
                            variableTag.DataType = dtype;
                            if (variableTag.DataType != "STRING")
                            {
                                Arrayregex = true;
                            }
                            else
                            {
                                byteSizeByStringLen--;
                            }
                        }
                    }

                }

            }
            else
            {
                variableTag.DataType = dataType;
            }
            // An array type on the last level gets its bounds here, after they are parsed.
            if (Arrayregex && existingZNY == -1 && (variableTag.ArrayDims == null || variableTag.ArrayDims.Count == 0))
            {
                ArrayDimInfo typeDimInfo = new ArrayDimInfo();
                typeDimInfo.ArrStart = 0;
                typeDimInfo.ArrEnd = byteSizeByStringLen;
                variableTag.ArrayDims = new List<ArrayDimInfo>();
                variableTag.ArrayDims.Add(typeDimInfo);
            }
            // A count of 0 is stored as -1, as in the other builders.
            variableTag.StringLength = byteSizeByStringLen;
            if (variableTag.StringLength == 0)
            {
                variableTag.StringLength = variableTag.StringLength - 1;
            }
            if (variableTag.SubVariableTags == null)
            {
                variableTag.SubVariableTags = new List<VariableTagNode>();
            }
            // Where never returns null, so this block always runs and simply adds nothing when the
            // type is not a module. Each member is built recursively with this node's raw name as
            // parent and the shared sibling list; module types must not contain themselves,
            // directly or through members, since this recursion has no depth limit.
            var strList1 = txtData.Where(x => x.ModuleName == dataType);
            if (strList1 != null)
            {
                // Found once before the loop: when a sibling has this node's name, members go
                // under that sibling instead of this node.
                int pnod = variableTagNodes.FindIndex(x => x.Name == variableTag.Name);
                foreach (var item in strList1)
                {
                    var addStr = GetDataVarData(name, item.OnlyName, item.DataType, item.Description, variableTagNodes, lastLevel, txtData);
                    if (pnod == -1)
                    {
                        variableTag.SubVariableTags.Add(addStr);
                    }
                    else
                    {
                        variableTagNodes[pnod].SubVariableTags.Add(addStr);
                    }
                }
            }

            // The node is returned unattached; the caller decides whether it joins a sibling list
            // or a parent's children.
            return variableTag;

        }


    }
}
