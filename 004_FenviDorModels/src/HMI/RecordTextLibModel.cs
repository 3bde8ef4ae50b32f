using System.Diagnostics.CodeAnalysis;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// One localized description text for a component, keyed by component and language number.
    /// </summary>
    public class RecordTextLibModel
    {
        /// <summary>
        /// 来源组件Id
        /// </summary>
        public string ComponentId { get; set; }

        /// <summary>
        /// 语言序号ID
        /// </summary>
        public int LanguageSN { get; set; }

        /// <summary>
        /// 描述内容
        /// </summary>
        public string Description { get; set; }
    }
}
