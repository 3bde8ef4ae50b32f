/*
 * View model for the general-properties page of a rectangle. It keeps the corner radius within
 * what the current width and height allow. While its view is open it listens to the model's
 * Position. Whenever the width or height changes, it recomputes the largest allowed radius and
 * shrinks the stored radius if that radius no longer fits.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Csla;
using ICSharpCode.WpfDesign.Designer.Controls;
using FenviDor.GraphicsDesign;
using FenviDor.View;
using FenviDor.Services.Fs;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// RectangleSettingNormalView.xaml 的交互逻辑
    /// </summary>
    public class RectangleSettingNormalViewModel : ScreenBase<RectangleNormalInfo>
    {
        public RectangleSettingViewModel MainVM { get; private set; }

        public RectangleSettingNormalViewModel(RectangleNormalInfo info, RectangleSettingViewModel mainViewModel)
        {
            // The display title comes from a resource key, resolved through StringParser when the
            // object is created.
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Rectangle.GeneralProperty}");
            Model = info;
            MainVM = mainViewModel;
        }

        protected override object CreateView()
        {
            return new RectangleSettingNormalView();
        }

        private double _RadiusMaximun;
        /// <summary>
        /// The largest corner radius the current size allows, set only by CalculateRadius; an equal
        /// value raises no change notification.
        /// </summary>
        public double RadiusMaximun
        {
            get { return _RadiusMaximun; }
            set
            {
                if (_RadiusMaximun == value) return;
                _RadiusMaximun = value;
                NotifyOfPropertyChange(() => RadiusMaximun);
            }
        }

        /// <summary>
        /// The radius is fitted to the current size before the subscription starts, so the view
        /// first shows a value that already fits.
        /// </summary>
        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            CalculateRadius();
            Model.Position.PropertyChanged += Model_Position_PropertyChanged;
        }

        protected override void OnViewClosed()
        {
            // Unsubscribing before the base close keeps a closed view model from being kept alive
            // by, or reacting to, the Position object.
            Model.Position.PropertyChanged -= Model_Position_PropertyChanged;
            base.OnViewClosed();
        }

        private void Model_Position_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only width and height affect the allowed radius; other position changes such as
            // location are ignored.
            if (e.PropertyName == GraphicsPositionBase<GraphicsPosition>.WidthProperty.Name
                || e.PropertyName == GraphicsPositionBase<GraphicsPosition>.HeightProperty.Name)
            {
                CalculateRadius();
            }
        }

        /// <summary>
        /// Takes half the smaller side, truncated to an integer, and clamps the current radius to
        /// it: width 100 and height 45 give 22.5, so the maximum is 22, and a radius of 30 becomes
        /// 22.
        /// </summary>
        private void CalculateRadius()
        {
            RadiusMaximun = (int)(Math.Min(Model.Position.Width, Model.Position.Height) / 2);
            Model.Radius.Radius = (int)Math.Min(Model.Radius.Radius, RadiusMaximun);
        }

        /// <summary>
        /// 设置类型的HelpContextKey
        /// </summary>
        public string HelpContextKey
        {
            get
            {
                return "Rectangle";
            }
        }
    }
}
