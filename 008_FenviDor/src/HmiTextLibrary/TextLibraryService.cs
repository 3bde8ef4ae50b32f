/*
 * Assigns numeric identifiers to text library entries and resolves lookups to them.
 * LoadTextLibrary numbers each item status from 1 upward in a dictionary and appends a built
 * bundle to a list in the same order, so identifier n names list entry n-1. GetTStr resolves an
 * (item, status) pair through the dictionary, or a bundle through the list. Unseen bundles are
 * appended under the next number. LoadTextLibrary must run before any lookup, because the
 * dictionary and the stored configuration are set only there.
 */
namespace HmiTextLibrary
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Torvoto.Annotations;
    using Torvoto.Collection;
    using FenviDor.Build.Services;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Models;
    using FenviDor.Hmi.TextLibrary;

    using ServiceHosting;
    using TextBuild;

    internal class TextLibraryService : FreezableService, ITextLibraryProvider, IReadonlyTextLibraryService
    {
        /// <summary>
        /// Held as object and cast back to TextLibConfigModel in GetLanguageIndependentTStr; it is
        /// null until LoadTextLibrary runs.
        /// </summary>
        private object textLibConfig;

        /// <summary>
        /// Maps each (item id, status id) pair to its 1-based identifier. Each LoadTextLibrary call
        /// creates it anew.
        /// </summary>
        private Dictionary<CacheKey, uint> uintTVals;

        /// <summary>
        /// Position i holds the bundle whose identifier is i+1. GetTStr adds to it when it meets a
        /// bundle it has not seen.
        /// </summary>
        private readonly List<LocalizedTitleBundle> textLibraryItems = new List<LocalizedTitleBundle>();

        public IKeyBasedReadonlyCollection<Guid, ITextLibraryItem> Items { get; private set; }

        public TextResult GetTStr(Guid id)
        {
            return this.GetTStr(id, 0);
        }

        /// <summary>
        /// Returns 0 when the pair was not loaded, so 0 marks a missing text. Example: after
        /// loading one item with statuses 0 and 5, (id, 5) gives 2 and (id, 7) gives 0.
        /// </summary>
        public TextResult GetTStr(Guid id, int statusId)
        {
            IdentifierConstraint.TextLibrary.CheckIdArgument(id, "itemId");
            IdentifierConstraint.TextLibrary.CheckStatusIdArgument(statusId, "statusId");
            this.CheckIsFrozen();
            var key = new CacheKey(id, statusId);

            return this.uintTVals.ContainsKey(key)
                       ? new TextResult { Value = this.uintTVals[key] }
                       : new TextResult { Value = 0 };
        }

        public TextResult GetTStr(LocalizedTitleBundle txtLibItm)
        {
            if (txtLibItm == null)
            {
                throw new ArgumentNullException("txtLibItm");
            }

            this.CheckIsFrozen();
            // EqualityHelper.AreEqual decides the match, so a bundle the helper judges equal
            // reuses the identifier at index + 1.
            var itemIndex = this.textLibraryItems.FindIndex(item => EqualityHelper.AreEqual(item, txtLibItm));

            if (itemIndex >= 0) 
            {
                return new TextResult { Value = Convert.ToUInt32(itemIndex + 1) }; 
            }

            // After the append, the new Count is the identifier, keeping identifier n at index
            // n-1. With 3 entries, the new bundle gets 4, and a later equal bundle also gets 4.
            this.textLibraryItems.Add(txtLibItm);
            return new TextResult { Value = Convert.ToUInt32(this.textLibraryItems.Count) };
        }

        public IEnumerable<LocalizedTitleBundle> GetTxtLibItms()
        {
            this.CheckIsFrozen();
            // Returns the live list, so bundles that GetTStr appends later show up to anyone
            // holding this sequence.
            return this.textLibraryItems;
        }

        /// <summary>
        /// Gives an empty TextResult when the item id is not in the configuration. An unknown
        /// status still yields an identifier, for a bundle with an empty font list.
        /// </summary>
        public TextResult GetLanguageIndependentTStr(Guid itemId, int statusId, ServiceHost serviceHost)
        {
            var textLibConfigModel = (TextLibConfigModel)this.textLibConfig;
            var txtLibItm = textLibConfigModel.Items.FirstOrDefault(t => t.Id == itemId);
            if (txtLibItm == null)
            {
                return new TextResult();
            }

            var item = new LocalizedTitleBundle
                                                    {
                                                        TextLibraryStatus =
                                                            new FontList()
                                                    };
            var statusItem = txtLibItm.StatusTexts.FirstOrDefault(t => t.StatusId == statusId);
            if (statusItem == null)
            {
                return this.GetTStr(item);
            }

            // Only language id 1 is read. SingleOrDefault throws if more than one entry has that
            // id.
            var text = statusItem.LanguageTexts.SingleOrDefault(t => t.LanguageId == 1)
                                                                                                                             ?.Text;
            // Adds one entry built from the language-1 text for each language entry of the status,
            // so three languages give three entries. It adds none when there is no language-1
            // text.
            foreach (var langTxt in statusItem.LanguageTexts)
            {
                if (text == null)
                {
                    continue;
                }

                item.TextLibraryStatus.GetItems().Add(TextStructBuilder.ToTextEntry(text, serviceHost.Services.CharCodeService));
            }

            return this.GetTStr(item);
        }

        /// <summary>
        /// Identifiers follow the order of the items and then of their status texts. Dictionary.Add
        /// throws on a repeated (item id, status id) pair.
        /// </summary>
        public void LoadTextLibrary([NotNull] TextLibConfigModel textLibConfig, [NotNull] CharCodeService textReCoderService)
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
            this.Items = textLibConfig.Items;
            this.uintTVals = new Dictionary<CacheKey, uint>();

            foreach (var item in textLibConfig.Items)
            {
                foreach (var statusItem in item.StatusTexts)
                {
                    // Count + 1 is read before the add, giving 1, 2, 3 and so on, which matches
                    // the list position the next line fills.
                    this.uintTVals.Add(new CacheKey(item.Id, statusItem.StatusId), Convert.ToUInt32(this.uintTVals.Count + 1));
                    this.textLibraryItems.Add(TextItemBuilder.Build(statusItem, textReCoderService));
                }
            }
        }

        /// <summary>
        /// Value key, so two separately created keys with the same ids find the same dictionary
        /// entry.
        /// </summary>
        private class CacheKey : IEquatable<CacheKey>
        {
            private readonly Guid itemId;
            private readonly int statusId;

            public CacheKey(Guid itemId, int statusId)
            {
                this.itemId = itemId;
                this.statusId = statusId;
            }

            #region Implementation of IEquatable<CacheKey>

            public bool Equals(CacheKey other)
            {
                if (ReferenceEquals(null, other))
                {
                    return false;
                }

                return ReferenceEquals(this, other) || (other.ItemId.Equals(this.ItemId) && other.StatusId == this.StatusId);
            }

            #endregion

            #region Overrides of Object

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj))
                {
                    return false;
                }

                if (ReferenceEquals(this, obj))
                {
                    return true;
                }

                if (obj.GetType() != this.GetType())
                {
                    return false;
                }

                return this.Equals((CacheKey)obj);
            }

            /// <summary>
            /// Uses the same two fields that Equals compares, so equal keys always hash alike.
            /// </summary>
            public override int GetHashCode()
            {
                return (this.ItemId.GetHashCode() * 397) ^ this.StatusId;
            }

            #endregion

            /// <summary>
            /// Static object.Equals handles null on either side before calling the overridden
            /// Equals.
            /// </summary>
            public static bool operator ==(CacheKey itemStatusIdKey, CacheKey key)
            {
                return Equals(itemStatusIdKey, key);
            }

            public static bool operator !=(CacheKey itemStatusIdKey, CacheKey key)
            {
                return !Equals(itemStatusIdKey, key);
            }

            public Guid ItemId
            {
                get
                {
                    return this.itemId;
                }
            }

            public int StatusId
            {
                get
                {
                    return this.statusId;
                }
            }
        }
    }
}
