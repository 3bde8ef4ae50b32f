/*
 * Edits a title setting inside a dialog. The constructor puts the model into edit mode, and
 * OnDeactivate either commits or rolls back those edits based on DialogResult. For the selected
 * language, CurrentContentInfo points at that language's content row, and one is created if
 * missing. CurrentLanguageTextInfo points at the language's entry in status 0 of the linked
 * text-library item when the title type is TextLib. Both are refreshed from the
 * NotifyOfPropertyChange override whenever LanguageSn, or all properties, change. The actions copy
 * label text or font settings to the other languages, save all labels as a new library item, or
 * pick a library item, and the save and pick actions reload the library item list afterwards.
 */
using System;
using System.Linq;
using Caliburn.Micro;
using Torvoto.Core;
using FenviDor.Hmi;
using FenviDor.Models.HMI;
using FenviDor.Project;
using FenviDor.Hmi.Services;
using FenviDor.View;
using Torvoto.Presentation.Services;
using HMI = FenviDor.Models.HMI;
using System.Windows;
using Csla;
using ICSharpCode.Core;


namespace FenviDor.HMI.Controls
{
    public class TitleSettingViewModel : DialogScreenBase<TitleSettingInfo>
    {

        #region Fields

        /// <summary>
        /// Serial number of the language being edited. It is matched against LanguageInfo.SN and
        /// against the LanguageSN of content rows and library texts.
        /// </summary>
        private int _languageSn;
        private LanguageInfoCollection _languageInfoCollection;
        private TextItemInfoCollection _textItemInfoCollection;

        /// <summary>
        /// Starts as a detached child object, so bindings see a non-null value before the
        /// constructor selects the real row.
        /// </summary>
        private TitleSettingContentInfo _currentContentInfo = TitleSettingContentInfo.CreateAsChild();

        /// <summary>
        /// Starts as a detached child object for the same reason; UpdateCurrentLanguageTextInfo
        /// later replaces it, possibly with null.
        /// </summary>
        private LanguageTextInfo _currentLanguageTextInfo = LanguageTextInfo.CreateAsChild();
        
        #endregion


        #region Constructors

        /// <summary>
        /// Constructs by TitleSettingInfo.
        /// </summary>
        /// <param name="info">The TitleSettingInfo.</param>
        public TitleSettingViewModel(TitleSettingInfo info)
        {
            // Created once per view model and handed to every save-to-library dialog that
            // SaveLabelToTextLib opens.
            TitleSettingSaveToTextLibInfo = TitleSettingSaveToTextLibInfo.CreateAsChild();

            this.Model = info;
            // Pairs with ApplyEdit or CancelEdit in OnDeactivate, which keep or discard together
            // the changes made while the dialog is open.
            Model.BeginEdit();

            // Must be assigned before the LanguageSn notification below, because the update that
            // notification triggers looks up fonts in this collection.
            LanguageInfoCollection = FsProjectService.CurrentProject.HMIConfigInfo.LanguageConfigInfo.LanguageInfos;

            LanguageInfo currentLanguage = AppService.Invoke<LanguageInfo>("GetCurrentLanguageInfo");
            // Setting the field and raising the LanguageSn change notification runs through the
            // NotifyOfPropertyChange override and loads the current content row and library text
            // for this language.
            _languageSn = currentLanguage.SN;
            NotifyOfPropertyChange(() => LanguageSn);

            // Runs after the current row has been selected, refreshing the stored labels of
            // existing rows from the library. The text item list is loaded last and may assign a
            // default TextLibID.
            UpdateTitleSettingContentInfos();
            UpdataTextItemInfoCollection();
        }

        
        
        #endregion

        #region Dependency Properties & ReadOnly Properties

        #region LanguageSn
        /// <summary>
        /// Gets or Sets the LanguageSn.
        /// </summary>
        public int LanguageSn
        {
            get { return _languageSn; }
            set
            {
                // Equal values return early, so reselecting the same language does not reload the
                // current row or the library text.
                if (_languageSn == value) return;
                _languageSn = value;
                NotifyOfPropertyChange(() => LanguageSn);
            }
        }
        #endregion

        public TitleSettingSaveToTextLibInfo TitleSettingSaveToTextLibInfo { get; private set; }

        #region LanguageInfoCollection
        public LanguageInfoCollection LanguageInfoCollection
        {
            get { return _languageInfoCollection; }
            set
            {
                _languageInfoCollection = value;
                NotifyOfPropertyChange(() => LanguageInfoCollection);
            }
        } 
        #endregion

