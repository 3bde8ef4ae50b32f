/*
 * Provides the six movement and action choices a mapped-keyboard switch function can use, each
 * with a caption from resources. As in the other collections here, Fetch asks the CSLA data portal
 * for an instance, and the portal calls the private DataPortal_Fetch to add the pairs.
 */
using System;
using Csla;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.SwitchPart
{
    [Serializable]
    public class SwitchMapKeyboardFunctionCollection : NameValueListBase<SwitchMapKeyboardFunction, string>
    {
        private SwitchMapKeyboardFunctionCollection()
        {
        }

        /// <summary>
        /// Each call builds a new list, and nothing in this class caches the result.
        /// </summary>
        public static SwitchMapKeyboardFunctionCollection Fetch()
        {
            return DataPortal.Fetch<SwitchMapKeyboardFunctionCollection>();
        }

        /// <summary>
        /// Keys are enum values and values are display strings, so a lookup by
        /// SwitchMapKeyboardFunction yields the caption. The four movement entries come before
        /// Cancel and Return.
        /// </summary>
        private void DataPortal_Fetch()
        {
            Items.Add(
                new NameValuePair(SwitchMapKeyboardFunction.Forward,
                    StringParser.Parse("${res:FenviDor.Components.Parts.SwitchMapKeyboardFunction.Forward}")));
            Items.Add(
                new NameValuePair(SwitchMapKeyboardFunction.Backward,
                    StringParser.Parse("${res:FenviDor.Components.Parts.SwitchMapKeyboardFunction.Backward}")));
            Items.Add(
                new NameValuePair(SwitchMapKeyboardFunction.Upward,
                    StringParser.Parse("${res:FenviDor.Components.Parts.SwitchMapKeyboardFunction.Upward}")));
            Items.Add(
                new NameValuePair(SwitchMapKeyboardFunction.Downward,
                    StringParser.Parse("${res:FenviDor.Components.Parts.SwitchMapKeyboardFunction.Downward}")));
            Items.Add(
                new NameValuePair(SwitchMapKeyboardFunction.Cancel,
                    StringParser.Parse("${res:FenviDor.Components.Parts.SwitchMapKeyboardFunction.Cancel}")));
            Items.Add(
                new NameValuePair(SwitchMapKeyboardFunction.Return,
                    StringParser.Parse("${res:FenviDor.Components.Parts.SwitchMapKeyboardFunction.Return}")));
        }
    }
}
