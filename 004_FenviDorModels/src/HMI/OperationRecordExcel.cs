/*
 * Describes one flat, all-string row of operation-record data: window name and type, component
 * short and full name, the two record flags, the graphic type, and one text column for each
 * language slot from A to H. Each property carries a ResourceKey attribute naming a resource
 * entry, which code that reads the attribute can use to find that column's label. Properties that
 * are never assigned stay null.
 */
using Torvoto.Obdetor.Commons.Windows;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// Every property is plain text with a public setter and no validation, so whoever fills a row
    /// decides how values are formatted. Enable and RecordChanges, which are bool flags on
    /// OperationRecordComponent, are held here as strings. The fixed LanguageA to LanguageH
    /// properties leave room for exactly eight languages, and any further language has no column.
    /// </summary>
    public class OperationRecordExcel
    {
        /// <summary>
        /// 窗口名
        /// </summary>
        [ResourceKey("FenviDor.OperationRecord.Log.WindowName")]
        public string WindowFullName { get; set; }

        /// <summary>
        /// 窗口类型
        /// </summary>
        [ResourceKey("FenviDor.OperationRecord.Log.WindowType")]
        public string WindowType { get; set; }

        /// <summary>
        /// 组件名称
        /// </summary>
        [ResourceKey("FenviDor.OperationRecord.Log.Component.Name")]
        public string ComponentName { get; set; }

        /// <summary>
        /// 组件全名称
        /// </summary>
        [ResourceKey("FenviDor.OperationRecord.Log.Component.FullName")]
        public string ComponentFullName { get; set; }

        /// <summary>
        /// 记录组件
        /// </summary>
        [ResourceKey("FenviDor.OperationRecord.Log.Enable")]
        public string Enable { get; set; }

        /// <summary>
        /// 记录动作
        /// </summary>
        [ResourceKey("FenviDor.OperationRecord.Log.IsRecordChanges")]
        public string RecordChanges { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        [ResourceKey("FenviDor.OperationRecord.Log.Drawing.Yype")]
        public string GraphicType { get; set; }

        /// <summary>
        /// 语言1
        /// </summary>
        [ResourceKey("FenviDor.OperationRecord.Log.LanguageA")]
        public string LanguageA { get; set; }

        /// <summary>
        /// 语言2
        /// </summary>
        [ResourceKey("FenviDor.OperationRecord.Log.LanguageB")]
        public string LanguageB { get; set; }

        /// <summary>
        /// 语言3
        /// </summary>
        [ResourceKey("FenviDor.OperationRecord.Log.LanguageC")]
        public string LanguageC { get; set; }

        /// <summary>
        /// 语言4
        /// </summary>
        [ResourceKey("FenviDor.OperationRecord.Log.LanguageD")]
        public string LanguageD { get; set; }

        /// <summary>
        /// 语言5
        /// </summary>
        [ResourceKey("FenviDor.OperationRecord.Log.LanguageE")]
        public string LanguageE { get; set; }

        /// <summary>
        /// 语言6
        /// </summary>
        [ResourceKey("FenviDor.OperationRecord.Log.LanguageF")]
        public string LanguageF { get; set; }

        /// <summary>
        /// 语言7
        /// </summary>
        [ResourceKey("FenviDor.OperationRecord.Log.LanguageG")]
        public string LanguageG { get; set; }

        /// <summary>
        /// 语言8
        /// </summary>
        [ResourceKey("FenviDor.OperationRecord.Log.LanguageH")]
        public string LanguageH { get; set; }
    }
}
