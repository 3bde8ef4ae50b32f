/*
 * Builds the font option lists that this view model exposes: a size list, yes/no lists for bold
 * and Fontincline, an alignment list, a font name map and font style names. It also holds a few
 * properties that raise change notifications. InitializeFontOptions fills these lists and reads
 * and may overwrite Model.FontName, so the model must be set before it runs. BuildFontNameMap
 * produces the font name map by merging installed system families with TrueType files from the
 * library Fonts folder, which it loads through AddLibraryFontFamilies; both results are kept in
 * static caches shared by every instance. OnChildChanged copies edited display settings back into
 * the model.
 */
namespace FenviDor.GraphicsDesigner.PublicProperty
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Text;
    using System.IO;
    using System.Linq;
    using System.Linq.Expressions;
    using ContinuousLinq;
    using Csla.Core;
    using Torvoto.Obdetor.Commons.Collections;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Components.Parts.DisplaySettingsWithoutPosition;
    using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition;
    using FenviDor.View;
    using ICSharpCode.SharpDevelop;

    public partial class PublicPropertyViewModel : DialogScreenBase<PublicPropertyInfo>
    {
        #region Properties

        /// <summary>
        /// Text shown for the selected font; InitializeFontOptions sets it from the Fonts entry
        /// whose key matches Model.FontName. Assigning an equal value raises no notification.
        /// </summary>
        public string DisplayText
        {
            get
            {
                return this.displayTextValue;
            }
            set
            {
                if (value == this.displayTextValue)
                {
                    return;
                }
                this.displayTextValue = value;
                this.NotifyOfPropertyChange(() => this.DisplayText);
            }
        }

        /// <summary>
        /// Backed by the isLocked field. When it is false at the time InitializeFontOptions runs,
        /// Model.FontName is replaced by the project's configured font name.
        /// </summary>
        public bool IsOnlyAscii
        {
            get
            {
                return this.isLocked;
            }
            set
            {
                if (value == this.isLocked)
                {
                    return;
                }
                this.isLocked = value;
                this.NotifyOfPropertyChange(() => this.IsOnlyAscii);
            }
        }

        /// <summary>
        /// Maps each font family's en-US name, the key compared with Model.FontName, to the name
        /// the family reports for language identifier 0.
        /// </summary>
        public ObservableDictionary<string, string> Fonts
        {
            get
            {
                return this.fontsByName;
            }
            private set
            {
                this.fontsByName = value;
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<string> FontSizes
        {
            get
            {
                return this.fontSizeItems;
            }
            private set
            {
                this.fontSizeItems = value;
            }
        }

        /// <summary>
        /// Keys are -1 for the empty entry, 1 for yes and 0 for no; the texts are resolved from
        /// resources through SD.StringParser.
        /// </summary>
        public ObservableDictionary<int, string> FontBold
        {
            get
            {
                return this.fontBoldItems;
            }
            private set
            {
                this.fontBoldItems = value;
            }
        }

        /// <summary>
        /// Uses the same -1/1/0 keys and texts as FontBold.
        /// </summary>
        public ObservableDictionary<int, string> Fontincline
        {
            get
            {
                return this.fontItalicItems;
            }
            private set
            {
                this.fontItalicItems = value;
            }
        }

        /// <summary>
        /// Keys are -1 for the empty entry, 0 for left, 1 for center and 2 for right.
        /// </summary>
        public ObservableDictionary<int, string> FontAlign
        {
            get
            {
                return this.fontAlignItems;
            }
            private set
            {
                this.fontAlignItems = value;
            }
        }

        public DisplaySettingsWithoutPositionViewModel SettingsWithoutPosition
        {
            get
            {
                return this.displaySettingsViewModel;
            }
            set
            {
                if (value == this.displaySettingsViewModel)
                {
                    return;
                }
                this.displaySettingsViewModel = value;
                this.NotifyOfPropertyChange(() => this.SettingsWithoutPosition);
            }
        }

        public bool IsOutputVisible
        {
            get
            {
                return this.aCheck;
            }

            set
            {
                if (value == this.aCheck)
                {
                    return;
                }

                this.aCheck = value;
                this.NotifyOfPropertyChange(() => this.IsOutputVisible);
            }
        }
        #endregion //Properties

        #region Methods

        /// <summary>
        /// Must run after Model is assigned, because it reads Model.FontName and, depending on
        /// IsOnlyAscii, writes it.
        /// </summary>
        private void InitializeFontOptions()
        {
            #region fonts

            // Entry order is an empty entry, every size from 5 to 36, even sizes from 38 to 200,
            // then seven fixed larger sizes, giving 1 + 32 + 82 + 7 = 122 strings.
            this.FontSizes = new System.Collections.ObjectModel.ObservableCollection<string>();
            this.FontSizes.Add(string.Empty);
            for (int i = 5; i <= 36; i++)
            {
                this.FontSizes.Add(i.ToString());
            }

            // j steps by 2, so it takes the values 38, 40 and so on up to 200, which is 82 values.
            for (int j = 38; j <= 200;)
            {
                this.FontSizes.Add(j.ToString());
                j += 2;
            }

            this.FontSizes.Add("210");
            this.FontSizes.Add("220");
            this.FontSizes.Add("232");
            this.FontSizes.Add("240");
            this.FontSizes.Add("250");
            this.FontSizes.Add("260");
            this.FontSizes.Add("264");

            this.FontBold = new ObservableDictionary<int, string>();
            this.FontBold.Add(-1, string.Empty);
            this.FontBold.Add(1, SD.StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.Yes}"));
            this.FontBold.Add(0, SD.StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.No}"));

            this.Fontincline = new ObservableDictionary<int, string>();
            this.Fontincline.Add(-1, string.Empty);
            this.Fontincline.Add(1, SD.StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.Yes}"));
            this.Fontincline.Add(0, SD.StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.No}"));

            this.FontAlign = new ObservableDictionary<int, string>();
            this.FontAlign.Add(-1, string.Empty);
            this.FontAlign.Add(0, SD.StringParser.Parse("${res:FenviDor.Components.Parts.HistoryDataPart.Alignment.Left}"));
            this.FontAlign.Add(1, SD.StringParser.Parse("${res:FenviDor.Components.Parts.HistoryDataPart.Alignment.Center}"));
            this.FontAlign.Add(2, SD.StringParser.Parse("${res:FenviDor.Components.Parts.HistoryDataPart.Alignment.Right}"));

            this.Fonts = new ObservableDictionary<string, string>(BuildFontNameMap());

            // DisplayText is matched against the font name the model held before the overwrite
            // below. If no key matches, DisplayText keeps its previous value.
            if (Fonts.Any(f => f.Key == this.Model.FontName))
            {
                DisplayText = Fonts.FirstOrDefault(f => f.Key == this.Model.FontName).Value;
            }

            if (!IsOnlyAscii)
            {
                var currentProject = FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject;
                // With no current project, the font name becomes null.
                this.Model.FontName = currentProject == null
                    ? null
                    : currentProject.Services.GlobalConfigurationService.GetFontNameByFontLibType();
            }

            // The style list always begins with an empty entry; with no current project it holds
            // only that entry.
            var itemAll = new System.Collections.ObjectModel.ObservableCollection<string> { string.Empty }.AsReadOnly();
            var project = FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject;
            FontStyleNames = project == null
                ? itemAll
                : itemAll.Concat(project.Services.FontStyleLibraryService.GetFontStyleNames());
            #endregion //fonts
        }

        private void OnChildChanged(object sender, ChildChangedEventArgs e)
        {
            DisplaySettingsWithoutPositionData _dswpdTemp = sender as DisplaySettingsWithoutPositionData;
            // Only the assignment below is guarded by the null check. The IsOkEnabled notification
            // is raised for every sender, including senders of other types.
            if(_dswpdTemp!=null)
            this.Model.Settings = _dswpdTemp;
            this.NotifyOfPropertyChange(() => IsOkEnabled);
        }

        #endregion //Methods

        #region private
        /// <summary>
        /// Returns a static map shared by all instances. It is rebuilt only when it is null or
        /// empty, and after a build it holds at least the "-1" entry, so later calls return the
        /// same dictionary without scanning fonts again.
        /// </summary>
        private static Dictionary<string, string> BuildFontNameMap()
        {
            if (fontFamilyMap == null || fontFamilyMap.Count < 1)
            {
                fontFamilyMap = new Dictionary<string, string>();
                // A fixed "-1" entry with blank text is added ahead of every real family.
                fontFamilyMap.Add("-1", "  ");
                var fonts = new InstalledFontCollection();
                var items = fonts.Families.Distinct().ToList();
                var _fontFamilies = new List<FontFamily>();
                _fontFamilies.AddRange(items);
                AddLibraryFontFamilies(_fontFamilies);
                // Sorting by Name decides which family is kept when two share an en-US name.
                var sortedSystemFonts = _fontFamilies.OrderBy(f => f.Name).ToList();
                int enusCode = System.Globalization.CultureInfo.GetCultureInfo("en-us").LCID;
                // Only families that support a regular style are listed. When two families share an
                // en-US name, only the first is kept.
                foreach (var item in sortedSystemFonts.Where(t => t.IsStyleAvailable(FontStyle.Regular)))
                {
                    if (!fontFamilyMap.ContainsKey(item.GetName(enusCode)))
                        fontFamilyMap.Add(item.GetName(enusCode), item.GetName(0));
                }
            }
            return fontFamilyMap;
        }

        /// <summary>
        /// Appends the library font families to the caller's list. The static FontFamilies cache is
        /// filled from the Fonts folder under PathManager.LibDirectory only while it is empty;
        /// otherwise the cached families are appended. If the folder holds no .ttf files, the cache
        /// stays empty and the folder is scanned again on the next call.
        /// </summary>
        private static void AddLibraryFontFamilies(List<FontFamily> fontFamilies)
        {
            if (FontFamilies.Count <= 0)
            {
                var sp = Path.Combine(PathManager.LibDirectory, "Fonts");
                PrivateFontCollection fs = new PrivateFontCollection();
                foreach (string directory in Directory.GetFiles(sp))
                {
                    // Each path returned by GetFiles is a file. ToLower makes the extension test
                    // case-insensitive, so both .ttf and .TTF files are loaded.
                    if (directory.ToLower().EndsWith(".ttf"))
                    {
                        using (MemoryStream stream = new MemoryStream(File.ReadAllBytes(directory)))
                        {
                            byte[] data = new byte[stream.Length];
                            stream.Read(data, 0, (int)stream.Length);
                            // The bytes are copied into unmanaged memory from AllocCoTaskMem
                            // because AddMemoryFont takes a pointer and a length.
                            var ptr = System.Runtime.InteropServices.Marshal.AllocCoTaskMem((int)stream.Length);
                            stream.Position = 0;
                            System.Runtime.InteropServices.Marshal.Copy(data, 0, ptr, (int)stream.Length);
                            // The memory stays allocated, since the font collection keeps using it.
                            fs.AddMemoryFont(ptr, (int)stream.Length);
                        }
                    }
                }

                // The families go into the cache and into the caller's list. The method then
                // returns so that the line after the block does not add them a second time.
                FontFamilies.AddRange(fs.Families);
                fontFamilies.AddRange(fs.Families);

                return;
            }

            fontFamilies.AddRange(FontFamilies);
        }
        #endregion //private
    }
}
