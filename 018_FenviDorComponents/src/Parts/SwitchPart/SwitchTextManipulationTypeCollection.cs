/*
 * Lists the four text manipulation operations a switch can perform, Copy, Cut, Paste and
 * DeleteRow, each paired with a resource-based label. Fetch routes through the CSLA data portal,
 * which runs DataPortal_Fetch on a fresh instance to fill it.
 */
using System;
using Csla;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.SwitchPart
{
    [Serializable]
    public class SwitchTextManipulationTypeCollection : NameValueListBase<SwitchTextManipulationType, string>
    {
        private SwitchTextManipulationTypeCollection()
        {
        }

        public static SwitchTextManipulationTypeCollection Fetch()
        {
            return DataPortal.Fetch<SwitchTextManipulationTypeCollection>();
        }

        /// <summary>
        /// The enum value is the key of each pair, so code that reads a selection gets the
        /// operation rather than the label text.
        /// </summary>
        private void DataPortal_Fetch()
        {
            Items.Add(new NameValuePair(SwitchTextManipulationType.Copy, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchTextManipulationType.Copy}")));
            Items.Add(new NameValuePair(SwitchTextManipulationType.Cut, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchTextManipulationType.Cut}")));
            Items.Add(new NameValuePair(SwitchTextManipulationType.Paste, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchTextManipulationType.Paste}")));
            Items.Add(new NameValuePair(SwitchTextManipulationType.DeleteRow, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchFKeyFunctionView.GCodeFileOperation}")));
        }
    }
}
