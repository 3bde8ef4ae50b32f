/*
 * Supplies the shuttle (slider button) movement directions as value-to-display-name pairs built
 * through the CSLA data portal. Fetch and Instance both go to DataPortal.Fetch, which calls
 * DataPortal_Fetch to fill Items. The private constructor leaves creation to the data portal.
 */
using Csla;
using ICSharpCode.Core;
using FenviDor.GraphicsDesigner.Presentation.Shapes;


namespace FenviDor.Components.Parts.SlidingPart.DataSource
{
    /// <summary>
    /// 滑块按钮运动方向数据源
    /// </summary>
    public class SlidingShuttleDirectionNameValueCollection
        : NameValueListBase<SlidingShuttleDirection, string>
    {
        #region Consturctors

        private SlidingShuttleDirectionNameValueCollection()
        { }

        #endregion

        #region Factory Method

        public static SlidingShuttleDirectionNameValueCollection Fetch()
        {
            return DataPortal.Fetch<SlidingShuttleDirectionNameValueCollection>();
        }

        /// <summary>
        /// 实例化
        /// </summary>
        public static SlidingShuttleDirectionNameValueCollection Instance
        {
            // Calls Fetch on every read; nothing is cached in this class.
            get
            {
                return Fetch();
            }
        }

        #endregion

        #region DataPortal Implementations

        public void DataPortal_Fetch()
        {
            // Two entries, Clockwise then Anticlockwise, in that order. Display names are resolved
            // from resources when the list is fetched, so an existing list keeps the text from
            // that moment.
            Items.Add(new NameValuePair(SlidingShuttleDirection.Clockwise, StringParser.Parse("${res:FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingShuttleDirection.Clockwise}")));
            Items.Add(new NameValuePair(SlidingShuttleDirection.Anticlockwise, StringParser.Parse("${res:FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingShuttleDirection.Anticlockwise}")));
        }

        #endregion
    }
}
