/*
 * Lists the two switch-change actions, Up and Down, as a localized list keyed by ActionType and
 * filled through the Csla data portal.
 */
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using ICSharpCode.Core;
namespace FenviDor.Components.DataSource
{
    public class SwitchChangeActionTypeCollection : NameValueListBase<ActionType, string>
    {
        private SwitchChangeActionTypeCollection()
        { }
        /// <summary>
        /// 获取数据集合
        /// </summary>
        /// <returns></returns>
        public static SwitchChangeActionTypeCollection Fetch()
        {
            return DataPortal.Fetch<SwitchChangeActionTypeCollection>();
        }
        /// <summary>
        /// Private access is enough because the data portal reaches this method by reflection when
        /// Fetch is called. It adds Up, then Down.
        /// </summary>
        private void DataPortal_Fetch()
        {
            Items.Add(new NameValuePair(ActionType.Up,
                StringParser.Parse("${res:FenviDor.Components.Parts.SwitchChangePart.SwitchChange.Up}")));
            Items.Add(new NameValuePair(ActionType.Down,
                StringParser.Parse("${res:FenviDor.Components.Parts.SwitchChangePart.SwitchChange.Down}")));
        }
    }
}
