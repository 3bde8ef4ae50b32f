/*
 * Supplies the nine keyboard function kinds a switch can take, each paired with a label resolved
 * from the application's resources. Fetch goes through the CSLA data portal, which creates the
 * instance with the private constructor and invokes DataPortal_Fetch. The list is filled only in
 * that method, so a new entry needs both an enum value and a matching resource key added there.
 */
using System;
using Csla;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// Marked serializable so the data portal can carry the filled list between its client and
    /// server sides.
    /// </summary>
    [Serializable]
    public class SwitchKeyboardFuncTypeCollection : NameValueListBase<SwitchKeyboardFuncType, string>
    {
        /// <summary>
        /// Private so instances come only from Fetch, while the data portal can still reach it
        /// through reflection.
        /// </summary>
        private SwitchKeyboardFuncTypeCollection()
        {
        }

        public static SwitchKeyboardFuncTypeCollection Fetch()
        {
            return DataPortal.Fetch<SwitchKeyboardFuncTypeCollection>();
        }

        private void DataPortal_Fetch()
        {
            // Entries are added in the order they are listed, and StringParser.Parse replaces the
            // ${res:...} token with the matching resource string.
            Items.Add(
                new NameValuePair(SwitchKeyboardFuncType.Return,
                    StringParser.Parse("${res:FenviDor.Components.Parts.SwitchKeyboardFuncType.Return}")));
            Items.Add(
                new NameValuePair(SwitchKeyboardFuncType.Backspace,
                    StringParser.Parse("${res:FenviDor.Components.Parts.SwitchKeyboardFuncType.Backspace}")));
            Items.Add(
                new NameValuePair(SwitchKeyboardFuncType.Clear,
                    StringParser.Parse("${res:FenviDor.Components.Parts.SwitchKeyboardFuncType.Clear}")));
            Items.Add(
                new NameValuePair(SwitchKeyboardFuncType.Cancel,
                    StringParser.Parse("${res:FenviDor.Components.Parts.SwitchKeyboardFuncType.Cancel}")));
            Items.Add(
                new NameValuePair(SwitchKeyboardFuncType.Unicode,
                    StringParser.Parse("${res:FenviDor.Components.Parts.SwitchKeyboardFuncType.Unicode}")));
            Items.Add(
                new NameValuePair(SwitchKeyboardFuncType.MoveCursor,
                    StringParser.Parse("${res:FenviDor.Components.Parts.SwitchKeyboardFuncType.MoveCursor}")));
            Items.Add(
                new NameValuePair(SwitchKeyboardFuncType.SelectText,
                    StringParser.Parse("${res:FenviDor.Components.Parts.SwitchKeyboardFuncType.SelectText}")));
            Items.Add(new NameValuePair(SwitchKeyboardFuncType.ManipulateText,
                    StringParser.Parse("${res:FenviDor.Components.Parts.SwitchKeyboardFuncType.ManipulateText}")));
            Items.Add(new NameValuePair(SwitchKeyboardFuncType.MapKeyboard,
                    StringParser.Parse("${res:FenviDor.Components.Parts.SwitchKeyboardFuncType.MapKeyboard}")));
        }
    }
}
