/*
 * Exposes the texts of one state of a tag as a text model, wrapping a TagPropertyInfo plus a
 * status id. Items is a ContinuousLinq query over the state infos whose id matches the status id.
 * It flattens their language text infos and wraps each entry with a language serial above zero in
 * a TagTextModelItemAdapter. Alignment, margin and position-flag reads and writes pass straight
 * through to the wrapped TagPropertyInfo. The static registration re-raises change notifications
 * when those underlying values change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ContinuousLinq;
using ContinuousLinq.Reactive;
using Torvoto.Annotations;
using FenviDor.Components.Text;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.TextLibrary;

namespace FenviDor.Components.Parts.SwitchPart
{
    public class TagTextModelAdapter :
        ReactiveObject, ITextModel
    {
        /// <summary>
        /// Fixed at construction; selects which state info both Items and AddItem work on.
        /// </summary>
        private readonly int _statusId;
        private ReadOnlyContinuousCollection<ITextModelItem> _items;
        private TagPropertyInfo _tagPropertyInfo;

        static TagTextModelAdapter()
        {
            // Maps each change of an underlying TagPropertyInfo value to a notification of the
            // adapter property that reads it; Margin listens on both alignment types and both
            // margins because its getter combines all four.
            Register<TagTextModelAdapter>()
                .Call(t => t.OnPropertyChanged(() => t.UsingType))
                    .OnChanged(t => t.TagPropertyInfo.TagTextSourceUsingType)
                .Call(t => t.OnPropertyChanged(() => t.TextLibraryId))
                    .OnChanged(t => t.TagPropertyInfo.TextLibId)
                .Call(t => t.OnPropertyChanged(() => t.UsePositionSettingsOfItem))
                    .OnChanged(t => t.TagPropertyInfo.IsAllowSettingDifferentPosition)
                .Call(t => t.OnPropertyChanged(() => t.HorizontalAlignment))
                    .OnChanged(t => t.TagPropertyInfo.TagHorizontalPosition.TagHorizontalAlignmentType)
                .Call(t => t.OnPropertyChanged(() => t.VerticalAlignment))
                    .OnChanged(t => t.TagPropertyInfo.TagVerticalPosition.TagVerticalAlignmentType)
                .Call(t => t.OnPropertyChanged(() => t.Margin))
                    .OnChanged(t => t.TagPropertyInfo.TagHorizontalPosition.TagHorizontalAlignmentType)
                    .OnChanged(t => t.TagPropertyInfo.TagHorizontalPosition.Margin)
                    .OnChanged(t => t.TagPropertyInfo.TagVerticalPosition.TagVerticalAlignmentType)
                    .OnChanged(t => t.TagPropertyInfo.TagVerticalPosition.Margin);
        }

        #region Implementation of ITextModel

        public TextUsingType UsingType
        {
            get { return TagPropertyInfo.TagTextSourceUsingType.ToUsingType(); }
        }

        public Guid TextLibraryId
        {
            get { return TagPropertyInfo.TextLibId; }
        }

        public int TextLibraryStatusId
        {
            get { return _statusId; }
        }

        public bool UsePositionSettingsOfItem
        {
            get { return TagPropertyInfo.IsAllowSettingDifferentPosition; }
            set { TagPropertyInfo.IsAllowSettingDifferentPosition = value; }
        }

        IEnumerable<IReadonlyTextModelItem> IReadonlyTextModel.Items
        {
            get { return Items; }
        }

        IReadonlyTextModelItem IReadonlyTextModel.TryGetTextModelItem(int languageId)
        {
            return TryGetTextModelItem(languageId);
        }

        public ITextModelItem TryGetTextModelItem(int languageId)
        {
            // The id goes through the extension check before the search; the result is null when
            // no item has that language id, including entries dropped from Items for a serial of
            // zero or less.
            languageId.CheckLanguageIdArgument("languageId");

            return Items.FirstOrDefault(t => t.LanguageId == languageId);
        }

        #endregion

        #region Implementation of ITextPosition

        public HorizontalAlignment HorizontalAlignment
        {
            get { return TagPropertyInfo.TagHorizontalPosition.TagHorizontalAlignmentType.GetHorizontalAlignment(); }
            set { TagPropertyInfo.TagHorizontalPosition.TagHorizontalAlignmentType = value.GetTagHorizontalAlignmentType(); }
        }

        public VerticalAlignment VerticalAlignment
        {
            get { return TagPropertyInfo.TagVerticalPosition.TagVerticalAlignmentType.GetVerticalAlignment(); }
            set { TagPropertyInfo.TagVerticalPosition.TagVerticalAlignmentType = value.GetTagVerticalAlignmentType(); }
        }

        public Thickness Margin
        {
            // The horizontal and vertical positions together form one Thickness; the setter hands
            // the value back to both through SetMargin.
            get { return TagPropertyInfo.TagHorizontalPosition.GetMargin(TagPropertyInfo.TagVerticalPosition); }
            set { TagPropertyInfo.TagHorizontalPosition.SetMargin(TagPropertyInfo.TagVerticalPosition, value); }
        }

        #endregion

        public ReadOnlyContinuousCollection<ITextModelItem> Items
        {
            get { return _items; }
            private set
            {
                // Skips the notification when the same collection instance is assigned again.
                if (ReferenceEquals(value, _items)) return;

                _items = value;
                OnPropertyChanged(() => Items);
            }
        }

        public ITextModelItem AddItem(
            ILanguageConfigItem languageConfig)
        {
            // Only the state info whose id equals the status id receives the new language; with
            // none matching, an ArgumentNullException is thrown and nothing is added.
            var tagStateInfo = TagPropertyInfo.TagStateInfos
                .FirstOrDefault(t => t.Id == _statusId);

            if (tagStateInfo == null) throw new ArgumentNullException("tagStateInfo");

            tagStateInfo.LanguageTextInfos.Add(languageConfig);

            // Relies on the continuous query having picked up the new entry; Single throws if no
            // item, or more than one, has the language id, which also happens when the entry's
            // language serial is zero or less and it is filtered out.
            return Items.Single(t => t.LanguageId == languageConfig.Id);
        }

        [NotNull]
        public TagPropertyInfo TagPropertyInfo
        {
            get { return _tagPropertyInfo; }
            private set
            {
                if (ReferenceEquals(value, _tagPropertyInfo)) return;

                _tagPropertyInfo = value;
                OnPropertyChanged(() => TagPropertyInfo);
            }
        }

        public TagTextModelAdapter(
            [NotNull] TagPropertyInfo tagPropertyInfo,
            int statusId)
        {
            if (tagPropertyInfo == null) throw new ArgumentNullException("tagPropertyInfo");
            statusId.CheckStatusIdArgument("statusId");

            _statusId = statusId;

            // Assigned before Items is built because the query below reads TagStateInfos through
            // this property.
            TagPropertyInfo = tagPropertyInfo;

            // Example: for status id 2, with state 2 holding entries with language serials 0, 1
            // and 3, Items holds adapters for languages 1 and 3.
            Items = TagPropertyInfo.TagStateInfos
                .Where(t => t.Id == statusId)
                .SelectMany(t => t.LanguageTextInfos)
                .Where(t => t.LanguageSN > 0)
                .Select(t => new TagTextModelItemAdapter(t) as ITextModelItem);
        }
    }
}
