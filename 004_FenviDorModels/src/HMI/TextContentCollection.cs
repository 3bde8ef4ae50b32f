/*
 * Turns a list of TextContentInfo entries into a CSLA name/value list keyed by state id, fetched
 * through the data portal.
 */
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using Csla;
using Torvoto.Obdetor.Commons;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// Plain mutable holder; the collection below uses only its StateId and TextShow.
    /// </summary>
    public class TextContentInfo
    {
        private string _textShow;

        public string TextShow
        {
            get { return _textShow; }
            set { _textShow = value; }
        }

        private int _stateId;

        public int StateId
        {
            get { return _stateId; }
            set { _stateId = value; }
        }

        private int _languageId;

        public int LanguageId
        {
            get { return _languageId; }
            set { _languageId = value; }
        }

        private bool _isEnable;

        public bool IsEnable
        {
            get { return _isEnable; }
            set { _isEnable = value; }
        }

        public TextContentInfo(string textShow, int stateId, int languageId, bool isEnable)
        {
            _textShow = textShow;
            _stateId = stateId;
            _languageId = languageId;
            _isEnable = isEnable;
        }
    }

    public class TextContentCollection : NameValueListBase<int, string>
    {
        private TextContentCollection()
        {
        }

        public static TextContentCollection Fetch(List<TextContentInfo> infos)
        {
            return DataPortal.Fetch<TextContentCollection>(infos);
        }

        private void DataPortal_Fetch(List<TextContentInfo> infos)
        {
            foreach (TextContentInfo info in infos)
            {
                // Each entry becomes one pair with the literal suffix {R} appended, e.g. StateId 2
                // and "Run" give (2, "Run{R}"). LanguageId and IsEnable are ignored, so disabled
                // entries are added too. Repeated StateIds each add a pair, and a null list throws
                // when enumerated.
                Items.Add(new NameValuePair(info.StateId, info.TextShow + "{R}"));
            }
        }
    }
}
