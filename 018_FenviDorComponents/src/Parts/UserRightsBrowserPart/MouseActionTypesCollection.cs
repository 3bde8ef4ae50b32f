/*
 * Supplies a read-only name/value list that pairs MouseActionTypes.Click and DoubleClick with
 * display texts. The private constructor leaves Fetch as the only way to get it, and Fetch goes
 * through the data portal to DataPortal_Fetch.
 */
using System;

using Csla;
using ICSharpCode.Core;
using Torvoto.Core;
using FenviDor.Models;
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart;

namespace FenviDor.Components.Parts.UserRightsBrowserPart
{
    [Serializable]
    public class MouseActionTypesCollection : NameValueListBase<MouseActionTypes, string>
    {
        private MouseActionTypesCollection()
        { }

        public static MouseActionTypesCollection Fetch()
        {
            return DataPortal.Fetch<MouseActionTypesCollection>();
        }

        private void DataPortal_Fetch()
        {
            // Texts are resource keys resolved by StringParser.
            this.Items.Add(new NameValuePair(MouseActionTypes.Click, StringParser.Parse("${res:FenviDor.Components.Parts.MouseActionTypesCollection.SingleClick}")));
            this.Items.Add(new NameValuePair(MouseActionTypes.DoubleClick, StringParser.Parse("${res:FenviDor.Components.Parts.MouseActionTypesCollection.DoubleClick}")));
        }
    }
}
