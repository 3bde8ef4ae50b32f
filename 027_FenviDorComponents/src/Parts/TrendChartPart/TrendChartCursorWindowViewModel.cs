/*
 * Edits a trend chart cursor window's settings: title and table fonts, per-language first-line
 * text, label use and which cursor terms are in use. The constructor first aligns the per-language
 * lists with the project's languages, then subscribes to model and table-font changes. TitleFont
 * and TableFont look up their entry by the model's DisplayLanguage. While font fit is on, table
 * font changes are passed on to the title font. Font editing opens a modal FontSettingViewModel
 * dialog, and label texts are picked from the text library.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Caliburn.Micro;
using ContinuousLinq;
using FenviDor.Asynchronous;
using FenviDor.Components.Parts;
using FenviDor.Hmi;
using FenviDor.HMI;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.View;
using Torvoto.Obdetor.Commons.Windows.Commands;
namespace FenviDor.Components.Parts.TrendChartPart
{
    /// <summary>
    /// TrendChartCursorWindow的视图模型
    /// </summary>
    internal class TrendChartCursorWindowViewModel : ScreenBase<TrendChartCursorWindowInfo>
    {
        /// <summary>
        /// Project languages read once at construction; AdjustList pads and trims each per-language
        /// list against this set.
        /// </summary>
        private readonly LanguageInfoCollection _langInfoList;

        private TrendChartCursorWindowView trendChartCursorWindowView;

        private LanguageSelectorViewModel _languageSelectorView;
        private TrendChartCursorTermInfo _selectTrendChartCursor;
        private ICommand _chooseLabelCommand;
        private ReadOnlyContinuousCollection<LanguageItem> _languages;

        /// <summary>
        /// Gives the title and table font lists and the first-line texts one entry per project language
        /// before any handlers are attached, so later lookups by language can find an entry.
        /// </summary>
        public TrendChartCursorWindowViewModel(TrendChartCursorWindowInfo trendChartCursorWindow)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.Cursor.and.Information.Window}");
            Model = trendChartCursorWindow;
            _langInfoList = FsProjectService.CurrentProject.HMIConfigInfo.LanguageConfigInfo.LanguageInfos;
            this.AdjustList(Model.TitleFontCollection);
            this.AdjustList(Model.TableFontCollection);
            this.AdjustList(Model.FirstLineDisplay);

            // The language items come from HmiServices' current project, while _langInfoList came
            // from FsProjectService.
            var project = HmiServices.ProjectService.CurrentProject;

            // Removing the handler before adding it keeps a single subscription if the same model
            // object is wired again.
            Model.PropertyChanged -= this.Model_PropertyChanged;
            Model.PropertyChanged += this.Model_PropertyChanged;

            this.Model.TableFontCollection.ChildChanged -= TableFontCollection_ChildChanged;
            this.Model.TableFontCollection.ChildChanged += TableFontCollection_ChildChanged;
            Languages = project.Services.LanguageConfigurationService.GetLanguageItems();
            TableDrawingView = new TableDrawingViewModel(Model.TableDrawing);
        }

        /// <summary>The cursor window's table (borders, colours, split lines), shown by the hosted table panel.</summary>
        public TableDrawingViewModel TableDrawingView { get; private set; }

        /// <summary>
        /// Makes the list's keys match the project language SNs exactly. A missing language gets a
        /// default that depends on the value type: defaultString for string, Guid.Empty for Guid,
        /// or a clone of the language's font switched to vector type for FontInfo. Any other type
        /// adds nothing.
        /// </summary>
        private void AdjustList<P, T>(ILocalizedList<P, T> list, string defaultString = null)
        {
            foreach (var langInfo in this._langInfoList)
            {
                if (!list.ContainsKey(langInfo.SN))
                {
                    if (typeof(T) == typeof(string))
                    {
                        ((ILocalizedList<P, string>)list).Add(langInfo.SN, defaultString);
                    }
                    else if (typeof(T) == typeof(Guid))
                    {
                        ((ILocalizedList<P, Guid>)list).Add(langInfo.SN, Guid.Empty);
                    }
                    else if (typeof(T) == typeof(FontInfo))
                    {
                        var fontInfo = langInfo.FontInfo.Clone();
                        fontInfo.FontType = FontType.Vector;
                        ((ILocalizedList<P, FontInfo>)list).Add(langInfo.SN, fontInfo);
                    }
                }
            }
            // Then drops entries for languages no longer in the project. After a removal, i steps
            // back so the element that shifted into slot i is checked too. With keys [1,5,2] and
            // languages {1,2}, 5 is removed at i=1, and index 1, now holding 2, is checked next.
            for (int i = 0; i < list.Count; i++)
            {
                if (!_langInfoList.Any(langInfo => langInfo.SN == list[i].Key))
                {
                    list.Remove(list[i]);
                    i--;
                }
            }
        }

        private void TableFontCollection_ChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            // Table-to-title syncing happens only while font fit is on.
            if (!Model.IsUseFontFit)
            {
                return;
            }
            if (e.ChildObject is FontInfo)
            {
                // Child changes that carry no property-change arguments are ignored.
                if (e.PropertyChangedArgs == null)
                {
                    return;
                }
                // Passes the current language's table and title fonts to FontInfo.Copy, in the
                // same argument order Model_PropertyChanged uses for every language.
                FontInfo.Copy(TableFont, TitleFont);
            }
        }

        /// <summary>
        /// 当前界面表格显示的字型
        /// </summary>
        public FontInfo TableFont
        {
            // Linear search by the model's DisplayLanguage. It returns null when no entry has that
            // key; AdjustList rules this out for any project language SN.
            get
            {
                foreach (var fontInfo in Model.TableFontCollection)
                {
                    if (fontInfo.Key == this.Model.DisplayLanguage)
                    {
                        return fontInfo.Value;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// 当前界面标题名的字型
        /// </summary>
        public FontInfo TitleFont
        {
            // Same lookup as TableFont, over the title font list; null when the display language
            // has no entry.
            get
            {
                foreach (var fontInfo in Model.TitleFontCollection)
                {
                    if (fontInfo.Key == this.Model.DisplayLanguage)
                    {
                        return fontInfo.Value;
                    }
                }
                return null;
            }
        }

        protected override object CreateView()
        {
            this.trendChartCursorWindowView = new TrendChartCursorWindowView();
            return this.trendChartCursorWindowView;
        }

        public LanguageSelectorViewModel LanguageSelectorView
        {
            get { return this._languageSelectorView; }
            set
            {
                if (value == this._languageSelectorView) { return; }
                this._languageSelectorView = value;
                this.NotifyOfPropertyChange(() => this.LanguageSelectorView);
            }
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Turning labels on or off is pushed down to every cursor term.
            if (e.PropertyName == TrendChartCursorWindowInfo.IsUseLableProperty.Name)
            {
                foreach (var cursorTermInfo in Model.TrendChartCursorTerm)
                {
                    cursorTermInfo.IsUseLabel = Model.IsUseLable;
                }
            }
            if (e.PropertyName == TrendChartCursorWindowInfo.IsUseFontFitProperty.Name)
            {
                // Only switching fit on copies fonts; switching it off leaves the title fonts as
                // they are.
                if (Model.IsUseFontFit)
                {
                    // Pairs entries by index, so both font lists must hold the same languages in
                    // the same order, and the title list must be at least as long as the table
                    // list.
                    for (int i = 0; i < Model.TableFontCollection.Count; i++)
                    {
                        FontInfo.Copy(Model.TableFontCollection[i].Value, Model.TitleFontCollection[i].Value);
                    }
                }
            }
        }

        public TrendChartCursorTermInfo SelectTrendChartCursor
        {
            get { return _selectTrendChartCursor; }
            set
            {
                if (value == _selectTrendChartCursor) { return; }
                _selectTrendChartCursor = value;
                this.NotifyOfPropertyChange(() => SelectTrendChartCursor);
            }
        }

        /// <summary>
        /// Sets IsUse on every cursor term behind a wait dialog. Progress is i/count after term i
        /// is set: with 4 terms it reads 0, 0.25, 0.5, 0.75, and with no terms it stays 0.
        /// </summary>
        public void CheckAll(bool isChecked)
        {
            using (var monitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:Fs.ShowDialog.CheckAllMessage}")))
            {
                monitor.Progress = 0;
                for (int i = 0; i < Model.TrendChartCursorTerm.Count; i++)
                {
                    Model.TrendChartCursorTerm[i].IsUse = isChecked;
                    monitor.Progress = (double)i / Model.TrendChartCursorTerm.Count;
                }
            }
        }

        public ICommand ChooseLabelCommand
        {
            // Created on first read and reused afterwards.
            get { return _chooseLabelCommand ?? (_chooseLabelCommand = new DelegateCommand<TrendChartCursorTermInfo>(ChooseLabel)); }
        }

        private void ChooseLabel(TrendChartCursorTermInfo item)
        {
            // A null result leaves the term's label unchanged.
            var selectedTextItem = TextLibService.OpenTextLibAndReturnUserSelected(null);
            if (selectedTextItem != null)
            {
                // Going through Guid.Empty first means that picking the text item already assigned
                // still registers as a value change.
                item.TitleTxtLibId = Guid.Empty;
                item.TitleTxtLibId = selectedTextItem.Id;
            }
        }

        /// <summary>
        /// Only re-raises the IsString notification.
        /// </summary>
        public void LanguageChanged()
        {
            UpdateTableShow();
        }

        public bool IsString
        {
            get
            {
                // True when at least one cursor term is in use; false for an empty term list.
                return Model.TrendChartCursorTerm.Any(info => info.IsUse);
            }
        }

        void UpdateTableShow()
        {
            NotifyOfPropertyChange(() => IsString);
        }

        /// <summary>
        /// 选择标题字型
        /// </summary>
        public void TitleSet()
        {
            SetFont(TitleFont);
        }

        /// <summary>
        ///选择表格字类型
        /// </summary>
        public void TableSet()
        {
            // The table font dialog hides the colour option, while the title font dialog shows it.
            SetFont(TableFont, false);
        }

        private void SetFont(FontInfo info, bool isColorVisible = true)
        {
            // The window manager is resolved from the IoC container each time a font dialog opens.
            var fontWindowManager = IoC.Get<IWindowManager>(null);
            var fontView = new FontSettingViewModel(info, true, isColorVisible)
            {
                DisplayName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.OperateLogNormalView_SetFont}"),
                OrientationVisibility = System.Windows.Visibility.Collapsed,
                ShadowEffectVisibility = System.Windows.Visibility.Collapsed
            };
            fontWindowManager.ShowDialog(fontView);
        }

        /// <summary>
        ///此标题支持的语言
        /// </summary>
        public ReadOnlyContinuousCollection<LanguageItem> Languages
        {
            get { return _languages; }
            private set
            {
                if (value == _languages) { return; }
                _languages = value;
                this.NotifyOfPropertyChange(() => Languages);
            }
        }

        public void OnTextChanged(string text)
        {
             // Requires an entry keyed by DisplayLanguage, which AdjustList provides for each
             // project language.
             Model.FirstLineDisplay.Where(x => x.Key == this.Model.DisplayLanguage).FirstOrDefault().Value = text;
            // Flipping IsUseLable and then restoring it leaves the value unchanged but prompts the
            // listeners of that property, including Model_PropertyChanged, which re-applies it to
            // each cursor term, to react after the text edit.
            var useLabelTemp = Model.IsUseLable;
            Model.IsUseLable = !Model.IsUseLable;
            Model.IsUseLable = useLabelTemp;
        }
    }
}
