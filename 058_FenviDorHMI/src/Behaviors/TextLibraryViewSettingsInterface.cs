using System;

namespace FenviDor.HMI.Behaviors
{
    // 展开文本数据表格行设置接口
    public interface ITextLibraryExpansionSettings
    {
        // 是否是展开项
        bool IsExpansion(Guid itemId);

        // 设置是否是展开项
        void SetExpansion(Guid itemId, bool isExpansion);
    }

    // 文本数据表格行高设置接口
    public interface ITextLibraryRowHeightSettings
    {
        //尝试获取行高
        bool TryGetRowHeight(Guid itemId, int statusId, out double rowHeight);

        // 设置行高
        void SetRowHeight(Guid itemId, int statusId, double rowHeight);

        // 删除行高
        bool RemoveRowHeight(Guid itemId, int statusId);
    }

    // The text library's view settings as a whole: loaded from and saved to the settings file
    // (TextLibraryViewSettings implements it beside the two interfaces above).
    public interface ITextLibraryViewSettings
    {
        void Load(string settingsFileName);

        void Save(string settingsFileName);
    }

}
