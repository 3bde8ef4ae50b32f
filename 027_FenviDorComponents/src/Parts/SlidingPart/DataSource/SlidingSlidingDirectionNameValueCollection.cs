/*
 * Supplies the four slide directions of the slider as value-to-display-name pairs built through
 * the CSLA data portal. Fetch and Instance both go to DataPortal.Fetch, which calls
 * DataPortal_Fetch to fill Items. The private constructor leaves creation to the data portal.
 */
using Csla;
using ICSharpCode.Core;
using FenviDor.GraphicsDesigner.Presentation.Shapes;


namespace FenviDor.Components.Parts.SlidingPart.DataSource
{
    /// <summary>
    /// 滑块运动方向数据源
    /// </summary>
    public class SlidingSlidingDirectionNameValueCollection
        : NameValueListBase<SlidingSlidingDirection, string>
    {
        #region Consturctors

        private SlidingSlidingDirectionNameValueCollection()
        { }

        #endregion

        #region Factory Method

        public static SlidingSlidingDirectionNameValueCollection Fetch()
        {
            return DataPortal.Fetch<SlidingSlidingDirectionNameValueCollection>();
        }

        /// <summary>
        /// 实例化
        /// </summary>
        public static SlidingSlidingDirectionNameValueCollection Instance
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
            // Entries are added in the order Top, Bottom, Left, Right. Each display name is
            // resolved from resources at fetch time, so an already fetched list does not pick up
            // later text changes.
            Items.Add(new NameValuePair(SlidingSlidingDirection.Top, StringParser.Parse("${res:FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection.Top}")));
            Items.Add(new NameValuePair(SlidingSlidingDirection.Bottom, StringParser.Parse("${res:FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection.Bottom}")));
            Items.Add(new NameValuePair(SlidingSlidingDirection.Left, StringParser.Parse("${res:FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection.Left}")));
            Items.Add(new NameValuePair(SlidingSlidingDirection.Right, StringParser.Parse("${res:FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection.Right}")));
        }

        #endregion
    }

}
