using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using FenviDor.View;

namespace FenviDor.Hmi.Font
{
    /// <summary>
    /// The font page of the numeric/char, G-code editor and recipe function button parts: the font
    /// with its style (a NewFontWithFontStyleViewModel over Model.FontWithStyle). Its callers resolve
    /// it, set Model, IsOnlyAscii and IsShowPositionStyle, and
    /// call NotifyChange when the part's encoding or mode changes.
    /// </summary>
    public class NewFontWithPostionViewModel : ConductorWithModel<object, NewFontWithPostionInfo>, ILocator
    {
        private readonly NewFontWithFontStyleViewModel _fontStyleView;

        public NewFontWithPostionViewModel([NotNull] IDependencyResolver resolver)
        {
            if (resolver == null) { throw new ArgumentNullException(nameof(resolver)); }
            _fontStyleView = resolver.Resolve<NewFontWithFontStyleViewModel>();
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.FontSettingViewModel.DisplayName}");
        }

        public NewFontWithFontStyleViewModel FontStyleView
        {
            get { return _fontStyleView; }
        }

        public bool IsOnlyAscii
        {
            get { return _fontStyleView.IsOnlyAscii; }
            set
            {
                _fontStyleView.IsOnlyAscii = value;
                NotifyOfPropertyChange(() => IsOnlyAscii);
            }
        }

        public Visibility IsShowPositionStyle
        {
            get { return _fontStyleView.IsShowPositionStyle; }
            set
            {
                _fontStyleView.IsShowPositionStyle = value;
                NotifyOfPropertyChange(() => IsShowPositionStyle);
            }
        }

        /// <summary>
        /// Runs the font's rules again (its encoding and font-style rules), as the part's settings changed.
        /// </summary>
        public void NotifyChange()
        {
            Model?.FontWithStyle?.NotifyChange();
        }

        protected override void OnModelChanged(NewFontWithPostionInfo oldModel, NewFontWithPostionInfo newModel)
        {
            base.OnModelChanged(oldModel, newModel);
            _fontStyleView.Model = newModel?.FontWithStyle;
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            ActivateItem(_fontStyleView);
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            return _fontStyleView.Locate(locatingContext, token, errorCallback);
        }
    }
}