        #region TextItemInfoCollection
        public TextItemInfoCollection TextItemInfoCollection
        {
            get { return _textItemInfoCollection; }
            set
            {
                _textItemInfoCollection = value;
                NotifyOfPropertyChange(() => TextItemInfoCollection);
            }
        } 
        #endregion

        #region CurrentContentInfo
        /// <summary>
        /// Gets or Sets the CurrentContentInfo.
        /// </summary>
        public TitleSettingContentInfo CurrentContentInfo
        {
            get { return _currentContentInfo; }
            set
            {
                if (_currentContentInfo == value) return;
                _currentContentInfo = value;
                NotifyOfPropertyChange(() => CurrentContentInfo);
            }
        }
        #endregion

        #region CurrentLanguageTextInfo
        /// <summary>
        /// Gets or Sets the CurrentLanguageTextInfo.
        /// </summary>
        public LanguageTextInfo CurrentLanguageTextInfo
        {
            get { return _currentLanguageTextInfo; }
            set
            {
                // No equality check here: assigning the same object still raises the notification.
                _currentLanguageTextInfo = value;
                NotifyOfPropertyChange(() => CurrentLanguageTextInfo);
            }
        }
        #endregion

        #region ShowFontSetting
        
        private Visibility _showFontSetting;
        /// <summary>
        /// Gets or Sets the ShowFontSetting.
        /// </summary>
        public Visibility ShowFontSetting
        {
            get { return _showFontSetting; }
            set
            {
                if (_showFontSetting != value)
                {
                    _showFontSetting = value;
                    NotifyOfPropertyChange(() => ShowFontSetting);
                }
            }
        }
        #endregion

        #region OrientationVisibility

        private Visibility _orientationVisibility;

        /// <summary>
        /// Gets or sets the OrientationVisibility.
        /// </summary>
        public Visibility OrientationVisibility
        {
            get { return _orientationVisibility; }
            set
            {
                _orientationVisibility = value;
                NotifyOfPropertyChange(() => OrientationVisibility);
            }
        }
        #endregion
        #endregion

        #region  Actions

        /// <summary>
        /// This is Overrides
        /// </summary>
        public override void NotifyOfPropertyChange(string propertyName)
        {
            
            base.NotifyOfPropertyChange(propertyName);
            // An empty name means all properties changed and is treated as a language change too.
            // The content row is updated first because UpdateCurrentLanguageTextInfo reads
            // CurrentContentInfo.LanguageSN.
            if(propertyName == "LanguageSn" || propertyName == string.Empty)
            {
                UpdateCurrentContentInfo();
                UpdateCurrentLanguageTextInfo();
            }
        }

        /// <summary>
        /// Refreshes the stored label of every language row from entry 0 of the linked library item
        /// when the title type is TextLib. Rows with no matching language, or with no library text for
        /// their language, keep their existing content.
        /// </summary>
        private void UpdateTitleSettingContentInfos()
        {
            foreach (var titleSettingContentInfo in Model.TitleSettingContentInfos)
            {
                LanguageInfo languageInfo = LanguageInfoCollection.FirstOrDefault(o => o.SN == titleSettingContentInfo.LanguageSN);

                if(languageInfo != null)
                {
                    if (titleSettingContentInfo.FontInfo == null)
                    {
                        CopyFontInfo(titleSettingContentInfo.FontInfo, languageInfo.FontInfo);
                    }
                    if (Model.Type == TitleSettingType.TextLib)
                    {
                        TextItemInfo textItemInfo = null;
                        // An empty id skips the lookup, so textItemInfo stays null, the
                        // null-conditional chain below yields nothing and the label is left as it
                        // was.
                        if (Model.TextLibID!=Guid.Empty)
                        {
                            textItemInfo = AppService.Invoke<TextItemInfo>("HMI.GetTextItemInfoById", Model.TextLibID);
                        }
                        // Only the status with SN 0 is read; any other statuses of the library
                        // item are ignored.
                        TextStatusInfo textStatus = textItemInfo?.TextStatusInfos.FirstOrDefault(o => o.SN == 0);
                        LanguageTextInfo languageTextInfo = textStatus?.LanguageTextInfos.FirstOrDefault(o => o.LanguageSN == titleSettingContentInfo.LanguageSN);
                        if (languageTextInfo != null)
                            titleSettingContentInfo.LabelContent = languageTextInfo.LanguageText;
                    }
                    
                }
               
            }
        }

