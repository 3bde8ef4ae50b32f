/*
 * Provides the two text selection points, Begin and End, with localized names. Fetch has the CSLA
 * data portal create the list and call DataPortal_Fetch, which adds them in that order.
 */
using System;
using Csla;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.SwitchPart
{
    [Serializable]
    public class SwitchTextSelectionTypeCollection : NameValueListBase<SwitchTextSelectionType, string>
    {
        private SwitchTextSelectionTypeCollection()
        {
        }

        /// <summary>
        /// Callers must use this factory because the constructor is private.
        /// </summary>
        public static SwitchTextSelectionTypeCollection Fetch()
        {
            return DataPortal.Fetch<SwitchTextSelectionTypeCollection>();
        }

        private void DataPortal_Fetch()
        {
            Items.Add(
                new NameValuePair(SwitchTextSelectionType.Begin,
                    StringParser.Parse("${res:FenviDor.Components.Parts.SwitchTextSelectionType.Begin}")));
            Items.Add(
                new NameValuePair(SwitchTextSelectionType.End,
                    StringParser.Parse("${res:FenviDor.Components.Parts.SwitchTextSelectionType.End}")));
        }
    }
}
