/*
 * A selection adorner for Scale items that keeps the designer's selection in step with the scale's
 * ScaleType. On initialization it subscribes to PropertyChanged on the Scale's ScaleParameter, and
 * on removal it unsubscribes. The handler reacts only to changes named after
 * ScaleParameter.ScaleTypeProperty. A switch to ScaleType.国模 selects this item if it is not
 * already selected. Any other value clears the selection if this item was the selected one. The
 * Scale property resolves the view through ExtendedItem each time it is read.
 */
namespace ScaleDesignExtensions
{
    using FenviDor.GraphicsDesigner;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.GraphicsDesigner.Services;
    using ICSharpCode.WpfDesign;
    using ICSharpCode.WpfDesign.Adorners;
    using ICSharpCode.WpfDesign.Extensions;
    using System.ComponentModel;
	using System.Runtime.CompilerServices;
	using System.Windows;

    [ExtensionFor(typeof(Scale))]
    internal partial class ScaleSelectionProvider : SelectionAdornerProvider
    {
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ScaleSelectionProvider()
		{
			InitializeInstance(this);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnInitialized()
        {
            base.OnInitialized();
            // If the item's view is not a Scale, Scale is null and GetScaleParameter throws
            // NullReferenceException. The same holds in OnRemove.
            SubscribePropertyChanged(GetScaleParameter(Scale), new PropertyChangedEventHandler(OnScaleParameterPropertyChanged));

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnRemove()
        {
            base.OnRemove();
            // Removing a newly constructed delegate works because delegate equality compares the
            // target and the method, so it matches the handler added in OnInitialized.
            UnsubscribePropertyChanged(GetScaleParameter(Scale), new PropertyChangedEventHandler(OnScaleParameterPropertyChanged));
        }
        
        private Scale Scale
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Uses as rather than a cast, so this returns null instead of throwing when the
                // view is some other type.
                return GetItemView(GetExtendedItem(this)) as Scale;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnScaleParameterPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The event's PropertyName is compared with the dependency property's registered Name.
            // Only a change raised with that exact string gets past this line, and every other
            // property change is ignored.
            if (!StringEquals(GetPropertyName(e), GetDependencyPropertyName(ScaleParameter.ScaleTypeProperty))) return;

            // The selection service is looked up again through the item's Services on every
            // qualifying change rather than cached.
            var selectionService = (IEditSelectionService)GetEditSelectionService(GetServices(GetExtendedItem(this)));

            // ScaleType is read from the Scale's current ScaleParameter, not from the event
            // sender.
            if (GetScaleType(GetScaleParameter(Scale)) == ScaleType.国模){

                if (!IsItemSelected(selectionService, GetExtendedItem(this))){
                    // The check skips the call when this item is already selected.
                    SetSelectedItem(selectionService, GetExtendedItem(this));
                }
            }
            else{
                if (IsItemSelected(selectionService, GetExtendedItem(this))){
                    // Null is passed only when this item is currently selected, so a selection
                    // held by a different item is never touched by this handler.
                    SetSelectedItem(selectionService, null);
                }
            }
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetScaleParameter(object scale)
		{
			return ((Scale)scale).ScaleParameter;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SubscribePropertyChanged(object parameter, object handler)
		{
			((ScaleParameter)parameter).PropertyChanged += (PropertyChangedEventHandler)handler;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void UnsubscribePropertyChanged(object parameter, object handler)
		{
			((ScaleParameter)parameter).PropertyChanged -= (PropertyChangedEventHandler)handler;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetExtendedItem(object extension)
		{
			return ((DefaultExtension)extension).ExtendedItem;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetItemView(object item)
		{
			return ((DesignItem)item).View;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetPropertyName(object args)
		{
			return ((PropertyChangedEventArgs)args).PropertyName;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDependencyPropertyName(object property)
		{
			return ((DependencyProperty)property).Name;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool StringEquals(object first, object second)
		{
			// String equality compares by value and is true when both values are null.
			return ((string)first) == ((string)second);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetServices(object item)
		{
			return ((DesignItem)item).Services;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetEditSelectionService(object services)
		{
			// Forwards the untyped services object to
			// ServiceContainerExtension.GetEditSelectionService, and the caller casts the result
			// to IEditSelectionService.
			return ServiceContainerExtension.GetEditSelectionService(services);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static ScaleType GetScaleType(object parameter)
		{
			return ((ScaleParameter)parameter).ScaleType;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsItemSelected(object selectionService, object item)
		{
			return ((IEditSelectionService)selectionService).IsComponentSelected((DesignItem)item);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetSelectedItem(object selectionService, object item)
		{
			((IEditSelectionService)selectionService).SetSelectedComponent((DesignItem)item);
		}
	}


}
