/*
 * Builds the eight word operations a switch can apply: Add, Subtract, Increase, Decrease,
 * Constant, ASCII, Bitwise and Logic. Each is keyed by its enum value and labelled from the
 * resource service. Fetch sends the request through the CSLA data portal, which creates the object
 * through the private constructor and calls DataPortal_Fetch to fill it.
 */
using System;
using Csla;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// Serializable is needed for the object to cross a remote data portal.
    /// </summary>
    [Serializable]
    public class SwitchWordFuncTypeCollection : NameValueListBase<SwitchWordFuncType, string>
    {
        private SwitchWordFuncTypeCollection()
        {
        }

        public static SwitchWordFuncTypeCollection Fetch()
        {
            return DataPortal.Fetch<SwitchWordFuncTypeCollection>();
        }

        /// <summary>
        /// Add is listed first and Logic last, so reordering these calls changes the order that
        /// consumers of the list see.
        /// </summary>
        private void DataPortal_Fetch()
        {
            Items.Add(new NameValuePair(SwitchWordFuncType.Add, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWordFuncType.Add}")));
            Items.Add(
                new NameValuePair(SwitchWordFuncType.Subtract, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWordFuncType.Subtract}")));
            Items.Add(
                new NameValuePair(SwitchWordFuncType.Increase, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWordFuncType.Increase}")));
            Items.Add(
                new NameValuePair(SwitchWordFuncType.Decrease, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWordFuncType.Decrease}")));
            Items.Add(
                new NameValuePair(SwitchWordFuncType.Constant, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWordFuncType.Constant}")));
            Items.Add(
                new NameValuePair(SwitchWordFuncType.ASCII, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWordFuncType.ASCII}")));
            Items.Add(
                new NameValuePair(SwitchWordFuncType.Bitwise, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWordFuncType.Bitwise}")));
            Items.Add(new NameValuePair(SwitchWordFuncType.Logic, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWordFuncType.Logic}")));
        }
    }
}
