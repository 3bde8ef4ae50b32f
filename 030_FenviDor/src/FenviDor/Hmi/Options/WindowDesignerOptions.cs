/*
 * Keeps three window designer switches in the "HmiWindowDesignerOptions" property group. Each
 * getter reads the store with its own default and caches nothing, so it always returns the stored
 * value. Each setter writes to the store and then raises PropertyChanged so that bound views
 * refresh.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Torvoto.Annotations;
using Torvoto.Core;

namespace FenviDor.Hmi.Options
{
    public class WindowDesignerOptions : IWindowDesignerOptions, INotifyPropertyChanged
    {
        private readonly ICSharpCode.Core.Properties _options;

        public WindowDesignerOptions()
        {
            // If no group is stored yet, the empty Properties passed here is used, so every getter
            // falls back to its default.
            _options = ICSharpCode.Core.PropertyService.Get("HmiWindowDesignerOptions", new ICSharpCode.Core.Properties());
        }

        [NotifyPropertyChangedInvocator, MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the handler to a local stops a subscriber removed after the null check from
            // causing a NullReferenceException.
            PropertyChangedEventHandler propertyChanged = PropertyChanged;
            if (propertyChanged != null)
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool UsePipelineBlockAnimation
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _options.Get("UsePipelineBlockAnimation", true); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _options.Set("UsePipelineBlockAnimation", value); OnPropertyChanged("UsePipelineBlockAnimation"); }
        }

        public bool ShowPublicWindowShadow
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _options.Get("ShowPublicWindowShadow", false); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _options.Set("ShowPublicWindowShadow", value);OnPropertyChanged("ShowPublicWindowShadow"); }
        }

        public bool ShowBackgroundWindowShadow
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _options.Get("ShowBackgroundWindowShadow", true); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _options.Set("ShowBackgroundWindowShadow", value);OnPropertyChanged("ShowBackgroundWindowShadow"); }
        }
    }
}
