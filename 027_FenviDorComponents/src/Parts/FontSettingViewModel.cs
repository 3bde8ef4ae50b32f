/*
 * Dialog view model for editing a FontInfo, with its title taken from a resource string. It
 * exposes four visibility settings that FontSettingView can bind to: alignment, colour,
 * orientation and shadow effect. Only alignment and colour are set through the constructor.
 */
using System.Linq.Expressions;
using FenviDor.Models.HMI;

using FenviDor.View;
using System.Windows;

namespace FenviDor.Components.Parts
{
    public class FontSettingViewModel : DialogScreenBase<FontInfo>
    {
        /// <summary>
        /// Alignment and colour are shown unless the caller passes false.
        /// </summary>
        public FontSettingViewModel(FontInfo info, bool isAlignmentVisible = true, bool isColorVisible = true)
            : base(info, true, false, false)
        {
            IsAlignmentVisible = isAlignmentVisible;
            IsColorVisible = isColorVisible;
        }


        protected override string GetTitleName()
        {
            return ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.FontSettingViewModel.DisplayName}");
        }

        protected override object CreateView()
        {
            return new FontSettingView();
        }

        private bool _isAlignmentVisible;

        public bool IsAlignmentVisible
        {
            get { return _isAlignmentVisible; }
            set
            {
                // This setter and the other setters here notify on every assignment, even when the
                // value is unchanged.
                _isAlignmentVisible = value;
                NotifyOfPropertyChange(() => IsAlignmentVisible);
            }
        }

        private bool _isColorVisible;

        public bool IsColorVisible
        {
            get { return _isColorVisible; }
            set
            {
                _isColorVisible = value;
                NotifyOfPropertyChange(() => IsColorVisible);
            }
        }

        /// <summary>
        /// Starts as default(Visibility), which is Visible. The shadow-effect field below starts
        /// the same way.
        /// </summary>
        private Visibility _orientationVisibility;

        public Visibility OrientationVisibility
        {
            get { return _orientationVisibility; }
            set
            {
                _orientationVisibility = value;
                NotifyOfPropertyChange(() => OrientationVisibility);
            }
        }

        private Visibility _shadowEffectVisibility;

        public Visibility ShadowEffectVisibility
        {
            get { return _shadowEffectVisibility; }
            set
            {
                _shadowEffectVisibility = value;
                NotifyOfPropertyChange(() => ShadowEffectVisibility);
            }
        }

        public string HelpContextKey
        {
            get
            {
                // Fixed key for this dialog's help entry.
                return "FontSettings";
            }
        }
    }
}
