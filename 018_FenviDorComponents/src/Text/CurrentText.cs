/*
 * Keeps a live reference to the text whose status id and language id match the current status and
 * language. ContinuousFirstOrDefault produces a value that updates as the effective-text
 * collection changes. The static registrations rebuild that query when the collection, the
 * language or the status changes, because the ids are captured when the query is built. Each
 * change of the query's current value is re-raised as a Text change. The constructor stores the
 * notifiers first and sets the container last, so the first query is built with both ids
 * available.
 */
using Torvoto.Annotations;
using FenviDor.Components.Language;
using FenviDor.Hmi.Models.Status;
using Torvoto.Model;
using System;
using ContinuousLinq;
using ContinuousLinq.Reactive;
using ContinuousLinq.Aggregates;


namespace FenviDor.Components.Text
{
    public class CurrentText : ReactiveObject, ICurrentText
    {
        private readonly INotifyLanguageChanged _notifyLanguageChanged;
        private readonly INotifyStatusChanged _notifyStatusChanged;
        /// <summary>
        /// Set once by the constructor through the EffectiveTextsContainer property, which raises
        /// the change that the reactive rules watch.
        /// </summary>
        private IEffectiveTextsContainer _effectiveTextsContainer;
        private ContinuousValue<IText> _continuousCurrentText;
        [NotNull]
        public IEffectiveTextsContainer EffectiveTextsContainer
        {
            get { return _effectiveTextsContainer; }
            private set
            {
                if (value == _effectiveTextsContainer) return;
                _effectiveTextsContainer = value;
                OnPropertyChanged(() => EffectiveTextsContainer);
            }
        }
        [NotNull]
        public ContinuousValue<IText> ContinuousCurrentText
        {
            get { return _continuousCurrentText; }
            private set
            {
                if (value == _continuousCurrentText) return;
                _continuousCurrentText = value;
                OnPropertyChanged(() => ContinuousCurrentText);
            }
        }

        /// <summary>
        /// Equals the query's current value, which is the default (null) when no text matches both
        /// ids.
        /// </summary>
        public IText Text { get { return ContinuousCurrentText.CurrentValue; } }

        private INotifyLanguageChanged NotifyLanguageChanged { get { return _notifyLanguageChanged; } }

        private INotifyStatusChanged NotifyStatusChanged { get { return _notifyStatusChanged; } }

        static CurrentText()
        {
            var define = Register<CurrentText>();
            // Runs when the container is replaced or when the container's EffectiveTexts
            // collection is replaced, so the query always reads the current collection.
            define.Call(t => t.RefreshCurrentText()).OnChanged(t => t.EffectiveTextsContainer.EffectiveTexts);
            // The query reads the ids when it is built, so a language or state change rebuilds it.
            define.Call(t => t.RefreshCurrentText()).OnChanged(t => t.NotifyLanguageChanged.LanguageId);
            define.Call(t => t.RefreshCurrentText()).OnChanged(t => t.NotifyStatusChanged.StatusId);
            // Outside listeners see Text change whenever the query result changes, whether from a
            // rebuild or from the collection changing.
            define.Call(t => t.OnPropertyChanged(() => t.Text)).OnChanged(t => t.ContinuousCurrentText.CurrentValue);
        }

        /// <summary>
        ///  函数名：CurrentText，功能描述：构造函数
        /// </summary>
        /// <param name="notifyLanguageChanged">语言是否改变</param>
        /// <param name="notifyStatusChanged">状态是否改变</param>
        /// <param name="effectiveTexts">可用状态</param>
        public CurrentText([NotNull]INotifyLanguageChanged notifyLanguageChanged, [NotNull]INotifyStatusChanged notifyStatusChanged,
            [NotNull]IEffectiveTextsContainer effectiveTexts)
        {
            if (notifyLanguageChanged == null) { throw new ArgumentNullException("notifyLanguageChanged"); }
            if (notifyStatusChanged == null) { throw new ArgumentNullException("notifyStatusChanged"); }
            if (effectiveTexts == null) { throw new ArgumentNullException("effectiveTexts"); }
            _notifyLanguageChanged = notifyLanguageChanged;
            _notifyStatusChanged = notifyStatusChanged;
            // These make the language and state reactions watch the given objects; no query is built
            // yet, since the container is still unset.
            OnPropertyChanged(() => NotifyLanguageChanged);
            OnPropertyChanged(() => NotifyStatusChanged);
            // Assigned last, through the setter, so its change notification triggers the first
            // RefreshCurrentText after both notifiers are in place.
            EffectiveTextsContainer = effectiveTexts;
        }
        /// <summary>
        /// 当前文本设置，功能描述：当状态或语言改变后，需要及时执行
        /// </summary>
        private void RefreshCurrentText()
        {
            // Only null while the constructor has not set the container yet.
            if (_effectiveTextsContainer == null) return;
            // Example: with StatusId 2 and LanguageId 1, the result is the first text carrying
            // both values, and it stays live if matching texts are added or removed.
            ContinuousCurrentText = EffectiveTextsContainer.EffectiveTexts
                         .ContinuousFirstOrDefault(t =>
                                 t.StatusId == _notifyStatusChanged.StatusId
                                 && t.LanguageId == _notifyLanguageChanged.LanguageId);
        }
    }
}
