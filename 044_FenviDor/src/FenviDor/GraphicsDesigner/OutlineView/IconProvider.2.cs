/*
 * Exposes the icon of the wrapped visual as a bindable property, giving null when there is no
 * visual. The static reactive registration watches Visual.Icon and, on each change, calls
 * OnIconChanged, which raises a property change for Icon.
 */
using ContinuousLinq.Reactive;
using System.Windows.Media;

namespace FenviDor.GraphicsDesigner.OutlineView
{
    public class IconProvider : ProviderBase
    {
        public ImageSource Icon
        {
            get
            {
                if (Visual == null) return null;
                return Visual.Icon;
            }
        }

        static IconProvider()
        {
            // The registration is made once for the type, in the static constructor, rather than
            // in each instance.
            ReactiveObject.Register<IconProvider>()
                   .Call(t => t.OnIconChanged())
                   .OnChanged(t => t.Visual.Icon);
        }

        public IconProvider([Torvoto.Annotations.NotNull]ICSharpCode.WpfDesign.DesignItem designItem)
            : base(designItem)
        {
        }

        private void OnIconChanged()
        {
            base.OnPropertyChanged(() => Icon);
        }

    }
}
