/*
 * Backs a modal dialog that compares a text library item being pasted with the one already in the
 * project, and records the user's choice. The constructor groups each item's status texts by
 * culture into sorted arrays, lists the cultures present on either side and selects the first.
 * Changing the selection raises notifications so both displayed lists re-read their arrays. Each
 * of the three actions stores a choice in Result and then closes the screen.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Caliburn.Micro;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Operations.Paste.PastePreProcess;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.TextLibrary;
using ICSharpCode.Core;

namespace FenviDor.HMI.Designer.Operations.Paste
{
    internal class TextLibraryItemReplacementViewModel : Screen
    {
        private readonly AskReplacementParameter _askReplacementParameter;

        private CultureInfo[] _languages;
        private readonly Dictionary<CultureInfo, LanguageTextVM[]> _srcvm;
        private readonly Dictionary<CultureInfo, LanguageTextVM[]> _targetvm;
        private CultureInfo _selectedLanguage;


        public TextLibraryItemReplacementResult Result { get; private set; }
        /// <summary>
        /// Returns null rather than an empty list when this side has no texts for the selected
        /// culture, for example a culture that only the target project defines.
        /// </summary>
        public IList<LanguageTextVM> ItemsToBeCopied { get { LanguageTextVM[] vms; return _srcvm.TryGetValue(SelectedLanguage, out vms) ? vms : null; } }
        public IList<LanguageTextVM> ItemsInCurrentProject { get { LanguageTextVM[] vms; return _targetvm.TryGetValue(SelectedLanguage, out vms) ? vms : null; } }


        public TextLibraryItemReplacementViewModel([NotNull] AskReplacementParameter askReplacementParameter)
        {
            if (askReplacementParameter == null) throw new ArgumentNullException("askReplacementParameter");
            _askReplacementParameter = askReplacementParameter;
            // Replace is the default, so it stands if the dialog closes without any action being
            // taken.
            this.Result = new TextLibraryItemReplacementResult { ReplacementType = TextLibraryItemReplacementType.Replace };
            // Inner join on culture, so only cultures configured in both projects get a mapping.
            // For example, source {ja:1, en:2} and target {en:5} yield a single mapping: en, 2 to
            // 5.
            this.LangMap = askReplacementParameter.SourceLanguageConfiguration.Join(
                askReplacementParameter.TargetLanguageConfiguration,
                x => x.Culture,
                x => x.Culture,
                (src, target) => new LanguageMapping
                {
                    Culture = src.Culture,
                    SourceId = src.Id,
                    TargetId = target.Id,
                })
                .ToArray();
            _srcvm = GetLangVM(askReplacementParameter.SourceLanguageConfiguration, askReplacementParameter.SourceItem.StatusTexts);
            _targetvm = GetLangVM(askReplacementParameter.TargetLanguageConfiguration, askReplacementParameter.TargetItem.StatusTexts);
            // Union lists a culture once even when both sides have texts for it, so every culture
            // with texts on either side can be selected.
            this.Languages = _srcvm.Keys.Union(_targetvm.Keys).ToArray();
            this.SelectedLanguage = this.Languages.FirstOrDefault();
            this.DisplayName = StringParser.Parse("${res:FenviDor.HMI.Designer.Operations.Paste.FileBrowserNormalView.TextLibraryItemReplacementViewModel.DisplayName}");
        }

        public override object GetView(object context = null)
        {
            return new TextLibraryItemReplacementView();
        }

        /// <summary>
        /// For each distinct culture, collects the status items that have a text for that culture's
        /// language id and orders them by status id. It takes the first matching text per item and
        /// keys the array by culture. Cultures with no matching text are dropped, because an empty
        /// array has no first element to supply the key.
        /// </summary>
        Dictionary<CultureInfo, LanguageTextVM[]> GetLangVM(IEnumerable<ILanguageConfigItem> languageConfiguration, IEnumerable<ITextLibraryStatusItem> items)
        {
            return
                languageConfiguration
                    .Distinct(new ILanguageConfigurationItemEqComparer())
                    .Select(langconf =>
                        items
                            .Where(x => x.LanguageTexts.Any(y => y.LanguageId == langconf.Id))
                            .Select(x => new LanguageTextVM
                            {
                                StatusId = x.StatusId,
                                Culture = langconf.Culture,
                                Text = x.LanguageTexts.First(y => y.LanguageId == langconf.Id).Text,
                            })
                            .OrderBy(x => x.StatusId)
                            .ToArray())
                    .Where(x => x.Length > 0)
                    .ToDictionary(x => x.First().Culture);
        }

        public LanguageMapping[] LangMap {get; private set;}
        public ITextLibraryItem SourceTextItem { get { return _askReplacementParameter.SourceItem; } }
        public ITextLibraryItem TargetTextItem { get { return _askReplacementParameter.TargetItem; } }
        public string NextRenamedName { get { return _askReplacementParameter.NextRenamedName; } }

        public int RemainingConflicts { get { return _askReplacementParameter.RemainingConflicts; } }
        /// <summary>
        /// True only when the remaining count is above zero.
        /// </summary>
        public bool IsRemainingConflictsVisible { get { return _askReplacementParameter.RemainingConflicts > 0; } }

        public CultureInfo SelectedLanguage
        {
            get { return _selectedLanguage; }
            set
            {
                // Returns early on an unchanged value. A new value also notifies both item lists,
                // because they are looked up by the selected culture.
                if (Equals(value, _selectedLanguage)) return;
                _selectedLanguage = value;
                this.NotifyOfPropertyChange("SelectedLanguage");
                this.NotifyOfPropertyChange(() => ItemsInCurrentProject);
                this.NotifyOfPropertyChange(() => ItemsToBeCopied);
            }
        }

        public CultureInfo[] Languages
        {
            get { return _languages; }
            set
            {
                if (Equals(value, _languages)) return;
                _languages = value;
                this.NotifyOfPropertyChange("Languages");
            }
        }


        public void Rename()
        {
            Result.ReplacementType = TextLibraryItemReplacementType.Rename;
            // Closes the screen with a true dialog result after the choice has been stored.
            TryClose(true);
        }

        public void Replace()
        {
            Result.ReplacementType = TextLibraryItemReplacementType.Replace;
            TryClose(true);
        }

        public void NoAction()
        {
            Result.ReplacementType = TextLibraryItemReplacementType.NoChanges;
            TryClose(true);
        }


        public class LanguageTextVM
        {
            public CultureInfo Culture { get; set; }
            public int StatusId { get; set; }
            public string Text { get; set; }
        }

        public class LanguageMapping
        {
            public CultureInfo Culture { get; set; }
            public int SourceId { get; set; }
            public int TargetId { get; set; }
        }

        /// <summary>
        /// Treats configuration items as equal when their cultures are equal, so Distinct keeps one
        /// entry per culture.
        /// </summary>
        private class ILanguageConfigurationItemEqComparer : IEqualityComparer<ILanguageConfigItem>
        {
            public bool Equals(ILanguageConfigItem x, ILanguageConfigItem y)
            {
                return Equals(x.Culture, y.Culture);
            }

            public int GetHashCode(ILanguageConfigItem obj)
            {
                return obj.Culture.GetHashCode();
            }
        }
    }
}
