/*
 * Wraps history data table settings so a user interface can bind to them. Each property reads or
 * writes the wrapped instance and raises PropertyChanged so bound views refresh. TitleDescribe
 * picks the title entry whose key matches the current DisplayLanguage, and changing the language
 * raises TitleDescribe again. The list class calls Clone() on a table collection, wraps each entry
 * of the result, and can push one display language to every wrapper.
 */
using System;
using System.Collections.ObjectModel;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;

namespace FenviDor.Components.Parts.HistoryDataPart
{
    /// <summary>
    /// 用于界面显示的类
    /// </summary>
    [Serializable]
    public class HistoryDataTableInfoForShow : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Every property except DisplayLanguage goes through this instance; the parameterless
        /// constructor leaves it null, so those properties need an object built with the other
        /// constructor.
        /// </summary>
        private readonly HistoryDataTableInfo _tableInfo;
        public HistoryDataTableInfo TableInfo { get { return _tableInfo; } }
        /// <summary>
        /// Language key used to choose a TitleDescribe entry; it stays 0 until set.
        /// </summary>
        private int _displayLanguage;
        public int DisplayLanguage
        {
            get { return _displayLanguage; }
            set
            {
                if (_displayLanguage != value)
                {
                    _displayLanguage = value;
                    NotifyPropertyChanged("DisplayLanguage");
                    // TitleDescribe depends on the language, so bound views are told to read it
                    // again as well.
                    NotifyPropertyChanged("TitleDescribe");
                }
            }
        }
        public HistoryDataTableInfoForShow(HistoryDataTableInfo tableInfo)
        {
            _tableInfo = tableInfo;
        }

        public HistoryDataTableInfoForShow()
        {

        }

        public Boolean IsUse
        {
            get { return _tableInfo.IsUse; }
            // These three setters raise the notification even when the value is unchanged, while
            // the later setters compare first.
            set { _tableInfo.IsUse = value; NotifyPropertyChanged("IsUse"); }
        }
        public HistoryDataTableTypes HistoryDataTableType
        {
            get { return _tableInfo.HistoryDataTableType; }
            set { _tableInfo.HistoryDataTableType = value; NotifyPropertyChanged("HistoryDataTableType"); }
        }
        public int ChannelId
        {
            get { return _tableInfo.ChannelId; }
            set { _tableInfo.ChannelId = value; NotifyPropertyChanged("ChannelId"); }
        }
        public string TitleDescribe
        {
            get
            {
                // Returns the first entry whose Key equals DisplayLanguage; with entries (0,"A")
                // and (1,"B") and language 1 the result is "B", and with language 2 it is an empty
                // string.
                foreach (var item in _tableInfo.TitleDescribeCollection)
                {
                    if (item.Key == DisplayLanguage)
                        return item.Value;
                }
                return string.Empty;
            }
            set
            {
                // Replaces the matching entry at the same index so the order of entries is kept;
                // if no entry has the current language, the value is not stored and nothing is
                // raised.
                for (int i = 0; i < _tableInfo.TitleDescribeCollection.Count; i++)
                {
                    if (_tableInfo.TitleDescribeCollection[i].Key == DisplayLanguage)
                    {
                        _tableInfo.TitleDescribeCollection.RemoveAt(i);
                        _tableInfo.TitleDescribeCollection.Insert(i, DisplayLanguage, value);
                        NotifyPropertyChanged("TitleDescribe");
                        // Stops at the first match, so only one entry for that language is
                        // replaced.
                        return;
                    }
                }
            }
        }
        public Guid TitleTxtLibId
        {
            get { return _tableInfo.TitleTxtLibId; }
            set { if (_tableInfo.TitleTxtLibId != value) { _tableInfo.TitleTxtLibId = value; NotifyPropertyChanged("TitleTxtLibId"); } }
        }
        public string FontColor
        {
            get { return _tableInfo.FontColor; }
            set
            {
                if (_tableInfo.FontColor != value)
                {
                    _tableInfo.FontColor = value;
                    NotifyPropertyChanged("FontColor");
                }
            }
        }
        public string DefaultColor
        {
            get { return _tableInfo.DefaultColor; }
            set { if (_tableInfo.DefaultColor != value) { _tableInfo.DefaultColor = value; NotifyPropertyChanged("DefaultColor"); } }
        }

        public DataType DataType
        {
            get { return _tableInfo.DataType; }
            set { if (_tableInfo.DataType != value) { _tableInfo.DataType = value; NotifyPropertyChanged("DataType"); } }
        }

        public int Integer
        {
            get { return _tableInfo.Integer; }
            set
            {
                if (_tableInfo.Integer != value)
                {
                    _tableInfo.Integer = value;
                    this.NotifyPropertyChanged("Integer");
                }
            }
        }
        public int Decimal
        {
            get { return _tableInfo.Decimal; }
            set
            {
                if (_tableInfo.Decimal != value)
                {
                    _tableInfo.Decimal = value;
                    this.NotifyPropertyChanged("Decimal");
                }
            }
        }
        public bool IsUseLeadZero
        {
            get { return _tableInfo.IsUseLeadZero; }

            set
            {
                if (_tableInfo.IsUseLeadZero != value)
                {
                    _tableInfo.IsUseLeadZero = value;
                    this.NotifyPropertyChanged("IsUseLeadZero");
                }
            }
        }

        #region Single Language Data Access
        /// <summary>
        /// Only TitleDescribeCollection is notified here, so a view bound to TitleDescribe shows
        /// the new collection's text after its next notification.
        /// </summary>
        public LocalizedTitleDescriptionCollection TitleDescribeCollection
        {
            get { return _tableInfo.TitleDescribeCollection; }
            set
            {
                if (_tableInfo.TitleDescribeCollection != value)
                {
                    _tableInfo.TitleDescribeCollection = value;
                    NotifyPropertyChanged("TitleDescribeCollection");
                }
            }
        }
        #endregion

        #region INotifyPropertyChanged Members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        #endregion

        public void NotifyPropertyChanged(string propertyName)
        {
            // With no subscribers, nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(
                      propertyName));
            }
        }
    }

    /// <summary>
    /// 用于界面显示的类
    /// </summary>
    [Serializable]
    public class HistoryDataTableInfoListForShow : ObservableCollection<HistoryDataTableInfoForShow>
    {
        private HistoryDataTableCollection _tableCol;
        public HistoryDataTableCollection TableCol
        {
            get { return _tableCol; }
        }
        public HistoryDataTableInfoListForShow(HistoryDataTableCollection tableCol)
        {
            // The wrappers are built over the collection returned by Clone(), and TableCol exposes
            // that same collection, so it reflects edits made through the wrappers.
            _tableCol = tableCol.Clone();
            foreach (var item in _tableCol)
            {
                Add(new HistoryDataTableInfoForShow(item));
            }
        }

        public void SetDisplayLanguage(int displayLang)
        {
            foreach (var item in this)
            {
                // Each wrapper raises DisplayLanguage and TitleDescribe only when its own language
                // actually changes.
                item.DisplayLanguage = displayLang;
            }
        }

        public HistoryDataTableInfoListForShow Clone()
        {
            // Builds the copy from TableCol, so it starts from the edited state. The language is
            // taken from the first item alone, which assumes all items share one. An empty list
            // leaves the copy at language 0.
            var ret = new HistoryDataTableInfoListForShow(TableCol);
            if (Count > 0)
                ret.SetDisplayLanguage(Items[0].DisplayLanguage);
            return ret;
        }
    }
}
