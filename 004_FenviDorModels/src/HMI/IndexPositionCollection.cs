/*
 * Builds a numbered list of indexed tag expressions for a variable tag on one device, with "INDEX"
 * inserted into array subscripts. IndexPositionInfo carries the tag name, index and device id
 * through the CSLA data portal into DataPortal_Fetch. The variable is looked up by name and
 * device, an index is appended when the tag is an array, and the dotted name is scanned from the
 * last segment to the first. The AppSettings flag VariableTagSupportMultiArray chooses between a
 * regex path, which handles every trailing subscript including ranges such as [1:2], and a simpler
 * path that rewrites only the last ']' of each segment. Any exception is logged, and the list is
 * left as filled so far.
 */
namespace FenviDor.Models.HMI
{
    using System;
    using Csla;
    using FenviDor.Hmi.DeviceTag;
    using FenviDor.Hmi.Services;

    /// <summary>索引位置对象</summary>
    public class IndexPositionInfo
    {
        private string _tagName;
        private uint _index;
        private Guid? _deviceId;

        /// <summary>变量标签</summary>
        public string TagName { get => _tagName; set => _tagName = value; }

        /// <summary>是否需要找索引，索引0开始从新读，1开始连续读</summary>
        public uint Index { get => _index; set => _index = value; }

        /// <summary>设备ID</summary>
        public Guid? DeviceId { get => _deviceId; set => _deviceId = value; }
        /// <summary>
        /// 初始化索引位置对象
        /// </summary>
        /// <param name="tagName">标签名称</param>
        /// <param name="index">是否需要找索引，索引0开始从新读，1开始连续读</param>
        /// <param name="deviceId">设备ID</param>
        public IndexPositionInfo(string tagName, uint index, Guid? deviceId)
        {
            _tagName = tagName;
            _index = index;
            _deviceId = deviceId;
        }
    }

    /// <summary>索引位置集合。</summary>
    public class IndexPositionCollection : NameValueListBase<int, string>
    {
        /// <summary>构造函数</summary>
        private IndexPositionCollection() { }

