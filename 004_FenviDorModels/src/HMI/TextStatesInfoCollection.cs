/*
 * Turns a list of TextStateInfo entries into a CSLA name/value list that pairs each state id with
 * its text, in list order.
 */
using System.Diagnostics.CodeAnalysis;
using Csla;
using System.Collections.Generic;
using Torvoto.Obdetor.Commons;

namespace FenviDor.Models.HMI
{
    public class TextStateInfo
    {
        private string _stateText;

        public string StateText
        {
            get { return _stateText; }
            set { _stateText = value; }
        }

        private int _stateID;

        public int StateID
        {
            get { return _stateID; }
            set { _stateID = value; }
        }

        /// <summary>
        /// The parameter names differ from the properties: stateName fills StateText and index
        /// fills StateID.
        /// </summary>
        public TextStateInfo(string stateName, int index)
        {
            _stateText = stateName;
            _stateID = index;
        }
    }

    public class TextStatesInfoCollection : NameValueListBase<int, string>
    {
        private TextStatesInfoCollection()
        {
        }

        public static TextStatesInfoCollection Fetch(List<TextStateInfo> infos)
        {
            return DataPortal.Fetch<TextStatesInfoCollection>(infos);
        }

        private void DataPortal_Fetch(List<TextStateInfo> infos)
        {
            foreach (TextStateInfo info in infos)
            {
                // Unlike TextContentCollection, no suffix is added here. Duplicate ids each add a
                // pair, and a null list throws.
                Items.Add(new NameValuePair(info.StateID, info.StateText));
            }
        }
    }
}
