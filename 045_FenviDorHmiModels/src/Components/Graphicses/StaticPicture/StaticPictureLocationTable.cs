/*
 * Supplies the fixed tab frames that name the three settings areas of a static picture. The
 * checker, address provider and location manager append these frames or match against them.
 */
namespace FenviDor.Hmi.Models.Components.Graphicses.StaticPicture
{
    using Torvoto.Annotations;
    using FenviDor.Locating;

    /// <summary>
    /// このパーツで使用する<see cref="IdentityLocationFrame" />のプロパティをまとめるクラスです。
    /// </summary>
    public partial class StaticPictureLocationTable
    {
        #region Properties

        /// <summary>
        /// StaticPictureNormalを位置を表す項目を取得します。
        /// </summary>
        [NotNull]
        public static TabItemLocationFrame StaticPictureNormal
        {
            // Each access builds a new frame from its fixed name rather than returning a shared
            // instance.
            get { return new TabItemLocationFrame("StaticPictureNormal"); }
        }

        /// <summary>
        /// DynamicGraphを位置を表す項目を取得します。
        /// </summary>
        [NotNull]
        public static TabItemLocationFrame DynamicGraph
        {
            get { return new TabItemLocationFrame("DynamicGraph"); }
        }

        /// <summary>
        /// 表示属性を位置を表す項目を取得します。
        /// </summary>
        [NotNull]
        public static TabItemLocationFrame DisplayInfo
        {
            get { return new TabItemLocationFrame("DisplayInfo"); }
        }

        #endregion
    }
}
