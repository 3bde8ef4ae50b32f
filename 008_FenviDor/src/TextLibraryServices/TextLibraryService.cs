/*
 * Assigns numeric string ids to text-library texts and keeps the list of localized entries those
 * ids point into. Initialize walks the configured items and their status texts in order, giving
 * each (item, status) pair a 1-based id and appending a matching entry, so id N refers to
 * textLibItems[N-1]. Lookups by item and status read that map, while lookups by entry search the
 * list and append unknown entries, continuing the same numbering. Initialize must run first,
 * because the map and the configuration are set only there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using Torvoto.Collection;
using FenviDor.Build.Services;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.TextLibrary;
using BuildContextModels;
using CBo4DT5hBdhxsNwhA61;
using de52OQ5KYDsq31PftwQ;
using E6eWnbXQbdylQRKnE7O;
using Eq4eH85I848ZZYQh9e6;
using LhRUA2fKoMKGL0SFxIu;
using acJrX456xa8JNpqycPP;
using ftsLqTAmYUs8yy5GPtA;
using niO2nBAcMQbI4h2EYEZ;
using TotjBNXhhcgkvoWiICd;

namespace TextLibraryServices
{
    internal class TextLibraryService : FreezableService, ITextLibraryCore, IReadonlyTextLibraryService
    {	
	    public IKeyBasedReadonlyCollection<Guid, ITextLibraryItem> Items
        {
            get;
            private set;
        }

        public LocalizedString GetTStr(Guid itemId)
        {
            // Status 0 is used when the caller gives no status.
            return this.GetTStr(itemId, 0);
        }

        public LocalizedString GetTStr(Guid itemId, int statusId)
        {
            FenviDor.Hmi.IdentifierConstraint.TextLibrary.CheckIdArgument(itemId, "itemId");
            FenviDor.Hmi.IdentifierConstraint.TextLibrary.CheckStatusIdArgument(statusId, "statusId");
            base.CheckIsFrozen();
            TextLibraryService.ItemStatusKey key = new TextLibraryService.ItemStatusKey(itemId, statusId);
            // A pair that is not in the map yields StringId 0, which no pair receives because
            // numbering starts at 1.
            if (this.statusStringIds.ContainsKey(key))
            {
                return new LocalizedString
                {
                    StringId = this.statusStringIds[key]
                };
            }

            return new LocalizedString
            {
                StringId = 0u
            };
	    }

        /// <summary>
        /// Returns the 1-based position of an equal entry, appending the entry when none matches.
        /// For example, with three entries stored, an unseen entry becomes the fourth and gets id
        /// 4, while an entry equal to the one at index 1 gets id 2.
        /// </summary>
        public LocalizedString GetTStr(LocalizedTextEntry txtLibItm)
        {
            TextLibraryService.ItemSearchState searchState = new TextLibraryService.ItemSearchState();
            searchState.txtLibItm = txtLibItm;
            if (searchState.txtLibItm != null)
            {
                base.CheckIsFrozen();
                int num = this.textLibItems.FindIndex(new Predicate<LocalizedTextEntry>(searchState.MatchesItem));
                if (num < 0)
                {
                    this.textLibItems.Add(searchState.txtLibItm);
                    return new LocalizedString
                    {
                        StringId = System.Convert.ToUInt32(this.textLibItems.Count)
                    };
                }

                return new LocalizedString
                {
                    StringId = System.Convert.ToUInt32(num + 1)
                };
            }

            // A null entry is rejected only after the null test above, so no search is run for it.
            throw new ArgumentNullException("txtLibItm");
        }

        public IEnumerable<LocalizedTextEntry> GetTxtLibItms()
        {
            this.CheckIsFrozen();
            // This is the list object itself, so entries appended later by
            // GetTStr(LocalizedTextEntry) show up through it.
            return this.textLibItems;
        }

        /// <summary>
        /// Builds an entry from the text whose LanguageId is 1 and registers it through
        /// GetTStr(LocalizedTextEntry), so equal texts share one id.
        /// </summary>
        public LocalizedString GetLanguageIndependentTStr(Guid itemId, int statusId, BuildContext services)
        {
            TextLibraryService.LookupContext lookup = new TextLibraryService.LookupContext();
            lookup.itemId = itemId;
            lookup.statusId = statusId;

            var txtLibItm = ((TextLibConfigModel)textLibConfig).Items.FirstOrDefault(new Func<ITextLibraryItem, bool>(lookup.MatchesItemId));
            if (txtLibItm == null)
            {
                // An unknown item returns a default LocalizedString and adds nothing to the list.
                return new LocalizedString();
            }

            var txt = new LocalizedTextEntry
            {
                Texts = new LanguageTextList()
            };

            var sttItm = txtLibItm.StatusTexts.FirstOrDefault(new Func<ITextLibraryStatusItem, bool>(lookup.MatchesStatusId));
            if (sttItm == null)
            {
                // A known item without this status still registers an entry with an empty text
                // list and returns that entry's id.
                return this.GetTStr(txt);
            }

            // The filter delegate is created on first use and cached in a static field.
            // SingleOrDefault throws if more than one language text has LanguageId 1.
            var txtItm = sttItm.LanguageTexts.SingleOrDefault(DefaultLanguageFilter.LanguageFilter ?? (DefaultLanguageFilter.LanguageFilter = new Func<ITextLibraryLanguageTextItem, bool>(DefaultLanguageFilter.Instance.IsDefaultLanguage)));
            var text = (string)txtItm?.Text;
            // The same selected text is added once for each language text of the status. When no
            // text with LanguageId 1 exists, nothing is added and the entry stays empty.
            foreach (var ltxt in sttItm.LanguageTexts)
            {
                if (text == null)
                {
                    continue;
                }

                ((ILanguageTextList<LocalizedEntry>)txt.Texts).GetItems().Add(TextFactory.Create(text, services.Services.TextRecoderService));
            }

            return this.GetTStr(txt);
        }
	
	    /// <summary>
	    /// Map ids are computed from the map's size and entries are appended to the list in the
	    /// same loop, so both stay aligned. For example, item A with statuses 0 and 1 followed by
	    /// item B with status 0 gives A/0→1, A/1→2 and B/0→3. A repeated (item, status) pair makes
	    /// Dictionary.Add throw.
	    /// </summary>
	    public void Initialize([NotNull] TextLibConfigModel textLibConfig, [NotNull] ITextRecoderService textReCoderService)
        {
            if (textLibConfig == null)
            {
                throw new ArgumentNullException("textLibConfig");
            }

            if (textReCoderService == null)
            {
                throw new ArgumentNullException("textReCoderService");
            }

            this.textLibConfig = textLibConfig;
            this.Items = ((TextLibConfigModel)this.textLibConfig).Items;
            this.statusStringIds = new Dictionary<TextLibraryService.ItemStatusKey, uint>();
            foreach (ITextLibraryItem textLibraryItem in ((TextLibConfigModel)this.textLibConfig).Items)
            {
                foreach (ITextLibraryStatusItem textLibraryStatusItem in textLibraryItem.StatusTexts)
                {
                    this.statusStringIds.Add(new ItemStatusKey(textLibraryItem.Id, textLibraryStatusItem.StatusId), System.Convert.ToUInt32(this.statusStringIds.Count + 1));
                    this.textLibItems.Add(TextLibraryEntryFactory.Create(textLibraryStatusItem, textReCoderService));
                }
            }
        }

        private object textLibConfig;

        private Dictionary<TextLibraryService.ItemStatusKey, uint> statusStringIds;

        private readonly List<LocalizedTextEntry> textLibItems = new List<LocalizedTextEntry>();

        /// <summary>
        /// Key for the status-id map, with equality on both the item id and the status id.
        /// </summary>
        private class ItemStatusKey : IEquatable<TextLibraryService.ItemStatusKey>
        {
            public ItemStatusKey(Guid itemId, int statusId)
            {
                this.itemId = itemId;
                this.statusId = statusId;
            }

            public bool Equals(TextLibraryService.ItemStatusKey other)
            {
                return other != null && this.itemId.Equals(other.GetItemId()) && this.GetStatusId() == other.GetStatusId();
            }

            public override bool Equals(object obj)
            {
                // The same reference counts as equal. Otherwise the runtime types must match
                // exactly before the fields are compared.
                if (this != obj)
                {
                    if (obj != null && obj.GetType() == base.GetType())
                    {
                        return this.Equals((TextLibraryService.ItemStatusKey) obj);
                    }

                    return false;
                }

                return true;
            }

            public override int GetHashCode()
            {
                // The item hash is multiplied by 397 and then XORed with the status id, so pairs
                // that differ only in status id usually hash differently.
                return this.GetItemId().GetHashCode() * 397 ^ this.GetStatusId();
            }

            /// <summary>
            /// Both methods go through object.Equals, which reaches the overridden Equals for
            /// non-null operands.
            /// </summary>
            public static bool op_Equality(object left, object right)
            {
                return object.Equals(left, right);
            }

            public static bool op_Inequality(object left, object right)
            {
                return !object.Equals(left, right);
            }

            public Guid GetItemId()
            {
                return this.itemId;
            }

            public int GetStatusId()
            {
                return this.statusId;
            }

            private readonly Guid itemId;

            private readonly int statusId;
        }

        /// <summary>
        /// Holds the entry for the FindIndex predicate, which matches with object.Equals.
        /// </summary>
        private sealed class ItemSearchState
        {
            internal bool MatchesItem(LocalizedTextEntry item)
            {
                return Equals(item, this.txtLibItm);
            }
        
            public LocalizedTextEntry txtLibItm;
        }

        /// <summary>
        /// Carries the requested item id and status id into the FirstOrDefault predicates.
        /// </summary>
        private sealed class LookupContext
        {
            internal bool MatchesItemId(ITextLibraryItem t)
            {
                return t.Id == this.itemId;
            }
        
            internal bool MatchesStatusId(ITextLibraryStatusItem t)
            {
                return t.StatusId == this.statusId;
            }
        
            public Guid itemId;
        
            public int statusId;
        }

        [Serializable]
        private sealed class DefaultLanguageFilter
        {
            /// <summary>
            /// Matches only language texts whose LanguageId equals 1.
            /// </summary>
            internal bool IsDefaultLanguage(ITextLibraryLanguageTextItem t)
            {
                return t.LanguageId == 1;
            }
        
            public static readonly DefaultLanguageFilter Instance = new DefaultLanguageFilter();
        
            public static Func<ITextLibraryLanguageTextItem, bool> LanguageFilter;
        }
    }
}
