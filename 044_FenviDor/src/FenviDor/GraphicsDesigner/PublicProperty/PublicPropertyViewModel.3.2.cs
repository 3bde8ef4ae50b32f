/*
 * Builds the option lists that a font settings dialog binds to. These are font sizes, yes/no
 * choices for bold and italic, alignment, font names and font style names, and each list starts
 * with a blank entry. Font names come from the installed families merged with the .ttf files in
 * the library Fonts folder, which are loaded into a PrivateFontCollection. Both the name lookup
 * and the loaded families are held in static fields, so the system and the folder are scanned once
 * and later dialogs reuse the results. InitializeFontOptions reads IsOnlyAscii and the current
 * project, and may write Model.FontName. OnSettingsChildChanged pushes edited display settings
 * back into Model.
 */
namespace FenviDor.GraphicsDesigner.PublicProperty
{
    using Torvoto.Obdetor.Commons.Collections;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Components.Parts.DisplaySettingsWithoutPosition;
    using FenviDor.Hmi.FontStyleLibrary;
    using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition;
    using FenviDor.View;
    using ContinuousLinq;
    using ICSharpCode.SharpDevelop;
    using ICSharpCode.WpfDesign.Designer.Services;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Drawing;
    using System.Drawing.Text;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;

    public partial class PublicPropertyViewModel : DialogScreenBase<PublicPropertyInfo>
    {
        #region Properties

        /// <summary>
        /// Backed by colorText. InitializeFontOptions sets it to the display name of the matched
        /// font. Assigning an equal value returns early, so no change notification is raised.
        /// </summary>
        public string DisplayText
        {
            get
            {
                return colorText;
            }

            set
            {
                if (value == colorText)
                {
                    return;
                }

                colorText = value;
                NotifyOfPropertyChange(() => DisplayText);
            }
        }

        /// <summary>
        /// Read once by InitializeFontOptions: when it is false at that time, Model.FontName is
        /// replaced by the project's global font name.
        /// </summary>
        public bool IsOnlyAscii
        {
            get
            {
                return isEnabled;
            }

            set
            {
                if (value == isEnabled)
                {
                    return;
                }

                isEnabled = value;
                NotifyOfPropertyChange(() => IsOnlyAscii);
            }
        }

        /// <summary>
        /// Keys are en-US family names and values are language-0 names. The first key, "-1", maps
        /// to two spaces and serves as the blank choice.
        /// </summary>
        public ObservableDictionary<string, string> Fonts
        {
            get
            {
                return fonts;
            }

            private set
            {
                fonts = value;
            }
        }

        public ObservableCollection<string> FontSizes
        {
            get
            {
                return fontSizes;
            }

            private set
            {
                fontSizes = value;
            }
        }

        public ObservableDictionary<int, string> FontBold
        {
            get
            {
                return fontBold;
            }

            private set
            {
                fontBold = value;
            }
        }

        public ObservableDictionary<int, string> Fontincline
        {
            get
            {
                return fontIncline;
            }

            private set
            {
                fontIncline = value;
            }
        }

        public ObservableDictionary<int, string> FontAlign
        {
            get
            {
                return fontAlign;
            }

            private set
            {
                fontAlign = value;
            }
        }

        /// <summary>
        /// The comparison is by reference, so assigning a different view model with equal content
        /// still raises a notification.
        /// </summary>
        public DisplaySettingsWithoutPositionViewModel SettingsWithoutPosition
        {
            get
            {
                return displaySettingsModel;
            }

            set
            {
                if (value == displaySettingsModel)
                {
                    return;
                }

                displaySettingsModel = value;
                NotifyOfPropertyChange(() => SettingsWithoutPosition);
            }
        }

