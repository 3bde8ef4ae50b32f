/*
 * Presents the text of one state of a tag property as an IWritableTextModel, reading and writing
 * through to the wrapped ITagPropertyModel rather than keeping copies. The status id given at
 * construction picks the state. Items lists the language entries of states with that Id, and
 * AddItem, InsertItem and TryGetTextModelItem act on the state that GetItemById returns for it.
 * Alignment and margin come from the property's own horizontal and vertical positions, converted
 * through TagTextModelExtension.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart
{
    public class TagWritableTextModelAdapter : IWritableTextModel
    {
        private readonly ITagPropertyModel _tagPropertyInfo;

        /// <summary>
        /// Derived on each read from the property's text source type, so it follows later changes
        /// to the property.
        /// </summary>
        public TextUsingType UsingType { get { return _tagPropertyInfo.TagTextSourceUsingType.ToUsingType(); } }

        public Guid TextLibraryId { get { return _tagPropertyInfo.TextLibId; } }

        public int TextLibraryStatusId { get; private set; }

        public bool UsePositionSettingsOfItem
        {
            get { return _tagPropertyInfo.IsAllowSettingDifferentPosition; }
            set { _tagPropertyInfo.IsAllowSettingDifferentPosition = value; }
        }

        #region IReadonlyTextPosition Members

        /// <summary>
        /// Reads and writes the property-level position, so TagHorizontalPosition must be set.
        /// Assigning WPF's Stretch throws inside the conversion.
        /// </summary>
        public HorizontalAlignment HorizontalAlignment
        {
            get { return _tagPropertyInfo.TagHorizontalPosition.TagHorizontalAlignmentType.GetHorizontalAlignment(); }
            set { _tagPropertyInfo.TagHorizontalPosition.TagHorizontalAlignmentType = value.GetTagHorizontalAlignmentType(); }
        }

        public VerticalAlignment VerticalAlignment
        {
            get { return _tagPropertyInfo.TagVerticalPosition.TagVerticalAlignmentType.GetVerticalAlignment(); }
            set { _tagPropertyInfo.TagVerticalPosition.TagVerticalAlignmentType = value.GetTagVerticalAlignmentType(); }
        }

        /// <summary>
        /// A set keeps only the sides that match the current alignments, so set both alignments
        /// before Margin. A later change of alignment keeps the stored distance but measures it
        /// from the new edge.
        /// </summary>
        public Thickness Margin
        {
            get { return TagTextModelExtension.GetMargin(_tagPropertyInfo.TagHorizontalPosition, _tagPropertyInfo.TagVerticalPosition); }
            set { TagTextModelExtension.SetMargin(_tagPropertyInfo.TagHorizontalPosition, _tagPropertyInfo.TagVerticalPosition, value); }
        }
        #endregion

        #region IReadonlyTextModel Members

        IEnumerable<IReadonlyTextModelItem> IReadonlyTextModel.Items { get { return Items; } }
        public IEnumerable<IWritableTextModelItem> Items
        {
            get
            {
                // Evaluated lazily on every enumeration, which builds new item adapters each time.
                // If several states have a matching Id, the entries of all of them are returned.
                return _tagPropertyInfo.TagStateInfos
                                .Where(t => t.Id == TextLibraryStatusId)
                                .SelectMany(info => info.LanguageTextInfos)
                                .Select(t => new TagWritableTextModelItemAdapter(t));
            }
        }
        #endregion

        public TagWritableTextModelAdapter([NotNull] ITagPropertyModel tagPropertyInfo, int statusId)
        {
            if (tagPropertyInfo == null) throw new ArgumentNullException("tagPropertyInfo");

            _tagPropertyInfo = tagPropertyInfo;
            TextLibraryStatusId = statusId;
        }

        #region IWritableTextModel Members

        public IWritableTextModelItem AddItem(IReadonlyLanguageConfigItem languageConfig)
        {
            // The new entry is created in the state model itself, and the returned adapter writes
            // straight through to it.
            return new TagWritableTextModelItemAdapter(_tagPropertyInfo.GetItemById(TextLibraryStatusId).Add(languageConfig));
        }

        public IWritableTextModelItem InsertItem(int index, IReadonlyLanguageConfigItem languageConfig)
        {
            return new TagWritableTextModelItemAdapter(_tagPropertyInfo.GetItemById(TextLibraryStatusId).Insert(index, languageConfig));
        }

        IReadonlyTextModelItem IReadonlyTextModel.TryGetTextModelItem(int languageId)
        {
            return TryGetTextModelItem(languageId);
        }

        public IWritableTextModelItem TryGetTextModelItem(int languageId)
        {
            var info = _tagPropertyInfo.GetItemById(TextLibraryStatusId).TryGetItemById(languageId);
            if (info != null)
            {
                return new TagWritableTextModelItemAdapter(info);
            }

            return null;
        }
        #endregion
    }
}
