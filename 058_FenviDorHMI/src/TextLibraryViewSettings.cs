/*
 * Holds the text library's view state in memory: a list of expanded text item Ids and a map from
 * (item Id, status Id) pairs to row heights. Load fills both collections from the serialized
 * settings file, or starts them empty when the file does not exist. Save writes copies of both
 * through the same DTO. Both fields are assigned only in Load, so Load must run before any query
 * or update.
 */
using FenviDor.Hmi.TextLibrary;
using FenviDor.Utility;
using System;
using System.Collections.Generic;
using System.IO;

namespace FenviDor.HMI
{
    // 文本库表格视图设置类（实现文本库展开及行高设置接口）
    public class TextLibraryViewSettings : Behaviors.ITextLibraryViewSettings, Behaviors.ITextLibraryExpansionSettings, Behaviors.ITextLibraryRowHeightSettings
    {
        // 文本数据视图设置配置文件相对路径
        public static readonly string RelativeConfigFileName = @"Settings\TextLibraryViewSettings.xml";
        // 展开项目
        private IList<Guid> _expansions;
        // 结合文本状态信息ID定义的行高
        private IDictionary<Tuple<Guid, int>, double> _rowHeights;

        // 是否是展开项目
        public bool IsExpansion(Guid itemId)
        {
            TextLibraryIdConstraint.CheckIdArgument(itemId, "itemId");

            return _expansions.Contains(itemId);
        }

        // 设置是否是展开项目
        public void SetExpansion(Guid itemId, bool isExpansion)
        {
            TextLibraryIdConstraint.CheckIdArgument(itemId, "itemId");

            if (isExpansion)
            {
                if (!_expansions.Contains(itemId))
                {
                    // The Contains check keeps this method from adding an Id twice, so Remove,
                    // which deletes one occurrence, clears an Id added here.
                    _expansions.Add(itemId);
                }
            }
            else
            {
                _expansions.Remove(itemId);
            }
        }

        // 尝试获取行高
        public bool TryGetRowHeight(Guid itemId, int statusId, out double rowHeight)
        {
            TextLibraryIdConstraint.CheckIdArgument(itemId, "itemId");
            TextLibraryIdConstraint.CheckStatusIdArgument(statusId, "statusId");

            // Tuple compares its items by value, so a newly built key finds an entry stored under
            // an equal pair.
            Tuple<Guid, int> tuple = new Tuple<Guid, int>(itemId, statusId);

            return _rowHeights.TryGetValue(tuple, out rowHeight);
        }

        // 设置行高
        public void SetRowHeight(Guid itemId, int statusId, double rowHeight)
        {
            TextLibraryIdConstraint.CheckIdArgument(itemId, "itemId");
            TextLibraryIdConstraint.CheckStatusIdArgument(statusId, "statusId");

            Tuple<Guid, int> tuple = new Tuple<Guid, int>(itemId, statusId);
            if (_rowHeights.ContainsKey(tuple))
            {
                _rowHeights[tuple] = rowHeight;
                return;
            }

            _rowHeights.Add(tuple, rowHeight);
        }

        // 删除行高（参数为文本状态信息ID）
        public bool RemoveRowHeight(Guid itemId, int statusId)
        {
            TextLibraryIdConstraint.CheckIdArgument(itemId, "itemId");
            TextLibraryIdConstraint.CheckStatusIdArgument(statusId, "statusId");

            Tuple<Guid, int> tuple = new Tuple<Guid, int>(itemId, statusId);

            // Returns false when no height was stored for the pair.
            return _rowHeights.Remove(tuple);
        }

        // 加载设置
        public void Load(string settingsFileName)
        {
            if (File.Exists(settingsFileName))
            {
                // 加载文件序列化得到文本数据视图设置
                TextLibraryViewSettingsDto dto = DataContractSerializerHelper.LoadDto<TextLibraryViewSettingsDto>(settingsFileName);
                // 对应更改展开项及各项行高的值
                _expansions = new List<Guid>(dto.Expansions);
                // Save always writes non-null collections, which these copy constructors require
                // because they throw on a null source.
                _rowHeights = new Dictionary<Tuple<Guid, int>, double>(dto.RowHeights);
                return;
            }

            // A missing file yields empty settings: nothing expanded and no stored heights.
            _expansions = new List<Guid>();
            _rowHeights = new Dictionary<Tuple<Guid, int>, double>();
        }

        // 保存设置
        public void Save(string settingsFileName)
        {
            // 应该配置文件名序列化文本数据视图设置
            var dto = new TextLibraryViewSettingsDto()
            {
                Expansions = new List<Guid>(_expansions),
                RowHeights = new Dictionary<Tuple<Guid, int>, double>(_rowHeights)
            };

            // The DTO holds copies, so the serializer works on a snapshot of the current
            // collections.
            DataContractSerializerHelper.SaveDto(dto, settingsFileName);
        }
    }
}
