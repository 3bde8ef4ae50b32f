/*
 * Adapts a StaticTextNormalInfo model to the ITextModel interface. Usage type, text-library ids,
 * the label-position flag and the tag-position alignment and margin are read through conversion
 * extension methods, and setters write back to the same model. Items is a live ContinuousLinq view
 * over the content entries. It keeps those with a positive LanguageSN and wraps each in a
 * StaticTextTextModelItemAdapter. The static constructor ties each source property to the adapter
 * property that reads it, so a model change raises the matching PropertyChanged. The model is
 * assigned once in the constructor, before Items is built from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ContinuousLinq.Reactive;
using FenviDor.Components.Text;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Graphicses.StaticText;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.Services;
using Torvoto.Annotations;
using ContinuousLinq;
using FenviDor.Hmi.Components.Graphicses.StaticText;

namespace FenviDor.Components.Graphicses
{
    public class StaticTextTextModelAdapter : ReactiveObject,ITextModel
    {    
        private StaticTextNormalInfo _staticTextNormalInfo;

        /// <summary>
        /// The stored usage type is converted on every read, so nothing is cached here.
        /// </summary>
        public TextUsingType UsingType => StaticTextNormalInfo.UsingType.ToTextUsingType();
        public Guid TextLibraryId => StaticTextNormalInfo.TextLibId;
        public int TextLibraryStatusId => StaticTextNormalInfo.TextStatusSN;

        public bool UsePositionSettingsOfItem
        {
            get => StaticTextNormalInfo.AllowSetLabelPosition;
            set => StaticTextNormalInfo.AllowSetLabelPosition = value;
        }


        public HorizontalAlignment HorizontalAlignment
        {
            get => StaticTextNormalInfo.TagPosition.LeftRightPosition.GetHorizontalAlignment();
            set => StaticTextNormalInfo.TagPosition.LeftRightPosition = value.GetHorizontalAlignment();
        }

        public VerticalAlignment VerticalAlignment
        {
            get => StaticTextNormalInfo.TagPosition.TopBottomPosition.GetVerticalAlignment();
            set => StaticTextNormalInfo.TagPosition.TopBottomPosition = value.GetVerticalAlignment();
        }

        public Thickness Margin
        {
            get => StaticTextNormalInfo.TagPosition.GetMargin();
            set => StaticTextNormalInfo.TagPosition.SetMargin(value);
        }

        /// <summary>
        /// The read-only interface gets the same live view, not a copy.
        /// </summary>
        IEnumerable<IReadonlyTextModelItem> IReadonlyTextModel.Items => Items;

        IReadonlyTextModelItem IReadonlyTextModel.TryGetTextModelItem(int languageId)
        {
            return TryGetTextModelItem(languageId);
        }

        /// <summary>
        /// The id is validated before the search; when no entry carries that language,
        /// FirstOrDefault yields null.
        /// </summary>
        public ITextModelItem TryGetTextModelItem(int languageId)
        {
            LanguageIdConstraint.CheckLanguageIdArgument(languageId,nameof(languageId));

            return Items.FirstOrDefault(t => t.LanguageId == languageId);
        }

        /// <summary>
        /// 所有的文本项（静态文本）
        /// </summary>
        public ReadOnlyContinuousCollection<ITextModelItem> Items { get; private set; }

        /// <summary>
        /// Each Call names the property to raise, and the OnChanged paths after it list the sources
        /// that trigger it; Margin is raised on changes to either margin value and to both
        /// alignment positions.
        /// </summary>
        static StaticTextTextModelAdapter()
        {
            Register<StaticTextTextModelAdapter>()
                .Call(t => t.OnPropertyChanged(() => t.UsingType))
                .OnChanged(t => t.StaticTextNormalInfo.UsingType)
                .Call(t => t.OnPropertyChanged(() => t.TextLibraryId))
                .OnChanged(t => t.StaticTextNormalInfo.TextLibId)
                .Call(t => t.OnPropertyChanged(() => t.TextLibraryStatusId))
                .OnChanged(t => t.StaticTextNormalInfo.TextStatusSN)
                .Call(t => t.OnPropertyChanged(() => t.HorizontalAlignment))
                .OnChanged(t => t.StaticTextNormalInfo.TagPosition.LeftRightPosition)
                .Call(t => t.OnPropertyChanged(() => t.VerticalAlignment))
                .OnChanged(t => t.StaticTextNormalInfo.TagPosition.TopBottomPosition)
                .Call(t => t.OnPropertyChanged(() => t.UsePositionSettingsOfItem))
                .OnChanged(t => t.StaticTextNormalInfo.AllowSetLabelPosition)
                .Call(t => t.OnPropertyChanged(() => t.Margin))
                .OnChanged(t => t.StaticTextNormalInfo.TagPosition.LeftMargin)
                .OnChanged(t => t.StaticTextNormalInfo.TagPosition.TopMargin)
                .OnChanged(t => t.StaticTextNormalInfo.TagPosition.LeftRightPosition)
                .OnChanged(t => t.StaticTextNormalInfo.TagPosition.TopBottomPosition);
        }

        public StaticTextTextModelAdapter([NotNull] StaticTextNormalInfo staticTextNormalInfo)
        {
            // Rejected up front because every property getter dereferences the model.
            if (staticTextNormalInfo == null) throw new ArgumentNullException(nameof(staticTextNormalInfo));
            
            StaticTextNormalInfo = staticTextNormalInfo;
           
            // Entries whose LanguageSN is 0 or negative are filtered out, so only positive ids
            // reach the item adapter's language-id check; a later change to the collection updates
            // this view without rebuilding it.
            Items = staticTextNormalInfo.StaticTextContentInfos.Where(t =>t.LanguageSN > 0).Select(t => (ITextModelItem)new StaticTextTextModelItemAdapter(t));
        }

        /// <summary>
        /// The entry is added to the model's own collection, and the new item is found through the
        /// filtered view. For example, a config whose Id is 0 is added but filtered out of Items,
        /// so the Single call below throws.
        /// </summary>
        public ITextModelItem AddItem(ILanguageConfigItem languageConfig)
        {
            StaticTextNormalInfo.StaticTextContentInfos.Add(languageConfig);
            // Single relies on the live Items view having picked up the new entry synchronously.
            // It throws if no item or more than one item has this language id.
            return Items.Single(t => t.LanguageId == languageConfig.Id);
        }

        [NotNull]
        public StaticTextNormalInfo StaticTextNormalInfo
        {
            get => _staticTextNormalInfo;
            private set
            {
                // Assigning the same instance again raises no notification.
                if (value == _staticTextNormalInfo) return;
                _staticTextNormalInfo = value;
                OnPropertyChanged(() => StaticTextNormalInfo);
            }
        }
       
    }
}