        /// <summary>
        /// Points CurrentContentInfo at the model's row for _languageSn. If no row has that
        /// language, a new one is appended to the model with that LanguageSN. Selecting a language
        /// that has no row yet therefore adds a row even if the user edits nothing.
        /// </summary>
        private void UpdateCurrentContentInfo()
        {
            TitleSettingContentInfo titleSettingContentInfo = Model.TitleSettingContentInfos.FirstOrDefault(o => o.LanguageSN == _languageSn);

            if (titleSettingContentInfo == null)
            {
                titleSettingContentInfo = Model.TitleSettingContentInfos.AddNew();
                titleSettingContentInfo.LanguageSN = _languageSn;
            }

            FontInfo font = LanguageInfoCollection.FirstOrDefault(o => o.SN == _languageSn)?.FontInfo;
            if(font != null)
            {
                if (titleSettingContentInfo.FontInfo == null)
                {
                    CopyFontInfo(titleSettingContentInfo.FontInfo, font);
                }
            }
            CurrentContentInfo = titleSettingContentInfo;
        }

        /// <summary>
        /// Reloads the library item list from the application service, then makes sure TextLibID is
        /// assigned. It either links a default item or assigns the current id again.
        /// </summary>
        private void UpdataTextItemInfoCollection()
        {
            TextItemInfoCollection = (TextItemInfoCollection)AppService.Invoke("HMI.GetTextItemInfos");
            // With items present and no linked id, the first item is linked; for example, three
            // items and Guid.Empty give the first item's Id. Otherwise the id is written as Empty
            // and then written back to its previous value, so the property is set twice with
            // differing values but ends unchanged.
            if (TextItemInfoCollection != null && TextItemInfoCollection.Count > 0 && Model.TextLibID == Guid.Empty)
            {
                Model.TextLibID = TextItemInfoCollection[0].Id;
            }
            else
            {
                Guid value = Model.TextLibID;
                Model.TextLibID = Guid.Empty;
                Model.TextLibID = value;
            }
        }

        /// <summary>
        /// Copies the eight text-format fields from source into the existing target object in
        /// place; the target reference itself is not replaced.
        /// </summary>
        private void CopyFontInfo(FontInfo target, FontInfo source)
        {
            target.Alignment = source.Alignment;
            target.FontColor = source.FontColor;
            target.FontName = source.FontName;
            target.FontSize = source.FontSize;
            target.FontType = source.FontType;
            target.IsBold = source.IsBold;
            target.IsItalic = source.IsItalic;
            target.IsUnderline = source.IsUnderline;
        }

        /// <summary>
        /// This is Sets the CurrentLanguageTextInfo data.
        /// </summary>
        public void UpdateCurrentLanguageTextInfo()
        {
            LanguageTextInfo languageTextInfo = null;
            // Titles that don't use the library get null here rather than an empty text object.
            if (Model.Type != TitleSettingType.TextLib)
            {
                CurrentLanguageTextInfo = null;
                return;
            }

            TextItemInfo textItemInfo = null;
            if(Model.TextLibID != Guid.Empty)
            {
                textItemInfo = AppService.Invoke<TextItemInfo>("HMI.GetTextItemInfoById", Model.TextLibID);
            }

            if(textItemInfo != null)
            {
                TextStatusInfo textStatusInfo = textItemInfo.TextStatusInfos.FirstOrDefault(o => o.SN == 0);
                if(textStatusInfo != null)
                {
                    // Matches on the current row's language, which UpdateCurrentContentInfo has
                    // already set to LanguageSn.
                    languageTextInfo = textStatusInfo.LanguageTextInfos.FirstOrDefault(o => o.LanguageSN == CurrentContentInfo.LanguageSN);
                }
            }
            // If any lookup step finds nothing, a new empty child object is used, so the view gets
            // an empty text instead of null.
            CurrentLanguageTextInfo = languageTextInfo ?? LanguageTextInfo.CreateAsChild();
        }

