using System.ComponentModel;

namespace FenviDor.GraphicsDesigner.Settings
{
    /// <summary>
    /// グリッド設定の情報を取得するインターフェイス。
    /// </summary>
    public interface IGridSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// グリッドの表示・非表示設定情報を取得するプロパティ。
        /// </summary>
        bool IsShow { get; }

        /// <summary>
        /// 部品位置に合わせるの有無を取得するプロパティ。
        /// </summary>
        bool AutoAlign { get; }

        /// <summary>
        /// グリッドの色種別を取得するプロパティ。
        /// </summary>
        GridColorType GridColorType { get; }

        /// <summary>
        /// グリッドの表記色を取得するプロパティ。
        /// </summary>
        string GridColor { get; }

        /// <summary>
        /// グリッドの横線間隔を取得するプロパティ。
        /// </summary>
        double HorizontalOffset { get; }

        /// <summary>
        /// グリッドの縦線間隔を取得するプロパティ。
        /// </summary>
        double VerticalOffset { get; }
    }
}
