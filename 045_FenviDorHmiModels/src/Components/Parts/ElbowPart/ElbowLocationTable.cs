using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.ElbowPart
{
    /// <summary>
    /// エルボのロケーションテーブルを格納します。
    /// </summary>
    public class ElbowLocationTable
    {
        /// <summary>
        /// エルボロケーションテーブルクラスのインスタンスを初期化します。
        /// </summary>
        public ElbowLocationTable()
        {
        }

        /// <summary>
        /// エルボーの図形設定を格納します。
        /// </summary>
        public static TabItemLocationFrame GraphicsesProperty = new TabItemLocationFrame("GraphicsesProperty");

        /// <summary>
        /// エルボーの表示条件を格納します。
        /// </summary>
        public static TabItemLocationFrame DisplaySettings = new TabItemLocationFrame("DisplaySettings");

        /// <summary>
        /// エルボーのアニメーションを格納します。
        /// </summary>
        public static TabItemLocationFrame DynamicGraphInfo = new TabItemLocationFrame("DynamicGraphInfo");
    }
}
