/*
 * Implements ITextLibraryService over the TextLibConfigInfo given at construction. The constructor
 * builds ObservableItems with ContinuousLinq queries over TextItemInfos, leaving out items whose
 * Id is empty, and wraps them in Items, a view keyed by Guid. AddTextLibraryItem and ReplaceText
 * copy status and language texts from an ITextLibraryItem into CSLA child objects, optionally
 * renumbering languages through langMap, then call UpdateProperties and Save on the library.
 * SelectFromTextLibrary delegates to the static TextLibService dialog, which reads the current
 * project's library rather than the one held here.
 */
using Csla;
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Hmi.TextLibrary;
using ContinuousLinq;
using Torvoto.Collection;
using static FenviDor.Hmi.IdentifierConstraint;
using static Torvoto.GuidExtension;

namespace FenviDor.HMI
{
    public class TextLibraryServiceImpl : ITextLibraryService
    {
        /// <summary>
        /// The library that every query and change in this class works on and saves; it is never
        /// null after construction.
        /// </summary>
        private readonly TextLibConfigInfo _textLibConfigInfo;

        public ReadOnlyContinuousCollection<IObservableTextLibraryItem> ObservableItems { get; }

        public ReadOnlyContinuousCollection<TextLibDisplayItem> GetDisplayItems()
        {
            // Each call builds a new projection that pairs each observable item's Id with its
            // Name.
            return ObservableItems.Select(t => new TextLibDisplayItem(t.Id, t.Name));
        }

        public void AddTextLibraryItem(ITextLibraryItem textLibraryItem, IDictionary<int, int> langMap = null)
        {
            // A single pass rejects the new item if any existing item shares its Id or its exact
            // Name, and nothing is created until the loop finishes.
            foreach (var item in _textLibConfigInfo.TextItemInfos)
            {
                if (item.Id == textLibraryItem.Id)
                {
                    throw new InvalidOperationException("Text library item with a same Id already exists.");
                }

                if (item.Name == textLibraryItem.Name)
                {
                    throw new InvalidOperationException("Text library item with a same Name already exists.");
                }
            }

            // The item is created as a CSLA child and filled completely before it is added to the
            // library.
            var newItem = TextItemInfo.CreateAsChild();
            newItem.Id = textLibraryItem.Id;
            newItem.Name = textLibraryItem.Name;

            foreach (var newTextStatusInfo in textLibraryItem.StatusTexts
                .Select(x =>
                {
                    var newState = DataPortal.CreateChild<TextStatusInfo>();

                    // SN keeps the source StatusId, and ReplaceText later matches statuses by it.
                    newState.SN = x.StatusId;

                    foreach (var newLanInfo in x.LanguageTexts.Select(y =>
                    {
                        var languageInfo = DataPortal.CreateChild<LanguageTextInfo>();

                        languageInfo.LanguageText = y.Text;
                        // A language id is remapped only when a map is given and contains that id;
                        // with langMap {1→3}, a text for language 1 is stored under 3, while
                        // language 2 stays 2.
                        languageInfo.LanguageSN = langMap == null || !langMap.ContainsKey(y.LanguageId) ? y.LanguageId : langMap[y.LanguageId];
                        return languageInfo;
                    }))
                    {
                        newState.LanguageTextInfos.Add(newLanInfo);
                    }

                    return newState;
                }))
            {
                newItem.TextStatusInfos.Add(newTextStatusInfo);
            }
            
            // UpdateProperties is called once all statuses are attached, before the item joins the
            // library.
            newItem.UpdateProperties();

            _textLibConfigInfo.TextItemInfos.Add(newItem);

            // The whole library is saved after each added item.
            _textLibConfigInfo.Save();
        }

        public bool ItemExists(string textLibraryItemName)
        {
            // Matches names exactly and ignores Id.
            return _textLibConfigInfo.TextItemInfos.Any(x => x.Name == textLibraryItemName);
        }

        public IKeyBasedReadonlyCollection<Guid, ITextLibraryItem> Items { get; }

