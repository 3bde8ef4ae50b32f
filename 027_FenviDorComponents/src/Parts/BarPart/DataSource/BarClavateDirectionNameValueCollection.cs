/*
 * CSLA read-only name/value list that pairs each BarClavateDirection value with its localized
 * display text. Fetch goes through the data portal, which fills the list in DataPortal_Fetch in
 * the order Up, Down, Left, Right.
 */
namespace FenviDor.Components.Parts.BarPart.DataSource
{
    using Csla;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using ICSharpCode.Core;

    /// <summary>
    /// 角标方向
    /// </summary>
    public class BarClavateDirectionNameValueCollection : NameValueListBase<BarClavateDirection, string>
    {
        #region ctor
        /// <summary>
        /// Private, so instances are only created through the data portal.
        /// </summary>
        private BarClavateDirectionNameValueCollection()
        {
        }

        public static BarClavateDirectionNameValueCollection Fetch()
        {
            return DataPortal.Fetch<BarClavateDirectionNameValueCollection>();
        }

        /// <summary>
        /// 实例
        /// </summary>
        public static BarClavateDirectionNameValueCollection Instance
        {
            // Each read calls Fetch and returns that newly fetched list.
            get { return Fetch(); }
        }
        #endregion

        /// <summary>
        /// Display texts are resolved from StringParser resource keys when the list is filled, so
        /// they reflect the resources current at fetch time.
        /// </summary>
        public void DataPortal_Fetch()
        {
            this.Items.Add(
                new NameValuePair(BarClavateDirection.Up, StringParser.Parse("${res:FenviDor.Components.Parts.BarPart.BarGeneric.BarClavateDirection.Up}")));

            this.Items.Add(
                new NameValuePair(BarClavateDirection.Down, StringParser.Parse("${res:FenviDor.Components.Parts.BarPart.BarGeneric.BarClavateDirection.Down}")));

            this.Items.Add(
                new NameValuePair(BarClavateDirection.Left, StringParser.Parse("${res:FenviDor.Components.Parts.BarPart.BarGeneric.BarClavateDirection.Left}")));

            this.Items.Add(
               new NameValuePair(BarClavateDirection.Right, StringParser.Parse("${res:FenviDor.Components.Parts.BarPart.BarGeneric.BarClavateDirection.Right}")));
        }
    }
}