        /// <summary>
        /// This is copy text, (LabelText) and copy it to all languages
        /// </summary>
        public void CopyTextToAllLanguages()
        {
            // Only Label titles carry their own text; other types return without copying or
            // showing the message.
            if (Model.Type != TitleSettingType.Label)
                return;

            string labelText = CurrentContentInfo.LabelContent;

            // Every project language except the current one receives the text. A language with no
            // row gets a new row first, with that language's project font copied into it.
            foreach (var langInfo in LanguageInfoCollection.Where(o => o.SN != CurrentContentInfo.LanguageSN))
            {
                TitleSettingContentInfo titleSettingContentInfo = Model.TitleSettingContentInfos.FirstOrDefault(o => o.LanguageSN == langInfo.SN);

                if (titleSettingContentInfo == null)
                {
                    titleSettingContentInfo = Model.TitleSettingContentInfos.AddNew();
                    titleSettingContentInfo.LanguageSN = langInfo.SN;
                    CopyFontInfo(titleSettingContentInfo.FontInfo, langInfo.FontInfo);
                }

                titleSettingContentInfo.LabelContent = labelText;
            }

            // The message is shown after the loop even when there are no other languages to copy
            // to.
            Torvoto.Presentation.Services.MessageService.Show(StringParser.Parse("${res:FenviDor.HMI.Controls.TitleSetting.CopyTextToAllLanguages.Message}"), String.Empty, MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        /// <summary>
        /// This is copy font (state), and copy it to all languages
        /// </summary>
        public void CopyStateToAllLanguages()
        {
            // Unlike the label copy, this runs for every title type. It overwrites the font of
            // both existing and newly added rows with the current row's font.
            foreach (var langInfo in LanguageInfoCollection.Where(o => o.SN != CurrentContentInfo.LanguageSN))
            {
                TitleSettingContentInfo titleSettingContentInfo = Model.TitleSettingContentInfos.FirstOrDefault(o => o.LanguageSN == langInfo.SN);

                if (titleSettingContentInfo == null)
                {
                    titleSettingContentInfo = Model.TitleSettingContentInfos.AddNew();
                    titleSettingContentInfo.LanguageSN = langInfo.SN;
                }

                CopyFontInfo(titleSettingContentInfo.FontInfo, CurrentContentInfo.FontInfo);
            }

            Torvoto.Presentation.Services.MessageService.Show(StringParser.Parse("${res:FenviDor.HMI.Controls.TitleSetting.CopyStateToAllLanguages.Message}"), String.Empty, MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        /// <summary>
        /// This is saves (LabelText) to Text Libaray
        /// </summary>
        public void SaveLabelToTextLib()
        {
            // Builds a new library item with a fresh Id and a single status with SN 0. That status
            // holds one language text per content row; for example, a model with rows for two
            // languages yields two LanguageTextInfo entries.
            TextItemInfo textItemInfo = TextItemInfo.CreateAsChild();
            textItemInfo.Id = Guid.NewGuid();

            // The ?? keeps any collection CreateAsChild already made and creates one only when it
            // is null.
            textItemInfo.TextStatusInfos = textItemInfo.TextStatusInfos ?? DataPortal.CreateChild<TextStatusInfoCollection>();
            TextStatusInfo textStatusInfo = textItemInfo.TextStatusInfos.AddNew();
            textStatusInfo.SN = 0;

            textStatusInfo.LanguageTextInfos = textStatusInfo.LanguageTextInfos ?? DataPortal.CreateChild<LanguageTextInfoCollection>();

            foreach (var contentInfo in Model.TitleSettingContentInfos)
            {
                LanguageTextInfo languageTextInfo = textStatusInfo.LanguageTextInfos.AddNew();
                languageTextInfo.LanguageSN = contentInfo.LanguageSN;
                languageTextInfo.LanguageText = contentInfo.LabelContent;
            }

            IWindowManager windowManager = IoC.Get<IWindowManager>();
            var vm = new TitleSettingSaveToTextLibViewModel(TitleSettingSaveToTextLibInfo) { TextItemInfo = textItemInfo };

            // The list is reloaded only when the dialog returns true. This method does not itself
            // set Model.TextLibID to the new item's Id.
            if (windowManager.ShowDialog(vm) == true)
            {
                UpdataTextItemInfoCollection();
            }
        }

        /// <summary>
        /// Creates the view.
        /// </summary>
        protected override object CreateView()
        {
            return new TitleSettingView();
        }

        #region Open Test Lib
        /// <summary>
        /// This is open Text lib
        /// </summary>
        public void OpenTextLib()
        {
            // When no project is open or nothing is selected, the link is cleared to Guid.Empty.
            // The reload that follows then links the first library item if there is one.
            var item = HmiServices.ProjectService.CurrentProject?.Services.TextLibraryService.SelectFromTextLibrary(Model.TextLibID);
            Model.TextLibID = item != null ? item.Id : Guid.Empty;
            UpdataTextItemInfoCollection();
        }
        #endregion

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // The view's parent is cast to a Window, which is given a fixed size, no taskbar entry
            // and a centered start once the view loads.
            var parent = (view as FrameworkElement).Parent as System.Windows.Window;
            parent.ResizeMode = ResizeMode.NoResize;
            parent.ShowInTaskbar = false;
            parent.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            // True commits the edits begun in the constructor. Any other result, including null
            // when the window closes without a choice, rolls them back.
            if (DialogResult == true)
            {
                Model.ApplyEdit();
            }
            else
            {
                Model.CancelEdit();
            }
        }

        #endregion
    }
}
