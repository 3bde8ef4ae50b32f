using System.Diagnostics.CodeAnalysis;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// Plain data holder for one window in the operation-record list; it has no change tracking or
    /// validation.
    /// </summary>
    public class OperationWindowModel
    {
        /// <summary>
        /// 窗口Id
        /// </summary>
        public string WindowId { get; set; }

        /// <summary>
        /// 窗口名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 窗口全称
        /// </summary>
        public string FullName { get; set; }

        /// <summary>
        /// 窗口类型
        /// </summary>
        public string WindowType { get; set; }

        /// <summary>
        /// 编号
        /// </summary>
        public string OrderId { get; set; }
    }
}
