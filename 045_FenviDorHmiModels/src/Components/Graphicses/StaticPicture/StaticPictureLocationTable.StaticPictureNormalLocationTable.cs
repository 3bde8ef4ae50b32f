namespace FenviDor.Hmi.Models.Components.Graphicses.StaticPicture
{
    using FenviDor.Locating;

    /// <summary>
    /// このパーツで使用する<see cref="IdentityLocationFrame" />のプロパティをまとめるクラスです。
    /// </summary>
    public partial class StaticPictureLocationTable
    {
        /// <summary>
        /// <see cref="StaticPictureLocationTable" />のStaticPictureNormalで使用する
        /// <see cref="IdentityLocationFrame" />のプロパティを定義します。
        /// </summary>
        public class StaticPictureNormalLocationTable
        {
            #region Properties

            /// <summary>
            /// StaticPictureBoxを位置を表す項目を取得します。
            /// </summary>
            public static IdentityLocationFrame StaticPictureBox
            {
                // A new frame is returned on each read, so callers must not rely on reference
                // identity.
                get { return new IdentityLocationFrame("StaticPictureBox"); }
            }
            #endregion
        }
    }
}