        /// <summary>
        /// Merges src's texts into an existing item: statuses the target lacks are appended, and
        /// known statuses have matching language entries overwritten or added; texts absent from
        /// src are left as they are.
        /// </summary>
        public void ReplaceText(Guid targetItemId, ITextLibraryItem src, IDictionary<int, int> langMap = null)
        {
            var targetItem = _textLibConfigInfo.TextItemInfos.FirstOrDefault(x => x.Id == targetItemId);

            if (targetItem == null)
            {
                // An unknown target fails before anything is changed, so nothing is saved.
                throw new ArgumentException($"Target text item with Id '{targetItemId}' not found.");
            }

            foreach(var sitem in src.StatusTexts)
            {
                var targetStatus = targetItem.TextStatusInfos.FirstOrDefault(x => x.SN == sitem.StatusId);

                if (targetStatus == null)
                {
                    // A status missing from the target is appended through AddNew and then filled
                    // from the source status.
                    var newStatus = targetItem.TextStatusInfos.AddNew();

                    newStatus.SN = sitem.StatusId;

                    foreach(var newLang in sitem.LanguageTexts.Select(y => 
                    {
                        var languageInfo = DataPortal.CreateChild<LanguageTextInfo>();

                        languageInfo.LanguageText = y.Text;

                        // 替换时langMap无效
                        languageInfo.LanguageSN = y.LanguageId;

                        return languageInfo;
                    }))
                    {
                        newStatus.LanguageTextInfos.Add(newLang);
                    }
                }
                else
                {
                    foreach(var slangitem in sitem.LanguageTexts)
                    {
                        LanguageTextInfo targetLanguageText = null;

                        // The first target entry in the mapped language is taken; a source language
                        // missing from the map, or no map, keeps its own id.
                        var targetSn = langMap == null || !langMap.ContainsKey(slangitem.LanguageId) ? slangitem.LanguageId : langMap[slangitem.LanguageId];
                        targetLanguageText = targetStatus.LanguageTextInfos.FirstOrDefault(x => x.LanguageSN == targetSn);

                        // When no entry exists in that language, a new one is appended; with
                        // langMap {1→3}, a source text for language 1 updates or creates the entry
                        // with LanguageSN 3.
                        if(targetLanguageText == null)
                        {
                            var newLanguageText = targetStatus.LanguageTextInfos.AddNew();

                            newLanguageText.LanguageSN = targetSn;
                            newLanguageText.LanguageText = slangitem.Text;
                        }
                        else
                        {
                            targetLanguageText.LanguageText = slangitem.Text;
                        }                        
                    }
                }
            }

            // Properties are refreshed and the library is saved once, after all statuses are
            // merged.
            targetItem.UpdateProperties();

            _textLibConfigInfo.Save();
        }

        public ITextLibraryItem SelectFromTextLibrary(Guid? id)
        {
            // When id has a value, the matching item, if any, is passed as the starting item; a
            // null id opens the dialog with nothing preselected.
            var tInfo = TextLibService.OpenTextLibAndReturnUserSelected(id.HasValue ? TextLibService.GetTextItemInfoById(id.Value) : null);

            if (tInfo == null)
            {
                // Null means the dialog returned no selection.
                return null;
            }

            // The chosen TextItemInfo is wrapped in a new ObservableTextLibraryItemImpl.
            return new ObservableTextLibraryItemImpl(tInfo);
        }

        public TextLibraryServiceImpl(TextLibConfigInfo textLibConfigInfo)
        {
            if (textLibConfigInfo == null)
            {
                throw new ArgumentNullException(nameof(textLibConfigInfo));
            }

            _textLibConfigInfo = textLibConfigInfo;

            // Items with an empty Guid are left out of ObservableItems and therefore also out of
            // Items.
            ObservableItems = textLibConfigInfo.TextItemInfos
                .Where(t => !t.Id.IsEmpty())
                .Select(t => new ObservableTextLibraryItemImpl(t.Id, t.Name, t.TextStatusInfos) as IObservableTextLibraryItem);

            // Items keys the observable items by Id; KeyBasedShadowCollection also receives the
            // TextLibrary id check and a factory that builds a "Can not find" message from a Guid.
            Items = new KeyBasedShadowCollection<Guid, ITextLibraryItem>(ObservableItems,
                item => item.Id,
                FenviDor.Hmi.IdentifierConstraint.TextLibrary.CheckIdArgument,
                guid => $"Can not find text library of id:{guid}");
        }

        #region ITextLibraryService Implement
        public event EventHandler ConfigurationsChanged;
        public bool IsItemExists(Guid id)
        {
            // Checks the underlying collection directly, so unlike Items it also finds items whose
            // Id is empty.
            return _textLibConfigInfo.TextItemInfos.Any(x => x.Id == id);
        }

        public void OnConfigurationsChanged()
        {
            // Copying the handler to a local first keeps a subscriber that detaches between the
            // null check and the call from causing a null invocation.
            var handler = ConfigurationsChanged;
            handler?.Invoke(this, EventArgs.Empty);
        }
        

        #endregion
    }
}