        /// <summary>
        /// Backed by isLoaded and raises a notification only when the value actually changes.
        /// </summary>
        public bool IsOutputVisible
        {
            get
            {
                return isLoaded;
            }

            set
            {
                if (value == isLoaded)
                {
                    return;
                }

                isLoaded = value;
                NotifyOfPropertyChange(() => IsOutputVisible);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Must run before the view binds, because it replaces every list property and none of
        /// these setters raise a change notification.
        /// </summary>
        private void InitializeFontOptions()
        {
            FontSizes = new ObservableCollection<string>();
            // The leading blank entry means no size. The lists then hold 5 to 36 (32 entries), 38
            // to 200 in steps of 2 (82 entries) and 7 fixed larger sizes, which gives 122 entries
            // in total.
            FontSizes.Add("");
            for (int i = 5; i <= 36; i++)
            {
                FontSizes.Add(i.ToString());
            }
            for (int i = 38; i <= 200; i += 2)
            {
                FontSizes.Add(i.ToString());
            }
            FontSizes.Add("210");
            FontSizes.Add("220");
            FontSizes.Add("232");
            FontSizes.Add("240");
            FontSizes.Add("250");
            FontSizes.Add("260");
            FontSizes.Add("264");

            FontBold = new ObservableDictionary<int, string>();
            // Key -1 is the blank choice, 1 means yes and 0 means no. The texts are localized
            // through resource keys.
            FontBold.Add(-1, "");
            FontBold.Add(1, SD.StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.Yes}"));
            FontBold.Add(0, SD.StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.No}"));

            Fontincline = new ObservableDictionary<int, string>();
            Fontincline.Add(-1, "");
            Fontincline.Add(1, SD.StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.Yes}"));
            Fontincline.Add(0, SD.StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.No}"));

            // Alignment codes are 0 for left, 1 for center and 2 for right, with -1 as the blank
            // choice.
            FontAlign = new ObservableDictionary<int, string>();
            FontAlign.Add(-1, "");
            FontAlign.Add(0, SD.StringParser.Parse("${res:FenviDor.Components.Parts.HistoryDataPart.Alignment.Left}"));
            FontAlign.Add(1, SD.StringParser.Parse("${res:FenviDor.Components.Parts.HistoryDataPart.Alignment.Center}"));
            FontAlign.Add(2, SD.StringParser.Parse("${res:FenviDor.Components.Parts.HistoryDataPart.Alignment.Right}"));

            Fonts = new ObservableDictionary<string, string>(GetInstalledFontNames());

            // The check uses IsFontNameMatch but the pick uses IsFontNameMatchAlt. If the second
            // predicate matches nothing, FirstOrDefault yields a default pair and DisplayText
            // becomes null.
            if (Fonts.Any(IsFontNameMatch))
            {
                DisplayText = this.Fonts.FirstOrDefault(IsFontNameMatchAlt).Value;
            }

            if (!IsOnlyAscii)
            {
                // Without an open project, FontName is set to null.
                var currentProject = SD.ProjectService.CurrentProject;
                Model.FontName = currentProject == null ? null : currentProject.Services.GlobalConfigurationService.FontName;
            }

            // The style list always begins with a blank entry. With no project, or when the
            // library returns null, it holds only that blank entry.
            var emptyNames = new ObservableCollection<string> { "" }.AsReadOnly();
            var project = SD.ProjectService.CurrentProject;
            var names = project == null ? null : project.Services.FontStyleLibraryService.GetFontStyleNames();
            FontStyleNames = names == null ? emptyNames : emptyNames.Concat(names);
        }

        /// <summary>
        /// A sender of another type leaves Model unchanged, but IsOkEnabled is refreshed on every
        /// child change either way.
        /// </summary>
        private void OnSettingsChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            var child = sender as DisplaySettingsWithoutPositionData;
            if (child != null)
            {
                Model.DisplaySettingsWithoutPositionData = child;
            }

            NotifyOfPropertyChange(() => IsOkEnabled);
        }

        private static Dictionary<string, string> GetInstalledFontNames()
        {
            // Because "-1" is always added, the dictionary is never empty after the first build.
            // It is therefore built once and shared by every later call.
            if (fontLookup == null || fontLookup.Count < 1)
            {
                int enusCode = System.Globalization.CultureInfo.GetCultureInfo("en-us").LCID;
                fontLookup = new Dictionary<string, string>();
                fontLookup.Add("-1", "  ");

                // add fonts from computer
                var installedFontCollection = new System.Drawing.Text.InstalledFontCollection();
                // Installed families are gathered first and the private ones appended after them.
                // On a shared en-US name, the first entry found in the sorted list wins.
                List<FontFamily> families = installedFontCollection.Families.Distinct().ToList();
                var insFonts = new List<FontFamily>();
                insFonts.AddRange(families);
                AddPrivateFontFamilies(insFonts);
                // Sorting is by the language-0 name. Families whose name starts with
                // "simsun-extb", in any case, are left out of the lookup.
                var sortedFonts = insFonts.OrderBy(f => f.GetName(0)).ToList();
                foreach (System.Drawing.FontFamily fontFamily in sortedFonts.Where(f => !f.GetName(0).StartsWith("simsun-extb", System.StringComparison.OrdinalIgnoreCase)))
                {
                    // The key is the family name in en-US (LCID 1033) and the value is the name
                    // for language 0. When two families share an en-US name, for example a bundled
                    // font with the same name as an installed one, only the first is kept.
                    string enusName = fontFamily.GetName(enusCode);
                    if (!fontLookup.ContainsKey(enusName))
                    {
                        fontLookup.Add(enusName, fontFamily.GetName(0));
                    }
                }
            }

            return fontLookup;
        }

        /// <summary>
        /// The first call reads the Fonts folder and caches the families in FontFamilies, and later
        /// calls append the cached list instead. If the folder yields no .ttf fonts, the cache
        /// stays empty and the folder is scanned again on the next call.
        /// </summary>
        private static void AddPrivateFontFamilies(List<System.Drawing.FontFamily> fonts)
        {
            if (FontFamilies.Count > 0)
            {
                fonts.AddRange(FontFamilies);
                return;
            }

            // Directory.GetFiles throws if the Fonts folder does not exist, and that exception is
            // not caught here.
            string directory = System.IO.Path.Combine((string)PathManager.LibDirectory, "Fonts");
            PrivateFontCollection fontCollection = new PrivateFontCollection();
            foreach (string file in Directory.GetFiles(directory))
            {
                // The extension is lowercased before the check, so ".TTF" matches as well. Other
                // font formats are skipped.
                if (file.ToLower().EndsWith(".ttf"))
                {
                    using (MemoryStream stream = new MemoryStream(File.ReadAllBytes(file)))
                    {
                        byte[] data = new byte[stream.Length];
                        // The whole file is copied into a byte array so that it can be marshalled
                        // to unmanaged memory, which AddMemoryFont requires.
                        stream.Read(data, 0, (int)stream.Length);

                        // Unmanaged memory allocation.
                        IntPtr unmanagedData = Marshal.AllocCoTaskMem((int)stream.Length);

                        // Reset the position of the stream to 0, since the Read method was called once.
                        stream.Position = 0;

                        // Copy the font to memory.
                        Marshal.Copy(data, 0, unmanagedData, (int)stream.Length);
                        fontCollection.AddMemoryFont(unmanagedData, (int)stream.Length);

                        // The memory stays allocated, since the font collection keeps using it for as
                        // long as the cached families exist.
                    }
                }
            }

            // Access the font collection font families.
            FontFamilies.AddRange(fontCollection.Families);

            // The caller's list receives the same families that were just cached, so first and
            // later calls return identical sets.
            fonts.AddRange(fontCollection.Families);
        }

        #endregion
    }
}
