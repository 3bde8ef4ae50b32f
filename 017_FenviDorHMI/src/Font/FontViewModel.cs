/*
 * Edits a NewFontInfo model for a screen. On initialization it builds the font-size choices and a
 * map of installed system fonts plus the .ttf files in the library Fonts directory. It then shows
 * the display name that matches the model's font and runs the model's font-name rule. Import
 * copies a font chosen through the project's font template service into the model, Save stores the
 * model as a new font template, and Advanced opens a dialog on the advanced settings. Handled
 * numeric-char messages make the model re-run its monospaced and font-type rules, and turning off
 * ASCII-only replaces the font name with the configured library font.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Collections;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Font;
using FenviDor.Hmi.Components.Parts.NumericChar.Message;
using FenviDor.Hmi.Services;
using FenviDor.UI;
using FenviDor.View;

using FenviDor.Hmi.Font.Advanced;
using IWindowManager = Caliburn.Micro.IWindowManager;

namespace FenviDor.Hmi.Font
{
    public class FontViewModel : ScreenWithModel<NewFontInfo>, IHandle<NumericCharCharSettingChangedMessage>,IHandle,
        IHandle<NumericCharIsOnlyAsciiChangedMessage>,
        IHandle<NumericCharOperationAttribChangedMessage>
    {
        private readonly IDependencyResolver _resolver;
        private readonly IWindowManager _windowManager;
        private readonly IViewSettingsProvider                         _viewSettingsProvider;
        private          bool                                          _canChooseColor     = true;
        private          bool                                          _canImport          = true;
        private          string                                        _displayText;
        /// <summary>
        /// Nothing in this class sets it, so it keeps its default of false.
        /// </summary>
        private          bool                                          _canShowMonospaced;
        /// <summary>
        /// Starts true, so the library-font substitution in OnInitialize is skipped unless
        /// IsOnlyAscii was set false before then.
        /// </summary>
        private          bool                                          _isOnlyAscii = true;
        private Visibility _isShowPositionStyle;
        /// <summary>
        /// The size list holds 5–36 in steps of 1 (32 values), 38–200 in steps of 2 (82 values) and
        /// seven larger fixed sizes, 121 entries in all.
        /// </summary>
        protected override void OnInitialize() {
            base.OnInitialize();
            FontSizes = new ObservableCollection<double>();
            for (var i = 5; i <= 36; i++) {
                FontSizes.Add(i);
            }
            for (var i = 38; i <= 200; i += 2) {
                FontSizes.Add(i);
            }

            FontSizes.Add(210);
            FontSizes.Add(220);
            FontSizes.Add(232);
            FontSizes.Add(240);
            FontSizes.Add(250);
            FontSizes.Add(260);
            FontSizes.Add(264);

            // Copies the statically cached font map. Each key is a family's en-us name and each
            // value is the name returned by GetName(0).
            Fonts = new ObservableDictionary<string, string>(InstalledFonts.Instance);
            // DisplayText is set only when the model's FontName is an en-us key in the map.
            // Otherwise it keeps its current value, which is null on first initialization.
            if (Fonts.Any(t => t.Key == Model.FontName)) {
                DisplayText = Fonts.FirstOrDefault(t => t.Key == Model.FontName).Value;
            }
            if (!IsOnlyAscii) {
                // With no current project the null-conditional yields null, and FontName is
                // cleared.
                Model.FontName = HmiServices.ProjectService.CurrentProject?.Services.GlobalConfigurationService.GetFontNameByFontLibType();
            }

            // Runs the FontName availability rule and then re-raises IsMonospaced and FontType so
            // their numeric-char rules run with the loaded values.
            Model.CheckRules();
        }

        /// <summary>
        /// All three dependencies are required; a null argument throws ArgumentNullException before
        /// any field is usable.
        /// </summary>
        public FontViewModel([NotNull] IDependencyResolver resolver, [NotNull]IWindowManager windowManager, [NotNull]IViewSettingsProvider viewSettingsProvider)
        {
            _resolver             = resolver             ?? throw new System.ArgumentNullException(nameof(resolver));
            _windowManager        = windowManager        ?? throw new System.ArgumentNullException(nameof(windowManager));
            _viewSettingsProvider = viewSettingsProvider ?? throw new System.ArgumentNullException(nameof(viewSettingsProvider));
        }

        public bool CanChooseColor
        {
            get { return _canChooseColor; }
            set
            {
                // Like every setter in this class, it returns early on an unchanged value, so
                // change notification is raised only for real changes.
                if (value == _canChooseColor) { return; }

                _canChooseColor = value;

                NotifyOfPropertyChange(() => CanChooseColor);
            }
        }

        public bool CanImport
        {
            get { return _canImport; }
            set
            {
                if (value == _canImport) { return; }

                _canImport = value;

                NotifyOfPropertyChange(() => CanImport);
            }
        }

        public ObservableCollection<double> FontSizes { get; private set; }

        public ObservableDictionary<string, string> Fonts { get; private set; }

        public string DisplayText
        {
            get { return _displayText; }
            set
            {
                if (value == _displayText) { return; }

                _displayText = value;

                NotifyOfPropertyChange(() => DisplayText);
            }
        }

        public bool CanShowMonospaced
        {
            get { return _canShowMonospaced; }
            set
            {
                if (value == _canShowMonospaced) { return; }

                _canShowMonospaced = value;

                NotifyOfPropertyChange(() => CanShowMonospaced);
            }
        }

        public bool IsOnlyAscii
        {
            get => _isOnlyAscii; set
            {
                if (value == _isOnlyAscii) { return; }

                _isOnlyAscii = value;

                NotifyOfPropertyChange(() => IsOnlyAscii);
            }
        }

        /// <summary>
        /// Despite the name it holds a Visibility. Nothing in this class assigns it, so it stays at
        /// the enum default, Visible.
        /// </summary>
        public Visibility IsShowPositionStyle
        {
            get => _isShowPositionStyle;
            set
            {
                if (value == _isShowPositionStyle) { return; }

                _isShowPositionStyle = value;

                NotifyOfPropertyChange(() => IsShowPositionStyle);
            }
        }

        /// <summary>
        /// Uses the same en-us key lookup as OnInitialize. An unknown FontName leaves DisplayText
        /// unchanged instead of clearing it.
        /// </summary>
        public void RefreshFontName()
        {
            if (Fonts.Any(t => t.Key == Model.FontName))
            {
                DisplayText = Fonts.FirstOrDefault(t => t.Key == Model.FontName).Value;
            }
        }

        public void Import()
        {
            // A null result leaves the model untouched.
            var fontInfo = HmiServices.ProjectService.CurrentProject.Services.FontTemplateService.SelectFont(true);

            if (fontInfo != null)
            {
                // Only type, name, size, bold, italic and color are copied; IsMonospaced,
                // Alignment and Advanced keep their current values.
                Model.FontType = fontInfo.FontType;
                Model.FontName = fontInfo.FontName;
                Model.FontSize = fontInfo.FontSize;
                Model.IsBold = fontInfo.IsBold;
                Model.IsItalic = fontInfo.IsItalic;
                Model.FontColor = fontInfo.FontColor;
            }
        }

        public void Save()
        {
            using (Reversible.Transaction.SuppressRecording)
            {
                var service = HmiServices.ProjectService.CurrentProject.Services.FontTemplateService;

                // The serial number is fetched before the inner transaction begins and is stored
                // as the new template's SN.
                int sn = service.GetFontTemplateSN();

                using (var trans = Reversible.Transaction.Begin(suppressRecording:true))
                {
                    // The template receives the same six fields that Import reads, with FontType
                    // converted through ToDto. Alignment, IsMonospaced and Advanced are not part
                    // of it.
                    service.InsertFontTemplateModel(new FenviDor.Hmi.Models.FontTemplateModel()
                    {
                        FontColor = Model.FontColor,
                        FontName  = Model.FontName,
                        FontSize  = Model.FontSize,
                        FontType  = Model.FontType.ToDto(),
                        IsBold    = Model.IsBold,
                        IsItalic  = Model.IsItalic,
                        SN        = sn
                    });

                    trans.Commit();
                }
            }
        }

        public void Advanced()
        {
            var vm = IoC.Resolve<FontAdvancedSettingsViewModel>();
            // The dialog edits a new settings object loaded from Model.Advanced.Data, not the
            // Model.Advanced instance itself. The ShowDialog result is ignored.
            var model = _resolver.Resolve<NewFontAdvancedSettingsInfo>().Load(Model.Advanced.Data);
            vm.Model = model;
            _windowManager.ShowDialog(vm, null, WindowManagerSettings.DefaultShowDialogSettings);
        }

        /// <summary>
        /// Appends the families of the .ttf files in the library Fonts directory to the caller's
        /// list. Directory.GetFiles throws if that directory is missing.
        /// </summary>
        private static void GetProjectFonts(List<FontFamily> list)
        {
            string path = Path.Combine(FenviDor.PathManager.LibDirectory, "Fonts");
            PrivateFontCollection privateFontCollection = new PrivateFontCollection();
            string[] files = Directory.GetFiles(path);
            foreach (var item in files)
            {
                // The extension test is case-insensitive, so ".TTF" also matches. Other files are
                // not loaded.
                if (item.ToLower().EndsWith(".ttf"))
                {
                    using (MemoryStream stream = new MemoryStream(File.ReadAllBytes(item)))
                    {
                        byte[] bytes = new byte[stream.Length];
                        stream.Read(bytes,0,(int)stream.Length);
                        // AddMemoryFont takes an unmanaged pointer and length, so the file bytes
                        // are copied into a CoTaskMem block of the same size.
                        IntPtr pFont = Marshal.AllocCoTaskMem((int)stream.Length);
                        stream.Position = 0;
                        Marshal.Copy(bytes, 0, pFont, (int)stream.Length);
                        privateFontCollection.AddMemoryFont(pFont, (int)stream.Length);
                    }
                }
                // This runs once per file and adds every family loaded so far. With files A.ttf
                // and B.ttf the list receives A, then A and B again; InstalledFonts later skips
                // the repeated names.
                list.AddRange(privateFontCollection.Families);

            }
        }

        public void Handle(NumericCharCharSettingChangedMessage message)
        {
            // A null Model makes this a no-op. Otherwise the model's monospaced and font-type
            // rules run again against the changed char settings.
            Model?.NotifyPropertyChanged();
        }

        public void Handle(NumericCharIsOnlyAsciiChangedMessage message)
        {
            if (message != null)
            {
                IsOnlyAscii = message.IsOnlyAscii;
                // Only the switch to false changes the font. Switching back to true leaves the
                // substituted name in place.
                if (!IsOnlyAscii)
                {
                    Model.FontName = HmiServices.ProjectService.CurrentProject?.Services.GlobalConfigurationService.GetFontNameByFontLibType();
                }
            }
        }

        public void Handle(NumericCharOperationAttribChangedMessage message)
        {
            Model?.NotifyPropertyChanged();
        }

        /// <summary>
        /// Static cache shared by every FontViewModel, built on first access.
        /// </summary>
        internal class InstalledFonts
        {
            static Dictionary<string, string> _instance;
            public static Dictionary<string, string> Instance
            {
                get
                {
                    // An empty map counts as unbuilt, so it is rebuilt on each access until at
                    // least one font is found.
                    if (_instance == null || _instance.Count < 1)
                    {
                        //Collecting System fonts and distinct all the font families available on the system
                        _instance = new Dictionary<string, string>();
                        var fontsCollection = new InstalledFontCollection();
                        List<FontFamily> list = fontsCollection.Families.Distinct().ToList();
                        List<FontFamily> listProjectFont = new List<FontFamily>();
                        listProjectFont.AddRange(list);
                        FontViewModel.GetProjectFonts(listProjectFont);
                        // Sorting by family name before the duplicate check means the first family
                        // in name order wins a repeated en-us name.
                        List<FontFamily> listFont = listProjectFont.OrderBy(p => p.Name).ToList();
                        int enusCode = System.Globalization.CultureInfo.GetCultureInfo("en-us").LCID;
                        //Add the fonts to the Map which contain all the font families of the system
                        foreach (var @font in listFont.Where(f => _instance.All(t => t.Key != f.GetName(enusCode))))
                        {
                            _instance.Add(@font.GetName(enusCode), @font.GetName(0));
                        }
                    }
                    return _instance;
                }
            }
        }
    }
}
