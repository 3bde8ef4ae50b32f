/*
 * Exposes the name of the wrapped visual as a bindable property, giving an empty string rather
 * than null when there is no visual. As in IconProvider, a static reactive registration watches
 * Visual.Name and raises a property change for Name on each change.
 */
using System;
using ContinuousLinq.Reactive;
using System.Windows.Media;
using FenviDor.Hmi.Graphic;

namespace FenviDor.GraphicsDesigner.OutlineView
{
    public class NameProvider : ProviderBase
    {
        public string Name
        {
            get
            {
                if (Visual == null) return String.Empty;
                return Visual.Name;
            }
        }

        static NameProvider()
        {
            ReactiveObject.Register<NameProvider>()
                   .Call(t => t.OnNameChanged())
                   .OnChanged(t => t.Visual.Name);
        }

        public NameProvider([Torvoto.Annotations.NotNull]ICSharpCode.WpfDesign.DesignItem designItem)
            : base(designItem)
        {
        }

        private void OnNameChanged()
        {
            base.OnPropertyChanged(() => Name);
        }

    }
}
