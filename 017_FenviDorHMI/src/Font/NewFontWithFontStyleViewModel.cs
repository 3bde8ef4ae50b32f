using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using FenviDor.View;

namespace FenviDor.Hmi.Font
{
    /// <summary>
    /// The font page of a text (027's static text, and the inner page of NewFontWithPostionViewModel):
    /// a font style by name or a font of its own, edited by a FontViewModel over the model's Font.
    /// Its callers resolve it and then set Model.
    /// </summary>
    public class NewFontWithFontStyleViewModel : ConductorWithModel<object, NewFontWithFontStyleInfo>, ILocator
    {
        private readonly IDependencyResolver _resolver;
        private FontViewModel _fontView;
        private bool _isOnlyAscii = true;
        private Visibility _isShowPositionStyle;

        public NewFontWithFontStyleViewModel([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        /// <summary>
        /// The editor of the model's own font; null while the model holds none.
        /// </summary>
        public FontViewModel FontView
        {
            get { return _fontView; }
            private set
            {
                if (value == _fontView) { return; }
                _fontView = value;
                NotifyOfPropertyChange(() => FontView);
            }
        }

        /// <summary>
        /// Handed on to the font editor, which then offers only ASCII fonts.
        /// </summary>
        public bool IsOnlyAscii
        {
            get { return _isOnlyAscii; }
            set
            {
                if (value == _isOnlyAscii) { return; }
                _isOnlyAscii = value;
                if (FontView != null) { FontView.IsOnlyAscii = value; }
                NotifyOfPropertyChange(() => IsOnlyAscii);
            }
        }

        public Visibility IsShowPositionStyle
        {
            get { return _isShowPositionStyle; }
            set
            {
                if (value == _isShowPositionStyle) { return; }
                _isShowPositionStyle = value;
                if (FontView != null) { FontView.IsShowPositionStyle = value; }
                NotifyOfPropertyChange(() => IsShowPositionStyle);
            }
        }

        /// <summary>
        /// A new model gets a new font editor over its font, with the current ASCII and position settings.
        /// </summary>
        protected override void OnModelChanged(NewFontWithFontStyleInfo oldModel, NewFontWithFontStyleInfo newModel)
        {
            base.OnModelChanged(oldModel, newModel);
            if (newModel == null || newModel.Font == null)
            {
                FontView = null;
                return;
            }
            var fontView = _resolver.Resolve<FontViewModel>();
            fontView.IsOnlyAscii = IsOnlyAscii;
            fontView.IsShowPositionStyle = IsShowPositionStyle;
            fontView.Model = newModel.Font;
            FontView = fontView;
            if (IsActive)
            {
                ActivateItem(fontView);
            }
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            if (FontView != null)
            {
                ActivateItem(FontView);
            }
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            return LocatingHelper.LocateOnViewAttached(locatingContext, token, errorCallback, this);
        }
    }
}
