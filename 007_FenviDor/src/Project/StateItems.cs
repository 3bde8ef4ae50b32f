/*
 * Builds a read-only list pairing each state 0 to 255 with a name made of the resource text plus
 * the number, for example text followed by 7.
 */
using System;
using Csla;
using ICSharpCode.Core;

namespace FenviDor.Project
{
    [Serializable]
    public class StateItems : NameValueListBase<int, string>
    {
        public static StateItems Fetch()
        {
            return DataPortal.Fetch<StateItems>();
        }

        private void DataPortal_Fetch()
        {
            IsReadOnly = false;
            for (int state = 0; state < 256; state++)
            {
                Add(new NameValuePair(state, StringParser.Parse("${res:FenviDor.Project.StateItems.State}") + state.ToString()));
            }

            IsReadOnly = true;
        }
    }
}
