/*
 * Supplies the named location frames for each address field of the PDF export settings. Address
 * search and replace use them to record where a found address lives.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.ExportPDF
{
    /// <summary>
    /// Each property builds a new frame named after itself, so a frame's identity text always
    /// matches its property name.
    /// </summary>
    public static class ExportPDFLocationTable
    {
        /// <summary>
        /// 触发登记地址
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame TriggerRegisterAddressPDF => new IdentityLocationFrame(nameof(TriggerRegisterAddressPDF));

        /// <summary>
        /// 登记数据起始地址
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame RegisterLocationAddressPDF => new IdentityLocationFrame(nameof(RegisterLocationAddressPDF));

        /// <summary>
        /// 定制文件名
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame CustomFileNameAddressPDF => new IdentityLocationFrame(nameof(CustomFileNameAddressPDF));

        /// <summary>
        /// 进度地址
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame ExportProgressAddressPDF => new IdentityLocationFrame(nameof(ExportProgressAddressPDF));

        /// <summary>
        /// 子目录地址
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame SubDirectoryAddressPDF => new IdentityLocationFrame(nameof(SubDirectoryAddressPDF));
    }
}
