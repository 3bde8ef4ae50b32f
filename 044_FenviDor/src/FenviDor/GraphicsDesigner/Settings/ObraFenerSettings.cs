using System.ComponentModel;

namespace FenviDor.GraphicsDesigner.Settings
{
    /// <summary>
    /// 設計で理解定義を表すインターフェイスの設定。
    /// </summary>
    public interface ObraFenerSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// 登録による支援補助線を確認するかどうか
        /// </summary>
        bool SnapToSnapline { get; }
    }
}
