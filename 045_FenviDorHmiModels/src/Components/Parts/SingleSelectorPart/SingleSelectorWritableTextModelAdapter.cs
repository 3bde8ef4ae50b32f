/*
 * Presents one state of a single-selector setting model as a writable text model, so general text
 * editing code can work on that state's per-language texts. The outer adapter picks the state by
 * the status id given at construction. Each language entry is wrapped in a
 * SingleSelectorWritableTextModelItemAdapter whose Text setter writes straight into the model.
 * Layout properties are fixed at centred alignment with an empty margin. GetTrySetTextModelItem
 * separately gathers the fonts that apply under the model's current data source root type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart.Setting;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.TextLibrary;

namespace FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart
{
    /// <summary>
    ///     可用于文本的状态集合的适配器
    /// </summary>
    public class SingleSelectorWritableTextModelAdapter : IWritableTextModel
    {
        #region fields

        /// <summary>
        /// The adapter reads through this model on every access, so edits made through it show up
        /// in the model at once.
        /// </summary>
        private readonly ISingleSelectorSettingModel _singleSelectorSettingInfo;

        #endregion

        #region props

        #region IReadonlyTextModel Members

        public TextUsingType UsingType
        {
            get { return this._singleSelectorSettingInfo.TextSourceUsingType.TextSourceUsingTypeConverter(); }
        }

        public Guid TextLibraryId
        {
            get { return this._singleSelectorSettingInfo.TextLibId; }
        }

        /// <summary>
        /// Set once in the constructor; Items, AddItem, InsertItem and TryGetTextModelItem all work
        /// on the state whose Id equals this value.
        /// </summary>
        public int TextLibraryStatusId { get; private set; }

        /// <summary>
        /// Always false and setting it throws, while the alignment and margin setters below
        /// silently ignore the value.
        /// </summary>
        public bool UsePositionSettingsOfItem
        {
            get { return false; }
            set { throw new NotSupportedException(); }
        }

        public HorizontalAlignment HorizontalAlignment
        {
            get { return System.Windows.HorizontalAlignment.Center; }
            set { }
        }

        public VerticalAlignment VerticalAlignment
        {
            get { return System.Windows.VerticalAlignment.Center; }
            set { }
        }

        public Thickness Margin
        {
            get { return new Thickness(); }
            set { }
        }

        IEnumerable<IReadonlyTextModelItem> IReadonlyTextModel.Items
        {
            get { return Items; }
        }

        #endregion

        #region IWriteableTextModel Members

        public IEnumerable<IWritableTextModelItem> Items
        {
            get
            {
                // A deferred query, evaluated on each enumeration: it takes states whose Id equals
                // the status id, flattens their language texts, and drops entries with invalid
                // language ids so the item adapter's constructor check does not throw.
                return this._singleSelectorSettingInfo.SingleSelectorStateInfos
                    .Where(t => t.Id == TextLibraryStatusId)
                    .SelectMany(t => t.LanguageTextInfos)
                    .Where(t => LanguageIdConstraint.CheckLanguageId(t.LanguageSN))
                    .Select(t => new SingleSelectorWritableTextModelItemAdapter(t));
            }
        }

        #endregion

        #endregion

        #region methods

        public IWritableTextModelItem AddItem(IReadonlyLanguageConfigItem languageConfig)
        {
            // GetItemById on the model resolves the state; the new entry is added to that state's
            // list and returned wrapped.
            return new SingleSelectorWritableTextModelItemAdapter(this._singleSelectorSettingInfo.GetItemById(TextLibraryStatusId).Add(languageConfig));
        }

        public IWritableTextModelItem InsertItem(int index, IReadonlyLanguageConfigItem languageConfig)
        {
            return new SingleSelectorWritableTextModelItemAdapter(this._singleSelectorSettingInfo.GetItemById(TextLibraryStatusId).Insert(index, languageConfig));
        }

        IReadonlyTextModelItem IReadonlyTextModel.TryGetTextModelItem(int languageId)
        {
            return TryGetTextModelItem(languageId);
        }

        public IWritableTextModelItem TryGetTextModelItem(int languageId)
        {
            LanguageIdConstraint.CheckLanguageIdArgument(languageId, "languageId");

            // Returns null rather than throwing when the state has no entry for the language.
            ISingleSelectorLanguageTextModel result = this._singleSelectorSettingInfo.GetItemById(TextLibraryStatusId).TryGetItemById(languageId);
            if (result != null)
                return new SingleSelectorWritableTextModelItemAdapter(result);
            return null;
        }

        public List<IWritableFont> GetTrySetTextModelItem()
        {
            var result = new List<IWritableFont>();

            // Root types not listed here give an empty list.
            switch (this._singleSelectorSettingInfo.CurrentDataSourceRootType)
            {
                case DataSourceRootType.无数据源:
                case DataSourceRootType.绑定字符文本:
                    // With no data source or 绑定字符文本, fonts come from every language text of every
                    // state, not only the current status id; two states with three languages each
                    // give six fonts.
                    var appStateInfos = this._singleSelectorSettingInfo.SingleSelectorStateInfos.ToList();
                    if (appStateInfos != null)
                    {
                        foreach (var item in appStateInfos)
                        {
                            foreach (var state in item.LanguageTextInfos)
                            {
                                result.Add(state.FontInfo);
                            }
                        }
                    }
                    break;  
                case DataSourceRootType.工程数据库:
                case DataSourceRootType.绑定字符文本表Text:
                case DataSourceRootType.绑定字符文本表Symbol:
                case DataSourceRootType.绑定字符文本表Conditional:
                    // For these root types the single setting-level font is used, and only when it
                    // is writable.
                    var fontInfo = this._singleSelectorSettingInfo.FontInfo as IWritableFont;
                    if (fontInfo != null)
                    {
                        result.Add(fontInfo);
                    }
                    break;
            }

            return result;
        }

        #endregion

        #region ctor

        public SingleSelectorWritableTextModelAdapter([NotNull] ISingleSelectorSettingModel singleSelectorSettingInfo, int statusId)
        {
            if (singleSelectorSettingInfo == null)
                throw new ArgumentNullException("singleSelectorSettingInfo");

            // The status id is checked before anything is stored, so an invalid id produces no
            // adapter.
            TextLibraryIdConstraint.CheckStatusIdArgument(statusId, "statusId");
            TextLibraryStatusId = statusId;

            this._singleSelectorSettingInfo = singleSelectorSettingInfo;
        }

        #endregion
    }

    /// <summary>
    /// Wraps one language text entry and reads and writes it in place, so Text changes go straight
    /// to the model.
    /// </summary>
    public class SingleSelectorWritableTextModelItemAdapter : IWritableTextModelItem
    {
        #region fields

        private readonly ISingleSelectorLanguageTextModel _languageTextInfo;

        #endregion

        #region props

        #region IWritableTextModelItem Members

        public string Text
        {
            get { return _languageTextInfo.LanguageText; }
            set { _languageTextInfo.LanguageText = value; }
        }

        public IWritableFont Font
        {
            get { return _languageTextInfo.FontInfo; }
        }

        IReadonlyFont IReadonlyTextModelItem.Font
        {
            get { return this.Font; }
        }

        public int LanguageId
        {
            get { return _languageTextInfo.LanguageSN; }
        }

        /// <summary>
        /// Unlike the outer adapter, whose layout setters ignore values, these setters throw
        /// NotSupportedException.
        /// </summary>
        public HorizontalAlignment HorizontalAlignment
        {
            get { return System.Windows.HorizontalAlignment.Center; }
            set { throw new NotSupportedException(); }
        }

        public VerticalAlignment VerticalAlignment
        {
            get { return System.Windows.VerticalAlignment.Center; }
            set { throw new NotSupportedException(); }
        }

        public Thickness Margin
        {
            get { return new Thickness(); }
            set { throw new NotSupportedException(); }
        }

        #endregion

        #endregion

        #region ctor

        public SingleSelectorWritableTextModelItemAdapter([NotNull] ISingleSelectorLanguageTextModel singleSelectorLanguageTextInfo)
        {
            if (singleSelectorLanguageTextInfo == null)
                throw new ArgumentNullException("singleSelectorLanguageTextInfo");

            // An entry with an invalid language id is rejected here, which is why the outer Items
            // query filters with CheckLanguageId first.
            LanguageIdConstraint.CheckLanguageIdArgument(singleSelectorLanguageTextInfo.LanguageSN, "singleSelectorLanguageTextInfo.LanguageSN");
            this._languageTextInfo = singleSelectorLanguageTextInfo;
        }

        #endregion
    }
}
