/*
 * Assigns numeric text identifiers for a text library and keeps them in two tables that share one
 * numbering. LoadTextLibrary must run first. It fills a dictionary that maps (item, status) pairs
 * to the numbers 1..N. In the same loop it appends a converted entry for each pair to a list, so
 * number k refers to list index k-1. The GetTStr overloads then look up a number either by pair,
 * returning 0 when it is absent, or by content, appending unknown content and numbering it by the
 * new list length. GetLanguageIndependentTStr builds content from the source-language text and
 * numbers it through the content-based overload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BFEto8rOSJPNq51UGUi;
using FmtxTy5O7Eo7T78lq8e;
using Torvoto.Annotations;
using Torvoto.Collection;
using FenviDor.Build.Services;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.TextLibrary;
using PMu6Km72isGfNsq0sts;
using X5yE4mTECEFmVPHKwRN;
using X9O8SX5nWT67blQKH9s;
using iXQZo2rw1tmHisDKvS5;
using kDyJQt52kGXByntcbrQ;
using zeFj8uTiOMm5iHab9Ww;

namespace TextLibraryLookup
{
    class TextLibraryService : FreezableService, ITextLibraryHost, IReadonlyTextLibraryService
    {
        private TextLibConfigModel _textLibConfigModel;

        /// <summary>
        /// Maps each loaded (item, status) pair to its 1-based number; it is created by
        /// LoadTextLibrary and read only by the pair-based GetTStr.
        /// </summary>
        private Dictionary<TextKey, uint> _textFromIdDictionary;
        /// <summary>
        /// Ordered content table where position plus one is a text number; it grows on load and
        /// whenever GetTStr receives content not yet stored.
        /// </summary>
        private readonly List<TextLibItem>    _birdirectionalList = new List<TextLibItem>();

        public TextLibraryService()
        {
        }

        #region Implementation of IReadonlyTextLibraryService

        public IKeyBasedReadonlyCollection<Guid, ITextLibraryItem> Items { get; private set; }

        /// <inheritdoc />
        public TextResult GetTStr(Guid itemId)
        {
            return GetTStr(itemId, 0);
        }

        /// <inheritdoc />
        public TextResult GetTStr(Guid itemId, int statusId)
        {
            FenviDor.Hmi.IdentifierConstraint.TextLibrary.CheckIdArgument(itemId, nameof(itemId));
            FenviDor.Hmi.IdentifierConstraint.TextLibrary.CheckStatusIdArgument(statusId, nameof(statusId));
            CheckIsFrozen();

            var idPair = new TextKey(itemId, statusId);
            // Zero marks a pair that was not loaded, which cannot collide with the 1-based numbers
            // of the table.
            if (_textFromIdDictionary.ContainsKey(idPair))
            {
                return new TextResult { v0yaDPjbRm = _textFromIdDictionary[idPair] };
            }
            return new TextResult { v0yaDPjbRm = 0u };
        }

        /// <inheritdoc />
        public TextResult GetTStr(TextLibItem txtLibItm)
        {
            if (txtLibItm == null) throw new ArgumentNullException(nameof(txtLibItm));
            CheckIsFrozen();

            // The search is linear and relies on TextLibItem.Equals, so equal content gets the
            // same number each time; with three entries, a match at index 1 yields 2.
            var index = _birdirectionalList.FindIndex(item => item.Equals(txtLibItm));
            if (index >= 0)
            {
                // (index + 1) because zero is reserved for not found
                return new TextResult { v0yaDPjbRm = Convert.ToUInt32(index + 1) };
            }
            // A new item lands at index Count-1, so returning Count keeps number = index + 1; with
            // three entries, the fourth gets 4.
            _birdirectionalList.Add(txtLibItm);
            // If no such item was stored in the bi-directional CONSTANT table yet, 
            // allocate a new number that is derived from its size
            return new TextResult { v0yaDPjbRm = Convert.ToUInt32(_birdirectionalList.Count) };
        }

        /// <inheritdoc />
        public IEnumerable<TextLibItem> GetTxtLibItms()
        {
            CheckIsFrozen();
            // Returns the live list, so content added by later GetTStr calls also appears through
            // this reference.
            return _birdirectionalList;
        }

        /// <inheritdoc />
        public TextResult GetLanguageIndependentTStr(Guid itemId, int statusId, Options.BuildContext services)
        {
            // determine if item with the specified Guid is hosted in the library and return Default text if not found
            var textLibraryItem = Items.FirstOrDefault(t => t.Id == itemId);
            // An unknown item id yields a default-constructed result without adding anything to
            // the list.
            if (textLibraryItem == null)
            {
                return new TextResult();
            }

            // determine if item with the specified status is hosted in the library, return the text of an empty item if not found
            ITextLibraryStatusItem itemStatus;
            itemStatus = textLibraryItem.StatusTexts.FirstOrDefault(t => t.StatusId == statusId);
            if (itemStatus == null)
            {
                // A missing status still produces a number, by storing or reusing an entry with
                // empty content.
                return GetTStr(new TextLibItem {cZ4aeMj8C0 = new ContentCollection()});
            }

            // create new library item according to language independent status text
            var txtLibraryItem = new TextLibItem {cZ4aeMj8C0 = new ContentCollection()};
            // Language id 1 is taken as the source language; SingleOrDefault throws if two texts
            // carry that id.
            var srcLangText = itemStatus.LanguageTexts.SingleOrDefault(t => t.LanguageId == 1)?.Text;

            foreach (var item in itemStatus.LanguageTexts)
            {
                // all indices other than source language index will neither be set nor checked 
                // since we generate a source-language independent text library. These values
                // will no longer be used in this case! 
                if (srcLangText != null)
                {
                    // The source text is added once per language entry of the status, so a status
                    // with three language texts gets three identical contents; nothing is added
                    // when no source text exists.
                    txtLibraryItem.cZ4aeMj8C0.F8LrsreYMO().Add(LanguageTextFactory.L6Zb7cXEXA(srcLangText, services.Services.ov12lXChtu));
                }
            }

            return GetTStr(txtLibraryItem);
        }
        
        
        /// <inheritdoc />
        public void LoadTextLibrary([NotNull] TextLibConfigModel textLibConfig, [NotNull] TextEncoderService textReCoderService)
        {
            if (textLibConfig == null) throw new ArgumentNullException(nameof(textLibConfig));
            if (textReCoderService == null) throw new ArgumentNullException(nameof(textReCoderService));

            _textLibConfigModel = textLibConfig;
            _textFromIdDictionary = new Dictionary<TextKey, uint>();

            Items = _textLibConfigModel.Items;
            
            foreach (var item in _textLibConfigModel.Items)
            {
                foreach (var statusItem in item.StatusTexts)
                {
                    // Count + 1 taken before the add gives 1, 2, 3 and so on in loading order; a
                    // duplicate pair makes Dictionary.Add throw.
                    _textFromIdDictionary.Add(new TextKey(item.Id, statusItem.StatusId), Convert.ToUInt32(_textFromIdDictionary.Count + 1));

                    // Appending here in the same order keeps dictionary number k aligned with list
                    // index k-1.
                    _birdirectionalList.Add(StatusItemConverter.IDQb8FHXb4(statusItem, textReCoderService));
                }
            }
        }
        
        #endregion

        /// <summary>
        /// Dictionary key: two keys are equal when both the item id and the status id match.
        /// </summary>
        private class TextKey : IEquatable<TextKey>
        {
            private readonly Guid _itemId;
            private readonly int _statusId;

            public TextKey(Guid itemId, int statusId)
            {
                _itemId = itemId;
                _statusId = statusId;
            }

            public Guid GetItemGuid()
            {
                return _itemId;
            }

            public int GetStatusCode()
            {
                return _statusId;
            }

            public bool Equals(TextKey other)
            {
                if (ReferenceEquals(null, other)) return false;
                if (ReferenceEquals(this, other)) return true;
                return GetItemGuid().Equals(other.GetItemGuid()) && GetStatusCode() == other.GetStatusCode();
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj)) return false;
                if (ReferenceEquals(this, obj)) return true;
                // The exact type check means only TextKey instances can compare equal.
                if (obj.GetType() != GetType()) return false;
                return Equals((TextKey)obj);
            }

            public override int GetHashCode()
            {
                // Mixes the Guid hash with the status id, so the same item with different statuses
                // usually falls into different buckets.
                return (GetItemGuid().GetHashCode() * 397) ^ GetStatusCode();
            }

            public static bool operator ==(TextKey left, TextKey right)
            {
                // Static object.Equals handles null operands before it calls the override, so
                // comparing with null does not throw.
                return Equals(left, right);
            }

            public static bool operator !=(TextKey left, TextKey right)
            {
                return !Equals(left, right);
            }
        }
    }
}