        /// <summary>
        /// 获取索引位置集合
        /// </summary>
        /// <param name="tagName">标签名称</param>
        /// <param name="index">是否需要找索引，索引0开始从新读，1开始连续读</param>
        /// <param name="deviceId">设备ID</param>
        /// <returns>索引位置集合</returns>
        public static IndexPositionCollection Fetch(string tagName, uint index, Guid? deviceId)
        {
            // The three arguments are bundled into one IndexPositionInfo, because the data portal
            // passes a single criteria object to DataPortal_Fetch.
            return DataPortal.Fetch<IndexPositionCollection>(new IndexPositionInfo(tagName, index, deviceId));
        }
        private void DataPortal_Fetch(IndexPositionInfo info)
        {
            try
            {
                // An empty tag name, a missing device id, no current project or an unknown tag
                // each leave the list empty.
                if (!string.IsNullOrEmpty(info.TagName))
                {
                    if (info.DeviceId.HasValue)
                    {
                        // The null-conditional operator stops the whole call chain when there is
                        // no current project, so tmg becomes null and nothing is added.
                        VariableTagItemData tmg = HmiServices.ProjectService.CurrentProject?.Services.VariableTagLibraryService.GetVariableTagByName(info.TagName, 
                            info.DeviceId.Value);
                        if (tmg != null)
                        {
                            //数组放开索引就要放开，不然，如果不控制，会读取整个数组
                            if (tmg.End > tmg.Start)
                            {
                                // When End exceeds Start, the tag is an array, and Index is
                                // appended as a subscript to the full name. For example, "Arr"
                                // with Index 0 becomes "Arr[0]". This also changes the text that
                                // every later Split on info.TagName sees.
                                info.TagName = string.Format("{0}[{1}]", info.TagName, info.Index);
                            }
                            // The name is split into member segments on '.'. Scanning from the
                            // last segment to the first means the innermost member is handled
                            // first and gets key 0.
                            string[] arrTag = info.TagName.Split('.');
                            if (arrTag != null && arrTag.Length > 0)
                            {
                                int sumIndex = 0;
                                // sumIndex becomes the key of each added pair and keeps counting
                                // across segments.
                                for (int i = arrTag.Length - 1; i >= 0; i--)
                                {
                                    bool b = false;
                                    // The setting is read again for each segment. A missing or
                                    // unparsable value counts as false and selects the simple
                                    // path.
                                    if (bool.TryParse(System.Configuration.ConfigurationManager.AppSettings["VariableTagSupportMultiArray"], out b) && b)
                                    {
                                        #region 通过正则表达式分离出每一个完整的数组
                                        //匹配 单索引 多索引 正则表达式
                                        var regex = new System.Text.RegularExpressions.Regex(@"\[(\d+:)*\d+\]");
                                        var match = regex.Matches(arrTag[i]);//获取当前点中的索引集合
                                        // The regex matches one bracket group of digits,
                                        // optionally with ':' separators, for example "[4]" or
                                        // "[1:2]".
                                        if (match.Count > 0)
                                        {
                                            int length = arrTag[i].Length;//当前点的总长度，后面每截取出来一个数组就需要去掉他的长度
                                            int tagNameLength = 0;
                                            for (int j = match.Count - 1; j >= 0; j--)//可能存在多个完整数组，先遍历到最小的嵌套
                                            {
                                                var item = match[j];
                                                // A group is processed only while it sits flush
                                                // against the end of the unprocessed part of the
                                                // segment. tagNameLength grows by each accepted
                                                // group's length. For "X[1][2]" (length 7): "[2]"
                                                // ends at 4+3=7 and is accepted, then 7-3=4 equals
                                                // 1+3, so "[1]" is accepted too. Each pass re-splits
                                                // info.TagName, so each resulting entry carries
                                                // INDEX in one bracket only.
                                                if (length - tagNameLength == item.Index + item.Length)//判断是否是在当前TagName的末尾
                                                {
                                                    tagNameLength += item.Length;//一个完整数组的长度
                                                    var arr = info.TagName.Split('.');
                                                    // For a range, each part gets its own entry,
                                                    // starting from the last part. "M[1:2]" yields key 0
                                                    // "M[1:2 + INDEX]" and key 1 "M[1 + INDEX:2]",
                                                    // because itemStuff is split afresh on every pass.
                                                    if (item.Value.Contains(":"))//多索引的处理
                                                    {
                                                        //由于 完整数组可能存在中间，但中间不会进行修改
                                                        string tagNameFirst = arr[i].Remove(item.Index);
                                                        string tagNameSecond = arr[i].Substring(item.Index + item.Length);
                                                        string tagNameMiddle = item.Value.Substring(1, item.Length -2);
                                                        for (int k = tagNameMiddle.Split(':').Length - 1; k >= 0; k--)
                                                        {
                                                            //拼装出来的数组就可能是 变量名1[数字:数字 + INDEX:数字]变量名2 或者 变量名1[数字:数字 + INDEX]变量名2
                                                            string[] itemStuff = tagNameMiddle.Split(':');
                                                            itemStuff[k] = itemStuff[k] + " + INDEX";
                                                            arr[i] = $@"{tagNameFirst}[{string.Join(":", itemStuff)}]{tagNameSecond}";
                                                            this.Items.Add(new NameValuePair(sumIndex, string.Join(".", arr)));
                                                            sumIndex++;
                                                        }

                                                    }
                                                    else//单索引处理
                                                    {
                                                        //通过正则表达式，拼接 INDEX
                                                        arr[i] = arr[i].Insert(item.Index + item.Length - 1, " + INDEX");
                                                        // For a single subscript, " + INDEX" is inserted
                                                        // before the closing bracket, so "V[4]" becomes "V[4
                                                        // + INDEX]". Here sumIndex advances only when an
                                                        // entry is added.
                                                        this.Items.Add(new NameValuePair(sumIndex, string.Join(".", arr)));
                                                        sumIndex++;
                                                    }
                                                }
                                            }
                                        }
                                        #endregion

                                    }
                                    else
                                    {
                                        // The simple path handles only the segment's last ']'.
                                        // "Arr[0]" becomes "Arr[0 + INDEX]".
                                        if (arrTag[i].Contains("[") && arrTag[i].Contains("]"))
                                        {
                                            string[] arr = info.TagName.Split('.');
                                            // Cutting at the last ']' keeps any earlier subscripts
                                            // untouched. "B[3][5]" becomes "B[3][5 + INDEX]".
                                            string tmpTag = arrTag[i].Remove(arrTag[i].LastIndexOf("]"));
                                            //索引串存储，其实在索引里面添加根据索引依次+1就能生成一个连续的索引名称集合。
                                            //这样比通过用户bug数据库打开的超出索引，重新打开一个变量再去索引的方式要好很多
                                            arr[i] = string.Format("{0} + {1}]", tmpTag, "INDEX");
                                            this.Items.Add(new NameValuePair(sumIndex, string.Join(".", arr)));
                                        }
                                        // On this path sumIndex advances for every segment,
                                        // whether or not an entry was added, so keys match segment
                                        // positions counted from the end and can have gaps.
                                        sumIndex++;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures in the lookup or in the string handling are logged, not rethrown. The
                // caller receives whatever pairs were added before the exception.
                Torvoto.Infrastructure.IoC.Resolve<Torvoto.Services.ILoggingService>().Error($@"构建变量标签索引列表失败。", ex);
            }
        }
    }
}
