using System.Diagnostics.CodeAnalysis;

using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.FileBrowserPart
{
    /// <summary>
    /// ファイルブラウザコンポーネントの要素に当てる場所の情報を集めた静的なテーブルクラスです。
    /// </summary>
    public class FileBrowserLocationTable
    {
        /// <summary>
        /// <see cref="FileBrowserNormalModel"/>に当てる場所表現を取得します。
        /// </summary>
        [SuppressMessage("Style", "IDE1006:命名スタイル")]
        public static TabItemLocationFrame NormalInfo = new TabItemLocationFrame(nameof(NormalInfo));

        /// <summary>
        /// displaySettingsに当てる場所表現を取得します。
        /// </summary>
        [SuppressMessage("Style", "IDE1006:命名スタイル")]
        public static TabItemLocationFrame DisplaySettings = new TabItemLocationFrame(nameof(DisplaySettings));

        /// <summary>
        /// <see cref="FileBrowserNormalModel.OutputAddress"/>に当てる場所表現を取得します。
        /// </summary>
        [SuppressMessage("Style", "IDE1006:命名スタイル")]
        public static IdentityLocationFrame OutputAddress = new IdentityLocationFrame(nameof(OutputAddress));

        /// <summary>
        /// <see cref="FileBrowserNormalModel.FileOperationAddress"/>に当てる場所表現を取得します。
        /// </summary>
        [SuppressMessage("Style", "IDE1006:命名スタイル")]
        public static IdentityLocationFrame FileOperationAddress = new IdentityLocationFrame(nameof(FileOperationAddress));
    }
}
