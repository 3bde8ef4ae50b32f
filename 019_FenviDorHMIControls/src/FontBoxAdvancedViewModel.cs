/*
 * Backs a dialog for advanced font settings on a FontInfo model. The constructor stores the font,
 * sets a localized title and loads the horizontal scaling choices. Once the view is attached, its
 * hosting window is made non-resizable and kept out of the taskbar. Choosing a scaling value
 * writes it straight into the model, and OK closes the dialog with a true result.
 */
using FenviDor.Models.HMI;
using FenviDor.View;
using FenviDor.HMI.Controls.DataSource;
using System.Windows;
using ICSharpCode.Core;

namespace FenviDor.HMI.Controls
{
    public class FontBoxAdvancedViewModel : ScreenBase<FontInfo>
    {
        private Visibility _orientationVisibility;
        private Visibility _shadowEffectVisibility;
        
        public FontBoxAdvancedViewModel(FontInfo font)
        {
            this.Model = font;
            this.DisplayName = StringParser.Parse("${res:FenviDor.HMI.Controls.FontBox_btnAdvanced}");
            HorizontalScalingCollection = DataSource.HorizontalScalingCollection.Fetch();
        }

        protected override object CreateView()
        {
            return new FontBoxAdvancedView();
        }

        protected override void OnViewAttached(object view, object context)
        {
            base.OnViewAttached(view, context);
            // Relies on the view being placed directly as a window's content, so that its Parent
            // is that window.
            System.Windows.Window window = ((view as System.Windows.Controls.UserControl).Parent as System.Windows.Window);
            window.ResizeMode = System.Windows.ResizeMode.NoResize;
            window.ShowInTaskbar = false;
        }

        public HorizontalScalingCollection HorizontalScalingCollection { get; private set; }

        public Visibility OrientationVisibility
        {
            get { return _orientationVisibility; }
            set
            {
                _orientationVisibility = value;
                NotifyOfPropertyChange(() => OrientationVisibility);
            }
        }

        public Visibility ShadowEffectVisibility
        {
            get { return _shadowEffectVisibility; }
            set
            {
                _shadowEffectVisibility = value;
                NotifyOfPropertyChange(() => ShadowEffectVisibility);
            }
        }

        public void OK()
        {
            this.TryClose(true);
        }
        public void HorizontalScaling_SelectionChanged(int s)
        {
            // The model is updated as soon as the selection changes, before OK is pressed.
            Model.HorizontalScaling = s;
        }
    }
}
