/*
 * Gives a WPF TabControl one fixed size that is large enough for its largest tab, so switching
 * tabs does not change the layout. Setting the IsEnabled attached property to true creates an
 * instance for the control, stores it in the Instance property and calls Attach to hook generator,
 * Loaded and selection events. OfflineMeasure measures each item in a detached ContentPresenter,
 * or takes a size cached per item type, and raises MaxChildrenWidth/Height. ApplySize combines
 * these maxima with the offset, AvailableSize and ArrangeBound properties and with screen metrics,
 * then writes TargetWidth/Height and TargetContentWidth/Height back onto the control. Items whose
 * size came from the cache can be queued and have their real content preloaded one per dispatcher
 * turn at Background priority.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

using Torvoto.Obdetor.Commons.Windows.Interop;

namespace Torvoto.Obdetor.Commons.Windows.Behaviors
{
    public class TabControlFixedSizeBehavior
    {
        /// <summary>
        /// Used when no CacheStrategy is attached. It turns off both the size cache and preloading,
        /// so every item is measured afresh, the cache provider is never called and nothing is
        /// queued.
        /// </summary>
        private class DisabledCacheStrategy : ITabControlChildrenSizeCacheStrategy
        {
            public bool UseCache(object item)
            {
                return false;
            }

            public bool UsePreload(object item)
            {
                return false;
            }
        }

        #region Dependency/Attached Properties Setting

        /// <summary>
        /// Read on elements in the tab control's visual tree by CanScroll(). The default is true.
        /// Setting it to false on any such element makes ApplySize give an oversized content area a
        /// fixed size instead of NaN.
        /// </summary>
        public static readonly DependencyProperty CanScrollProperty = DependencyProperty.RegisterAttached("CanScroll",
                                                                                                           typeof (bool),
                                                                                                           typeof (TabControlFixedSizeBehavior),
                                                                                                           new FrameworkPropertyMetadata
                                                                                                               (true));

        /// <summary>
        /// Acts as a minimum size for the results. Because the clamped extra is added back onto the
        /// computed width, ApplySize ends with TargetWidth = max(computed width,
        /// ArrangeBound.Width), and the same holds for height. A change re-runs ApplySize only when
        /// the new bound exceeds a current target.
        /// </summary>
        public static readonly DependencyProperty ArrangeBoundProperty =
            DependencyProperty.RegisterAttached("ArrangeBound", typeof (Size), typeof (TabControlFixedSizeBehavior),
                                                new UIPropertyMetadata(default(Size), OnArrangeBoundChanged));

        /// <summary>
        /// Input size, with a default of infinity in both directions. ApplySize does nothing while
        /// either dimension is below 1 or the size is empty. Every change re-runs ApplySize on an
        /// attached instance.
        /// </summary>
        public static readonly DependencyProperty AvailableSizeProperty =
            DependencyProperty.RegisterAttached("AvailableSize", typeof (Size), typeof (TabControlFixedSizeBehavior),
                                                new UIPropertyMetadata(new Size(
                                                                           double.PositiveInfinity,
                                                                           double.PositiveInfinity), OnAvailableSizeChanged));

        /// <summary>
        /// Added, together with the screen difference, to the available height to form the height
        /// limit in ApplySize. A negative value lowers that limit.
        /// </summary>
        public static readonly DependencyProperty BoundHeightOffsetProperty =
            DependencyProperty.RegisterAttached("BoundHeightOffset", typeof (double),
                                                typeof (TabControlFixedSizeBehavior),
                                                new UIPropertyMetadata(0.0));

        /// <summary>
        /// Added, together with the screen difference, to the available width to form the width
        /// limit in ApplySize. A negative value lowers that limit.
        /// </summary>
        public static readonly DependencyProperty BoundWidthOffsetProperty =
            DependencyProperty.RegisterAttached("BoundWidthOffset", typeof (double),
                                                typeof (TabControlFixedSizeBehavior),
                                                new UIPropertyMetadata(0.0));

        /// <summary>
        /// Stores measured sizes keyed by item type. It is read only when IsEnabled turns true, so
        /// it must be set before that; a later change does not reach an instance that already
        /// exists.
        /// </summary>
        public static readonly DependencyProperty CacheProviderProperty =
            DependencyProperty.RegisterAttached("CacheProvider", typeof (ITabControlChildrenSizeCacheProvider),
                                                typeof (TabControlFixedSizeBehavior),
                                                new PropertyMetadata(null));

        /// <summary>
        /// Decides per item whether the cache and preloading are used. Like the provider, it is
        /// read only when IsEnabled turns true. Null falls back to DisabledCacheStrategy.
        /// </summary>
        public static readonly DependencyProperty CacheStrategyProperty = DependencyProperty.RegisterAttached(
            "CacheStrategy", typeof (ITabControlChildrenSizeCacheStrategy), typeof (TabControlFixedSizeBehavior),
            new PropertyMetadata(null));

        /// <summary>
        /// Holds the behavior attached to this tab control. The ArrangeBound and AvailableSize
        /// change handlers do nothing while it is null.
        /// </summary>
        public static readonly DependencyProperty InstanceProperty =
            DependencyProperty.RegisterAttached("Instance", typeof (TabControlFixedSizeBehavior),
                                                typeof (TabControlFixedSizeBehavior),
                                                new UIPropertyMetadata(null));

        /// <summary>
        /// Changing the value to true creates and attaches a new instance. Changing it to false
        /// detaches the stored instance and clears Instance.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached("IsEnabled", typeof (bool), typeof (TabControlFixedSizeBehavior),
                                                new UIPropertyMetadata(false, IsEnabledChanged));
        /// <summary>
        /// Largest measured content height. OfflineMeasure only ever raises it, and ApplySize uses
        /// it as the base of the target height.
        /// </summary>
        public static readonly DependencyProperty MaxChildrenHeightProperty =
            DependencyProperty.RegisterAttached("MaxChildrenHeight", typeof (double),
                                                typeof (TabControlFixedSizeBehavior),
                                                new UIPropertyMetadata(0.0));

        /// <summary>
        /// Largest measured content width. OfflineMeasure only ever raises it, and ApplySize uses
        /// it as the base of the target width.
        /// </summary>
        public static readonly DependencyProperty MaxChildrenWidthProperty =
            DependencyProperty.RegisterAttached("MaxChildrenWidth", typeof (double),
                                                typeof (TabControlFixedSizeBehavior),
                                                new UIPropertyMetadata(0.0));

        /// <summary>
        /// Written by ApplySize. It holds the content height inside the padding, or NaN when the
        /// content exceeds the limit and scrolling is allowed.
        /// </summary>
        public static readonly DependencyProperty TargetContentHeightProperty =
            DependencyProperty.RegisterAttached("TargetContentHeight", typeof (double),
                                                typeof (TabControlFixedSizeBehavior),
                                                new UIPropertyMetadata(0.0));

        /// <summary>
        /// Written by ApplySize. It holds the content width inside the padding, or NaN when the
        /// content exceeds the limit and scrolling is allowed.
        /// </summary>
        public static readonly DependencyProperty TargetContentWidthProperty =
            DependencyProperty.RegisterAttached("TargetContentWidth", typeof (double),
                                                typeof (TabControlFixedSizeBehavior),
                                                new UIPropertyMetadata(0.0));

        /// <summary>
        /// Added to MaxChildrenHeight to give the wanted height before it is compared with the
        /// limit.
        /// </summary>
        public static readonly DependencyProperty TargetHeightOffsetProperty =
            DependencyProperty.RegisterAttached("TargetHeightOffset", typeof (double),
                                                typeof (TabControlFixedSizeBehavior),
                                                new UIPropertyMetadata(0.0));

        /// <summary>
        /// Outer height written by ApplySize via SetCurrentValue, which changes the value without
        /// removing a binding set on the property.
        /// </summary>
        public static readonly DependencyProperty TargetHeightProperty =
            DependencyProperty.RegisterAttached("TargetHeight", typeof (double), typeof (TabControlFixedSizeBehavior),
                                                new UIPropertyMetadata(0.0));

        /// <summary>
        /// Added to MaxChildrenWidth to give the wanted width before it is compared with the limit.
        /// </summary>
        public static readonly DependencyProperty TargetWidthOffsetProperty =
            DependencyProperty.RegisterAttached("TargetWidthOffset", typeof (double),
                                                typeof (TabControlFixedSizeBehavior),
                                                new UIPropertyMetadata(0.0));

        /// <summary>
        /// Outer width written by ApplySize via SetCurrentValue.
        /// </summary>
        public static readonly DependencyProperty TargetWidthProperty =
            DependencyProperty.RegisterAttached("TargetWidth", typeof (double), typeof (TabControlFixedSizeBehavior),
                                                new UIPropertyMetadata(0.0));

        #endregion

        #region Setters & Getters of Attached Properties

        public static bool GetCanScroll(DependencyObject obj)
        {
            return (bool) obj.GetValue(CanScrollProperty);
        }

        public static void SetCanScroll(DependencyObject obj, bool value)
        {
            obj.SetValue(CanScrollProperty, value);
        }

        public static Size GetArrangeBound(DependencyObject obj)
        {
            return (Size) obj.GetValue(ArrangeBoundProperty);
        }

        public static Size GetAvailableSize(DependencyObject obj)
        {
            return (Size) obj.GetValue(AvailableSizeProperty);
        }

        public static double GetBoundHeightOffset(DependencyObject obj)
        {
            return (double) obj.GetValue(BoundHeightOffsetProperty);
        }

        public static double GetBoundWidthOffset(DependencyObject obj)
        {
            return (double) obj.GetValue(BoundWidthOffsetProperty);
        }

        public static ITabControlChildrenSizeCacheProvider GetCacheProvider(DependencyObject obj)
        {
            return (ITabControlChildrenSizeCacheProvider) obj.GetValue(CacheProviderProperty);
        }

        public static ITabControlChildrenSizeCacheStrategy GetCacheStrategy(DependencyObject obj)
        {
            return (ITabControlChildrenSizeCacheStrategy) obj.GetValue(CacheStrategyProperty);
        }

        public static TabControlFixedSizeBehavior GetInstance(DependencyObject obj)
        {
            return (TabControlFixedSizeBehavior) obj.GetValue(InstanceProperty);
        }

        public static bool GetIsEnabled(DependencyObject obj)
        {
            return (bool) obj.GetValue(IsEnabledProperty);
        }

        public static double GetMaxChildrenHeight(DependencyObject obj)
        {
            return (double) obj.GetValue(MaxChildrenHeightProperty);
        }

        public static double GetMaxChildrenWidth(DependencyObject obj)
        {
            return (double) obj.GetValue(MaxChildrenWidthProperty);
        }

        public static double GetTargetContentHeight(DependencyObject obj)
        {
            return (double) obj.GetValue(TargetContentHeightProperty);
        }

        public static double GetTargetContentWidth(DependencyObject obj)
        {
            return (double) obj.GetValue(TargetContentWidthProperty);
        }

        public static double GetTargetHeight(DependencyObject obj)
        {
            return (double) obj.GetValue(TargetHeightProperty);
        }

        public static double GetTargetHeightOffset(DependencyObject obj)
        {
            return (double) obj.GetValue(TargetHeightOffsetProperty);
        }

        public static double GetTargetWidth(DependencyObject obj)
        {
            return (double) obj.GetValue(TargetWidthProperty);
        }

        public static double GetTargetWidthOffset(DependencyObject obj)
        {
            return (double) obj.GetValue(TargetWidthOffsetProperty);
        }

        public static void SetArrangeBound(DependencyObject obj, Size value)
        {
            obj.SetValue(ArrangeBoundProperty, value);
        }

        public static void SetAvailableSize(DependencyObject obj, Size value)
        {
            obj.SetValue(AvailableSizeProperty, value);
        }

        public static void SetBoundHeightOffset(DependencyObject obj, double value)
        {
            obj.SetValue(BoundHeightOffsetProperty, value);
        }

        public static void SetBoundWidthOffset(DependencyObject obj, double value)
        {
            obj.SetValue(BoundWidthOffsetProperty, value);
        }

        public static void SetCacheProvider(DependencyObject obj, ITabControlChildrenSizeCacheProvider value)
        {
            obj.SetValue(CacheProviderProperty, value);
        }

        public static void SetCacheStrategy(DependencyObject obj, ITabControlChildrenSizeCacheStrategy value)
        {
            obj.SetValue(CacheStrategyProperty, value);
        }

        public static void SetInstance(DependencyObject obj, TabControlFixedSizeBehavior value)
        {
            obj.SetValue(InstanceProperty, value);
        }

        public static void SetIsEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsEnabledProperty, value);
        }

        public static void SetMaxChildrenHeight(DependencyObject obj, double value)
        {
            obj.SetValue(MaxChildrenHeightProperty, value);
        }

        public static void SetMaxChildrenWidth(DependencyObject obj, double value)
        {
            obj.SetValue(MaxChildrenWidthProperty, value);
        }

        public static void SetTargetContentHeight(DependencyObject obj, double value)
        {
            obj.SetValue(TargetContentHeightProperty, value);
        }

        public static void SetTargetContentWidth(DependencyObject obj, double value)
        {
            obj.SetValue(TargetContentWidthProperty, value);
        }

        public static void SetTargetHeight(DependencyObject obj, double value)
        {
            obj.SetValue(TargetHeightProperty, value);
        }

        public static void SetTargetHeightOffset(DependencyObject obj, double value)
        {
            obj.SetValue(TargetHeightOffsetProperty, value);
        }

        public static void SetTargetWidth(DependencyObject obj, double value)
        {
            obj.SetValue(TargetWidthProperty, value);
        }

        public static void SetTargetWidthOffset(DependencyObject obj, double value)
        {
            obj.SetValue(TargetWidthOffsetProperty, value);
        }

        #endregion

        private readonly ITabControlChildrenSizeCacheStrategy cacheStrategy;
        private readonly ITabControlChildrenSizeCacheProvider cacheProvider;
        /// <summary>
        /// Items whose size came from the cache and whose real content still has to be loaded.
        /// OfflineMeasure fills it and PreloadNextItem removes one item per dispatcher turn.
        /// </summary>
        private readonly Queue<object> pendingLoadItems = new Queue<object>();
        private readonly TabControl tabControl;

        /// <summary>
        /// Stores its arguments only; nothing is hooked until Attach is called. The cache provider
        /// is dereferenced only for items for which the strategy's UseCache returns true.
        /// </summary>
        public TabControlFixedSizeBehavior(TabControl tabControl, ITabControlChildrenSizeCacheProvider cacheProvider,
                                           ITabControlChildrenSizeCacheStrategy cacheStrategy)
        {
            this.tabControl = tabControl;
            this.cacheProvider = cacheProvider;
            this.cacheStrategy = cacheStrategy;
        }

        /// <summary>
        /// Measures and applies at once when the control has already loaded, since its Loaded event
        /// has passed. Otherwise Loaded applies the size, and the generator reaching
        /// ContainersGenerated triggers the measuring.
        /// </summary>
        public void Attach()
        {
            tabControl.ItemContainerGenerator.StatusChanged += ItemContainerGenerator_StatusChanged;
            tabControl.Loaded += OnTabControlLoaded;
            tabControl.SelectionChanged += TabControlSelectionChanged;
            if (tabControl.IsLoaded)
            {
                OfflineMeasure();
                ApplySize();
            }
        }

        /// <summary>
        /// Removes only the three handlers. Items already queued for preloading stay queued.
        /// </summary>
        public void Detach()
        {
            tabControl.ItemContainerGenerator.StatusChanged -= ItemContainerGenerator_StatusChanged;
            tabControl.Loaded -= OnTabControlLoaded;
            tabControl.SelectionChanged -= TabControlSelectionChanged;
        }

        /// <summary>
        /// Only a selection that adds an item re-applies the size. The call is deferred to the
        /// dispatcher so that ApplySize runs after the selection change has been handled.
        /// </summary>
        private void TabControlSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                tabControl.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(ApplySize));
            }
        }

        /// <summary>
        /// The new value is compared with a boxed true, so every value other than true takes the
        /// detach branch. The provider and strategy are read at this moment.
        /// </summary>
        private static void IsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var tabControl = (TabControl) d;
            bool enable = true;
            if (enable.Equals(e.NewValue))
            {
                var cacheProvider = GetCacheProvider(tabControl);
                var cacheStrategy = GetCacheStrategy(tabControl) ?? new DisabledCacheStrategy();
                var instance = new TabControlFixedSizeBehavior(tabControl, cacheProvider, cacheStrategy);
                SetInstance(tabControl, instance);
                instance.Attach();
            }
            else
            {
                var instance = GetInstance(tabControl);
                if (instance != null)
                {
                    instance.Detach();
                }

                SetInstance(tabControl, null);
            }
        }

        /// <summary>
        /// An empty size is ignored. Example: with TargetWidth 900, a new bound of 950 x 0
        /// re-applies the size, while a bound of 800 x 0 leaves the targets as they are.
        /// </summary>
        private static void OnArrangeBoundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TabControlFixedSizeBehavior instance = GetInstance(d);
            var newSize = (Size) e.NewValue;
            if (instance == null || newSize.IsEmpty)
            {
                return;
            }
            if (GetTargetWidth(d) < newSize.Width || GetTargetHeight(d) < newSize.Height)
            {
                instance.ApplySize();
            }
        }

        /// <summary>
        /// Any change re-applies the size; ApplySize itself rejects sizes that are too small.
        /// </summary>
        private static void OnAvailableSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TabControlFixedSizeBehavior instance = GetInstance(d);
            if (instance == null)
            {
                return;
            }
            instance.ApplySize();
        }

        /// <summary>
        /// Loads a specified item to a tab control
        /// </summary>
        /// <param name="tc">A tab control</param>
        /// <param name="item">An item to be loaded</param>
        /// <param name="tabItem">The item container corresponding to the added item.</param>
        private static void PreloadItem(TabControl tc, object item, TabItem tabItem)
        {
            // Without a container there is nothing to load.
            if (tabItem == null)
            {
                return;
            }
            DataTemplate template;
            DataTemplateSelector selector;
            string format;
            // If any of the three content settings is set on the tab item, all three come from the
            // tab item; otherwise all three come from the tab control. The two sources are never
            // mixed.
            if (tabItem.ContentTemplate != null || tabItem.ContentTemplateSelector != null ||
                tabItem.ContentStringFormat != null)
            {
                template = tabItem.ContentTemplate;
                selector = tabItem.ContentTemplateSelector;
                format = tabItem.ContentStringFormat;
            }
            else
            {
                template = tc.ContentTemplate;
                selector = tc.ContentTemplateSelector;
                format = tc.ContentStringFormat;
            }

            // Skip content if existed.
            // Because the Content of TabItem will not be changed in advanced.
            object content = tabItem.Content;
            tabItem.Content = null;

            // Real action
            var cp = new ContentPresenter
                         {
                             DataContext = tc.DataContext,
                             Content = item,
                             ContentStringFormat = format,
                             ContentTemplate = template,
                             ContentTemplateSelector = selector
                         };
            // The content is measured against the primary work area, so it can report a natural
            // size up to that of the screen.
            var desireSize = new Size(SystemParameters.WorkArea.Width, SystemParameters.WorkArea.Height);
            cp.Measure(desireSize);

            // The saved content is put back, and the tab item is made to run a layout pass.
            tabItem.Content = content;
            tabItem.InvalidateMeasure();
            tabItem.UpdateLayout();

            // Release the resource.
            cp.Content = null;
            // Clearing content and templates detaches them from the throwaway presenter.
            cp.ContentTemplate = null;
            cp.ContentTemplateSelector = null;
        }

        /// <summary>
        /// Applys the values of context offsets to the bound UI element.
        /// </summary>
        private void ApplySize()
        {
            var availableSize = GetAvailableSize(tabControl);
            // The default infinite size passes this check. A size below one pixel, or an empty
            // one, leaves all targets unchanged.
            if (availableSize.Width < 1 || availableSize.Height < 1 || availableSize.IsEmpty)
            {
                return;
            }

            // These start from the available size and are replaced by screen-based values when a
            // window is found.
            double applyWidth = availableSize.Width;
            double applyHeight = availableSize.Height;

            // (Virtual Screen Width: Width consists of the total desktop on running computer)
            // Adapt the problem of WidescreenSidebarOnLeft or WidscreenSidbarOnRight
            double vWidthDiff = applyWidth - SystemParameters.VirtualScreenWidth;
            // Adapt the problem of TaskBar on topmost, bottom, leftmost or rightmost
            double vHeightDiff = applyHeight - SystemParameters.VirtualScreenHeight;

            // (Primary Screen Width: Width of the desktop of the main monitor); usually 0.
            // Generally these values are unnecessary.
            // Adapt the problem of Multi-monitor and their resolutions are different
            double pWidthDiff = SystemParameters.WorkArea.Width - SystemParameters.PrimaryScreenWidth;
            // Without a window, the primary screen's work area minus its full size gives the space
            // taken by the taskbar. Example: a work area height of 1040 on a 1080 screen gives
            // -40.
            double pHeightDiff = SystemParameters.WorkArea.Height - SystemParameters.PrimaryScreenHeight;

            // Prefer absolute position available size:
            // Mostly problems caused by Multi-monitor mode and/or high DPI screens
            Window window = Window.GetWindow(tabControl);
            // With a window, its own screen replaces the primary screen. Example: device bounds of
            // 1920 x 1080 and a working area of 1920 x 1040 give pHeightDiff -40, and with
            // vHeightDiff 0, applyHeight becomes 1080.
            if (window != null)
            {
                WpfScreen screenBounds;
                try
                {
                    // WpfScreen.From is the only step guarded here; the existing comment gives the
                    // reason for the early return.
                    screenBounds = WpfScreen.From(window);
                }
                catch
                {
                    // Cannot determine window screen bounds: Possibly in Design Mode
                    return;
                }

                pWidthDiff = screenBounds.WorkingArea.Width - screenBounds.DeviceBounds.Width;
                pHeightDiff = screenBounds.WorkingArea.Height - screenBounds.DeviceBounds.Height;
                applyWidth = screenBounds.DeviceBounds.Width + vWidthDiff;
                applyHeight = screenBounds.DeviceBounds.Height + vHeightDiff;
            }

            //Work size: Do NOT set as content size, because it contains the paddings and borders of this element.
            var workSize = GetArrangeBound(tabControl);

            // Limit = apply size + bound offset + screen difference. Example: 1080 + 0 + (-40)
            // gives a height limit of 1040.
            double quotesMaxWidth = applyWidth + GetBoundWidthOffset(tabControl) + pWidthDiff;
            double quotesMaxHeight = applyHeight + GetBoundHeightOffset(tabControl) + pHeightDiff;

            double childrenMaxWidth = GetMaxChildrenWidth(tabControl);
            double childrenMaxHeight = GetMaxChildrenHeight(tabControl);
            double targetWidthOffset = GetTargetWidthOffset(tabControl);
            double targetheightOffset = GetTargetHeightOffset(tabControl);

            // Wanted size = largest child + target offset. Example: 800 + 25 = 825.
            double targetWidth = childrenMaxWidth + targetWidthOffset;
            double targetHeight = childrenMaxHeight + targetheightOffset;

            // Width calculation
            if (targetWidth > quotesMaxWidth)
            {
                // The wanted width exceeds the limit, so the limit is used. widthExtra is clamped
                // at 0, so the result is max(limit, ArrangeBound.Width).
                double widthExtra = workSize.Width - quotesMaxWidth;
                if (widthExtra < 0)
                {
                    widthExtra = 0;
                }

                tabControl.SetCurrentValue(TargetWidthProperty, quotesMaxWidth + widthExtra);
                // When scrolling is allowed, the content width is left unset (NaN). Otherwise it
                // is fixed to the outer width minus the left and right padding.
                if (CanScroll())
                {
                    tabControl.SetCurrentValue(TargetContentWidthProperty, double.NaN);
                }
                else
                {
                    tabControl.SetCurrentValue(TargetContentWidthProperty,
                                               quotesMaxWidth + widthExtra - tabControl.Padding.Left -
                                               tabControl.Padding.Right);
                }
            }
            else
            {
                // The wanted width fits. Example: wanted 825, ArrangeBound width 900, so the extra
                // is 75, TargetWidth becomes 900 and TargetContentWidth becomes 800 + 75 = 875.
                double widthExtra = workSize.Width - targetWidth;
                if (widthExtra < 0)
                {
                    widthExtra = 0;
                }

                tabControl.SetCurrentValue(TargetWidthProperty, targetWidth + widthExtra);
                tabControl.SetCurrentValue(TargetContentWidthProperty, childrenMaxWidth + widthExtra);
            }

            // Height calculation
            if (targetHeight > quotesMaxHeight)
            {
                // Example: wanted 1200, limit 1040 and ArrangeBound height 0, so the extra clamps
                // to 0 and TargetHeight becomes 1040.
                double heightExtra = workSize.Height - quotesMaxHeight;
                if (heightExtra < 0)
                {
                    heightExtra = 0;
                }

                tabControl.SetCurrentValue(TargetHeightProperty, quotesMaxHeight + heightExtra);
                // When scrolling is allowed, the content height is NaN. Otherwise it is the outer
                // height minus the top and bottom padding.
                if (CanScroll())
                {
                    tabControl.SetCurrentValue(TargetContentHeightProperty, double.NaN);
                }
                else
                {
                    tabControl.SetCurrentValue(TargetContentHeightProperty,
                                               quotesMaxHeight + heightExtra - tabControl.Padding.Top -
                                               tabControl.Padding.Bottom);
                }
            }
            else
            {
                // The wanted height fits, so it is grown to the ArrangeBound height when that is
                // larger; the same extra is added to the content height.
                double heightExtra = workSize.Height - targetHeight;
                if (heightExtra < 0)
                {
                    heightExtra = 0;
                }

                tabControl.SetCurrentValue(TargetHeightProperty, targetHeight + heightExtra);
                tabControl.SetCurrentValue(TargetContentHeightProperty, childrenMaxHeight + heightExtra);
            }
        }

        /// <summary>
        /// Decides whether the property TargetContent[Height|Width] is fixed.
        /// IF CanScroll of SelectedItem or its visual tree descendants is False, THEN use the above fixed value.
        /// </summary>
        /// <returns><c>false</c> to fixed target content size, otherwise <c>true</c></returns>
        private bool CanScroll()
        {
            // With no control or no selection, scrolling counts as allowed.
            if (tabControl == null || tabControl.SelectedItem == null)
            {
                return true;
            }
            // The search starts at the tab control, not at the selected item, and matches only
            // elements whose CanScroll is false. Because the default is true, an element matches
            // only when it is explicitly set to false.
            return VisualTreeExtensions.GetVisualDescendent<DependencyObject>(tabControl, t => !GetCanScroll(t), -1) == null;
        }

        /// <summary>
        /// Calculates the pixel size of a given item.
        /// </summary>
        /// <param name="tc">The target control.</param>
        /// <param name="item">The item to be calculated.</param>
        /// <returns>Calculated size</returns>
        private Size CalculateSize(TabControl tc, object item)
        {
            // The item may be a TabItem itself. Otherwise its container is looked up, and a
            // container that has not been generated gives Size.Empty.
            var tabItem = item as TabItem ?? tc.ItemContainerGenerator.ContainerFromItem(item) as TabItem;

            if (tabItem != null)
            {
                DataTemplate template;
                DataTemplateSelector selector;
                string format;
                // The template source is chosen by the same rule as in PreloadItem: the tab item's
                // settings win as a group.
                if (tabItem.ContentTemplate != null || tabItem.ContentTemplateSelector != null ||
                    tabItem.ContentStringFormat != null)
                {
                    template = tabItem.ContentTemplate;
                    selector = tabItem.ContentTemplateSelector;
                    format = tabItem.ContentStringFormat;
                }
                else
                {
                    template = tc.ContentTemplate;
                    selector = tc.ContentTemplateSelector;
                    format = tc.ContentStringFormat;
                }
                var cp = new ContentPresenter
                             {
                                 DataContext = tc.DataContext,
                                 Content = item,
                                 ContentStringFormat = format,
                                 ContentTemplate = template,
                                 ContentTemplateSelector = selector
                             };
                Size desireSize;
                // A newly created presenter has not been measured, so the measure against the work
                // area runs here.
                if (!cp.IsMeasureValid)
                {
                    desireSize = new Size(SystemParameters.WorkArea.Width, SystemParameters.WorkArea.Height);
                    cp.Measure(desireSize);
                }

                // DesiredSize is the size the content asked for during that measure, limited by
                // the work area.
                desireSize = cp.DesiredSize;
                // Release resources.
                cp.Content = null;
                cp.ContentTemplate = null;
                cp.ContentTemplateSelector = null;
                return desireSize;
            }
            return Size.Empty;
        }

        /// <summary>
        /// Fires on each regeneration of the containers, so the sizes are measured again. The
        /// maxima can only grow; they are never lowered.
        /// </summary>
        private void ItemContainerGenerator_StatusChanged(object sender, EventArgs e)
        {
            if (tabControl.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated
                && tabControl.Items.Count > 0)
            {
                OfflineMeasure();
            }
        }

        /// <summary>
        /// Measures all Tab Items of a given tab control offline.
        /// </summary>
        private void OfflineMeasure()
        {
            object backItem = null;
            // The content currently shown in the selected content host is remembered, so it can be
            // restored after measuring.
            var cp = tabControl.Template.FindName("PART_SelectedContentHost", tabControl) as ContentPresenter;
            if (cp != null)
            {
                backItem = cp.Content;
            }

            // A re-measure starts with an empty queue, so no item is queued twice.
            pendingLoadItems.Clear();
            bool clearContent = false;

            // Initates most of available items
            foreach (object item in tabControl.Items)
            {
                try
                {
                    Size size = Size.Empty;
                    // TabItem items are never cached. The cache key is the item's runtime type, so
                    // all items of one type share one cached size.
                    bool useCache = !(item is TabItem) && cacheStrategy.UseCache(item);
                    bool usePreload = cacheStrategy.UsePreload(item);

                    if (useCache)
                    {
                        cacheProvider.TryGetSize(item.GetType(), out size);
                    }

                    // On a cache miss, or when the cache is not used, the shown content is cleared
                    // once before the first measurement. clearContent records that it must be
                    // restored.
                    if (size.IsEmpty)
                    {
                        if (cp != null && cp.Content != null)
                        {
                            cp.SetCurrentValue(ContentPresenter.ContentProperty, null);
                            clearContent = true;
                        }
                        size = CalculateSize(tabControl, item);
                        if (useCache && !size.IsEmpty)
                        {
                            cacheProvider.AddOrReplaceEntry(item.GetType(), size);
                        }
                    }
                    else if (usePreload)
                    {
                        // A cache hit with preloading turned on queues the item, unless it is the
                        // content currently shown.
                        if (backItem != item)
                        {
                            pendingLoadItems.Enqueue(item);
                        }
                    }

                    // Size.Empty has negative-infinity dimensions, so a failed measurement never
                    // raises the maxima.
                    if (size.Width > GetMaxChildrenWidth(tabControl))
                    {
                        tabControl.SetCurrentValue(MaxChildrenWidthProperty, size.Width);
                    }
                    if (size.Height > GetMaxChildrenHeight(tabControl))
                    {
                        tabControl.SetCurrentValue(MaxChildrenHeightProperty, size.Height);
                    }
                }
                catch (Exception)
                {
                }
            }

            // The content of the selected host is restored only if it was cleared.
            if (clearContent)
            {
                if (cp != null) cp.SetCurrentValue(ContentPresenter.ContentProperty, backItem);
            }

            // Measures not yet initialized items.
            if (pendingLoadItems.Count > 0)
            {
                // Starts the preloading chain, which then runs one item per Background dispatcher
                // turn.
                QueuePreloadingAsync();
            }
        }

        /// <summary>
        /// Preloads other Tab Items in low piority.
        /// </summary>
        private void DoPreloading()
        {
            // Items will be cleared in PreloadNextItem queue
            if (PreloadNextItem())
            {
                // The next step is queued only while PreloadNextItem reports that it processed an
                // item.
                QueuePreloadingAsync();
            }
        }

        private void QueuePreloadingAsync()
        {
            // A weak reference keeps the queued dispatcher work from holding the behavior alive.
            // Background priority lets input and rendering run first.
            var instance = new WeakReference(this);
            tabControl.Dispatcher.BeginInvoke(new Action<WeakReference>(y =>
                                                                            {
                                                                                // Once the behavior has been collected, the chain
                                                                                // ends silently.
                                                                                if (!y.IsAlive)
                                                                                {
                                                                                    return;
                                                                                }
                                                                                var behavior =
                                                                                    y.Target as
                                                                                    TabControlFixedSizeBehavior;


                                                                                if (behavior == null)
                                                                                {
                                                                                    throw new ArgumentNullException("behavior");
                                                                                }
                                                                                behavior.DoPreloading();
                                                                            }), DispatcherPriority.Background, instance);
        }

        private void OnTabControlLoaded(object sender, RoutedEventArgs e)
        {
            // Runs when the control is loaded; the sizes may not have been measured yet at that
            // point.
            ApplySize();
        }

        /// <summary>
        /// Preloads a Tab Item in the queue.
        /// </summary>
        /// <returns>True if there are still other Tab Items in queue, otherwise False.</returns>
        private bool PreloadNextItem()
        {
            // An empty queue ends the chain.
            if (pendingLoadItems.Count == 0)
            {
                return false;
            }
            object item = pendingLoadItems.Dequeue();
            // The item currently shown is skipped but still counts as processed, so true is
            // returned. The call after the last item then returns false.
            if (tabControl.SelectedContent != item)
            {
                ItemContainerGenerator generator = tabControl.ItemContainerGenerator;
                var container = item as TabItem ?? generator.ContainerFromItem(item) as TabItem;
                if (container != null)
                {
                    PreloadItem(tabControl, item, container);
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Static values for the offset properties, computed from system metrics each time they are
    /// read.
    /// </summary>
    public class TabControlFixedSizeBehaviorOffsetInventory
    {
        public static double BoundHeightOffset
        {
            get
            {
                // The product of BorderWidth, Border and 4, negated, so it lowers the height
                // limit.
                return -SystemParameters.BorderWidth * SystemParameters.Border*4;
            }
        }

        public static double BoundWidthOffset
        {
            get
            {
                // The same negated product as the height offset, applied to the width limit.
                return -SystemParameters.BorderWidth * SystemParameters.Border * 4;
            }
        }

        public static double TargetHeightOffset
        {
            get
            {
                // Scroll bar height plus 8. Example: a height of 17 gives 25.
                return SystemParameters.HorizontalScrollBarHeight + 8;
            }
        }

        public static double TargetWidthOffset
        {
            get
            {
                // Scroll bar width plus 8. Example: a width of 17 gives 25.
                return SystemParameters.VerticalScrollBarWidth + 8;
            }
        }
    }
}
