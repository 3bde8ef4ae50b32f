/*
 * CSLA read-only name/value list that pairs the two BarSectorDirection values, Clockwise and then
 * Anticlockwise, with localized display text. Callers use Fetch or Instance, and the data portal
 * fills the list through DataPortal_Fetch.
 */
namespace FenviDor.Components.Parts.BarPart.DataSource
{
    using FenviDor.GraphicsDesigner.Presentation.Shapes;

    using ICSharpCode.Core;

    /// <summary>
    /// 扇形方向获得器.
    /// </summary>
    public class BarSectorDirectionNameValueCollection : Csla.NameValueListBase<BarSectorDirection, string>
    {
        #region ctor

        /// <summary>
        /// Private, so the list can only be built through the data portal.
        /// </summary>
        private BarSectorDirectionNameValueCollection()
        {
        }

        public static BarSectorDirectionNameValueCollection Fetch()
        {
            return Csla.DataPortal.Fetch<BarSectorDirectionNameValueCollection>();
        }

        /// <summary>
        /// 实例
        /// </summary>
        public static BarSectorDirectionNameValueCollection Instance
        {
            get
            {
                // Each read goes through Fetch, so every caller gets a list filled by its own
                // fetch.
                return BarSectorDirectionNameValueCollection.Fetch();
            }
        }

        #endregion ctor

        #region factory methods

        /// <summary>
        /// 为CSLA所调用.
        /// </summary>
        public void DataPortal_Fetch()
        {
            // The order of these two adds is the order in which the choices are listed.
            this.Items.Add(
                new NameValuePair(BarSectorDirection.Clockwise, StringParser.Parse("${res:FenviDor.Components.Parts.BarPart.BarGeneric.BarSectorDirection.Clockwise}")));

            this.Items.Add(
                new NameValuePair(BarSectorDirection.Anticlockwise, StringParser.Parse("${res:FenviDor.Components.Parts.BarPart.BarGeneric.BarSectorDirection.Anticlockwise}")));
        }

        #endregion factory methods
    }
}
