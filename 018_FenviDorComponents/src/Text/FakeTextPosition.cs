/*
 * Resolves the alignment and margin for one language from an ITextModel. Depending on
 * UsePositionSettingsOfItem, it reads either the model-wide values or those of the model item
 * whose LanguageId matches the language config. A continuous FirstOrDefault query keeps
 * TextModelItem pointing at the matching item as the model's Items change. Setting any position
 * value switches the model to item settings and writes the value onto that item, adding one for
 * the language first when none exists. Dependency callbacks registered in the static constructor
 * re-raise HorizontalAlignment, VerticalAlignment and Margin only when the changed source is the
 * one currently in effect.
 */
using System;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Components.Text;
using ContinuousLinq;
using ContinuousLinq.Aggregates;
using ContinuousLinq.Reactive;

namespace FenviDor.Components.Text
{
    public class FakeTextPosition : ReactiveObject, ITextPosition
    {
        #region Fields

        /// <summary>
        /// Set only during the constructor, so the model handlers stay silent while TextModel and
        /// the continuous query are being wired up.
        /// </summary>
        private readonly bool _initing;

        /// <summary>
        /// True while OnTextModelItemChanged swaps the item. The per-property item handlers stay
        /// silent then, because one blanket notification follows.
        /// </summary>
        private bool _textModelItemChanging;

        private readonly ILanguageConfigItem _languageConfig;

        /// <summary>
        /// Kept as a field so this object holds a reference to the continuous query, which reports
        /// each matching item to OnTextModelItemChanged.
        /// </summary>
        [UsedImplicitly]
        private ContinuousValue<ITextModelItem> _continuousTextModelItem;

        private ITextModel _textModel;

        private ITextModelItem _textModelItem;

        #endregion

        #region Construct

        /// <summary>
        /// The model and item handlers also check UsePositionSettingsOfItem, so only changes to the
        /// source currently in effect raise properties.
        /// </summary>
        static FakeTextPosition()
        {
            var dependsOn = ReactiveObject.Register<FakeTextPosition>();
            dependsOn.Call(t => t.OnUsePositionSettingsOfItemChanged())
                     .OnChanged(t => t.TextModel.UsePositionSettingsOfItem);
            dependsOn.Call(t => t.OnTextModelHorizontalAlignmentChanged())
                     .OnChanged(t => t.TextModel.HorizontalAlignment);
            dependsOn.Call(t => t.OnTextModelVerticalAlignmentChanged())
                     .OnChanged(t => t.TextModel.VerticalAlignment);
            dependsOn.Call(t => t.OnTextModelMarginChanged())
                     .OnChanged(t => t.TextModel.Margin);
            dependsOn.Call(t => t.OnTextModelItemHorizontalAlignmentChanged())
                     .OnChanged(t => t.TextModelItem.HorizontalAlignment);
            dependsOn.Call(t => t.OnTextModelItemVerticalAlignmentChanged())
                     .OnChanged(t => t.TextModelItem.VerticalAlignment);
            dependsOn.Call(t => t.OnTextModelItemMarginChanged())
                     .OnChanged(t => t.TextModelItem.Margin);
        }

        #endregion

        /// <summary>
        /// When item settings are on but no item exists for the language, the defaults are Center,
        /// Center and a zero Thickness.
        /// </summary>
        public HorizontalAlignment HorizontalAlignment
        {
            get
            {
                if (!TextModel.UsePositionSettingsOfItem)
                    return TextModel.HorizontalAlignment;

                if (TextModelItem == null)
                    return HorizontalAlignment.Center;

                return TextModelItem.HorizontalAlignment;
            }
            // A write always targets the language item. The model is switched to item settings
            // first, then GetItem supplies the item, adding one for this language if TextModelItem
            // is null.
            set
            {
                if (value == HorizontalAlignment)
                    return;
                
                EnsureNotUsePositionSettingsOfItem();
                GetItem().HorizontalAlignment = value;
                OnPropertyChanged(() => HorizontalAlignment);
            }
        }

        public VerticalAlignment VerticalAlignment
        {
            get
            {
                if (!TextModel.UsePositionSettingsOfItem)
                    return TextModel.VerticalAlignment;

                if (TextModelItem == null)
                    return VerticalAlignment.Center;

                return TextModelItem.VerticalAlignment;
            }
            set
            {
                if (value == VerticalAlignment)
                    return;

                EnsureNotUsePositionSettingsOfItem();
                GetItem().VerticalAlignment = value;
                OnPropertyChanged(() => VerticalAlignment);
            }
        }

