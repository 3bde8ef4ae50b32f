/*
 * Builds the list that pairs each SwitchWindowFuncType value with its display text, read from the
 * same resource keys that SetContent uses, so list entries match the action names in switch
 * content. Fetch goes through the data portal to DataPortal_Fetch, which adds six entries in a
 * fixed order.
 */
using System;
using Csla;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.SwitchPart
{
    using ICSharpCode.Core;

    /// <summary>
    /// 窗口功能类型。
    /// </summary>
    [Serializable]
    public class SwitchWindowFuncTypeCollection : NameValueListBase<Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType, string>
    {
        /// <summary>
        /// Private so the list is built only through Fetch.
        /// </summary>
        private SwitchWindowFuncTypeCollection()
        {
        }

        #region Factory Methods

        /// <summary>
        /// 获取一个窗口功能类型集合实例。
        /// </summary>
        /// <returns></returns>
        public static SwitchWindowFuncTypeCollection Fetch()
        {
            // The data portal creates the instance and runs DataPortal_Fetch to fill it.
            return DataPortal.Fetch<SwitchWindowFuncTypeCollection>();
        }

        /// <summary>
        /// 获取功能类型集合。
        /// </summary>
        private void DataPortal_Fetch()
        {
            // Entries are added in this order, which is the order consumers of the list see; each
            // text is resolved from its resource key when the list is fetched.
            Items.Add(new NameValuePair(Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.Switch,
               StringParser.Parse("${res:Switch.SwitchWindowFuncType.Switch}")));

            Items.Add(new NameValuePair(Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.Close,
               StringParser.Parse("${res:Switch.SwitchWindowFuncType.Close}")));

            Items.Add(new NameValuePair(Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.Popup,
               StringParser.Parse("${res:Switch.SwitchWindowFuncType.Popup}")));

            Items.Add(new NameValuePair(Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.Return,
               StringParser.Parse("${res:Switch.SwitchWindowFuncType.Return}")));

            Items.Add(new NameValuePair(Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.ControlBar,
               StringParser.Parse("${res:Switch.SwitchWindowFuncType.ControlBar}")));

            Items.Add(new NameValuePair(Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.BackHome,
               StringParser.Parse("${res:Switch.SwitchWindowFuncType.BackHome}")));
        }
        #endregion
    }
}