        public Thickness Margin
        {
            get
            {
                if (!TextModel.UsePositionSettingsOfItem)
                    return TextModel.Margin;

                if (TextModelItem == null)
                    return new Thickness();

                return TextModelItem.Margin;
            }
            set
            {
                if (value == Margin)
                    return;

                EnsureNotUsePositionSettingsOfItem();
                GetItem().Margin = value;
                OnPropertyChanged(() => Margin);
            }
        }

        #region Models

        [NotNull]
        public ITextModel TextModel
        {
            get { return _textModel; }
            private set
            {
                if (value == _textModel)
                    return;

                _textModel = value;
                OnPropertyChanged(() => TextModel);
            }
        }

        [CanBeNull]
        public ITextModelItem TextModelItem
        {
            get { return _textModelItem; }
            private set
            {
                if (value == _textModelItem)
                    return;

                _textModelItem = value;
                OnPropertyChanged(() => TextModelItem);
            }
        }

        #endregion

        #region Construct

        public FakeTextPosition([NotNull] ITextModel textModel, [NotNull] ILanguageConfigItem languageConfig)
        {
            if (textModel == null)
                throw new ArgumentNullException("textModel");
            if (languageConfig == null)
                throw new ArgumentNullException("languageConfig");

            _initing = true;
            _languageConfig = languageConfig;
            TextModel = textModel;
            // The query picks the first item whose LanguageId equals the config Id and reports
            // each newly matched item, or null, to OnTextModelItemChanged.
            _continuousTextModelItem = textModel.Items.ContinuousFirstOrDefault(t => t.LanguageId == _languageConfig.Id, OnTextModelItemChanged);
            _initing = false;
        }

        #endregion

        /// <summary>
        /// Raising with an empty name tells listeners that all properties changed. This is needed
        /// only when the item's values are the ones in effect.
        /// </summary>
        private void OnTextModelItemChanged(ITextModelItem textModelItem)
        {
            _textModelItemChanging = true;

            TextModelItem = textModelItem;

            if (TextModel.UsePositionSettingsOfItem)
                OnPropertyChanged(string.Empty);

            _textModelItemChanging = false;
        }

        #region Private Methods

        /// <summary>
        /// Turns item settings on if they are off and never turns them off.
        /// </summary>
        private void EnsureNotUsePositionSettingsOfItem()
        {
            if (!TextModel.UsePositionSettingsOfItem)
                TextModel.UsePositionSettingsOfItem = true;
        }

        /// <summary>
        /// Returns TextModelItem after AddItem. It holds the new item only if the continuous query
        /// has already reported it through OnTextModelItemChanged.
        /// </summary>
        private ITextModelItem GetItem()
        {
            if (TextModelItem == null)
                _textModel.AddItem(_languageConfig);

            return TextModelItem;
        }

        /// <summary>
        /// Switching the source changes all three effective values at once, so each one is raised
        /// without comparing old and new values.
        /// </summary>
        private void OnUsePositionSettingsOfItemChanged()
        {
            OnPropertyChanged(() => HorizontalAlignment);
            OnPropertyChanged(() => VerticalAlignment);
            OnPropertyChanged(() => Margin);
        }

        /// <summary>
        /// Model-wide values matter only while item settings are off; the item handlers below cover
        /// the opposite case.
        /// </summary>
        private void OnTextModelHorizontalAlignmentChanged()
        {
            if (_initing)
                return;

            if (!TextModel.UsePositionSettingsOfItem)
                OnPropertyChanged(() => HorizontalAlignment);
        }

        private void OnTextModelVerticalAlignmentChanged()
        {
            if (_initing)
                return;

            if (!TextModel.UsePositionSettingsOfItem)
                OnPropertyChanged(() => VerticalAlignment);
        }

        private void OnTextModelMarginChanged()
        {
            if (_initing)
                return;

            if (!TextModel.UsePositionSettingsOfItem)
                OnPropertyChanged(() => Margin);
        }

        private void OnTextModelItemHorizontalAlignmentChanged()
        {
            if (_initing || _textModelItemChanging)
                return;

            if (TextModel.UsePositionSettingsOfItem)
                OnPropertyChanged(() => HorizontalAlignment);
        }

        private void OnTextModelItemVerticalAlignmentChanged()
        {
            if (_initing || _textModelItemChanging)
                return;

            if (TextModel.UsePositionSettingsOfItem)
                OnPropertyChanged(() => VerticalAlignment);
        }

        private void OnTextModelItemMarginChanged()
        {
            if (_initing || _textModelItemChanging)
                return;

            if (TextModel.UsePositionSettingsOfItem)
                OnPropertyChanged(() => Margin);
        }

        #endregion
    }
}
