/*
 * Wires designer views to graphic models in two ways. GraphicPositionBinder ties an element's size
 * and canvas position two-way to a position object, so a change on either side updates the other.
 * ProjectViewBinderFactory keeps a per-instance map from a graphic's exact runtime type to the
 * binder that handles it; RegisterBinder fills the map and GetBinder reads it, returning null for
 * unknown types. ProjectViewBinders builds one shared, lazily created map of the same shape
 * holding a fixed set of binders, one per model type.
 */
namespace PositionBindings {
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using FenviDor.GraphicsDesign;
    
    
    /// <summary>
    /// Holds no state. Each call creates four new Binding objects, so calling it again on the same
    /// element replaces the earlier bindings on those four properties.
    /// </summary>
    internal static class GraphicPositionBinder {
        
        /// <summary>
        /// The element must be a FrameworkElement, or the cast throws InvalidCastException before
        /// any binding is set. The source is not checked here. WPF resolves each path against it at
        /// run time, and a path the source lacks produces a binding error rather than an exception.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ApplyPositionBindings(object element, object source) {
            System.Windows.FrameworkElement frameworkElement = (System.Windows.FrameworkElement)element;
            
            // Paths come from the registered dependency property names rather than literal
            // strings, so renaming a registration carries through here.
            System.Windows.Data.Binding widthBinding = new System.Windows.Data.Binding(GraphicsPositionBase<GraphicsPosition>.WidthProperty.Name);
            // TwoWay means a resize in the designer writes the new width back to the source, and a
            // change on the source resizes the element. The write-back needs Width to be writable
            // on the source.
            widthBinding.Mode = System.Windows.Data.BindingMode.TwoWay;
            widthBinding.Source = source;
            frameworkElement.SetBinding(System.Windows.FrameworkElement.WidthProperty, widthBinding);
            
            System.Windows.Data.Binding heightBinding = new System.Windows.Data.Binding(GraphicsPositionBase<GraphicsPosition>.HeightProperty.Name);
            heightBinding.Mode = System.Windows.Data.BindingMode.TwoWay;
            heightBinding.Source = source;
            frameworkElement.SetBinding(System.Windows.FrameworkElement.HeightProperty, heightBinding);
            
            // X and Y go to the attached Canvas.Left and Canvas.Top, so the position only takes
            // effect while the element sits directly in a Canvas. In other panels the values are
            // stored but ignored by layout. For example, a source with X = 40 and Y = 25 places
            // the element 40 units from the canvas's left edge and 25 from its top.
            System.Windows.Data.Binding leftBinding = new System.Windows.Data.Binding(GraphicsPositionBase<GraphicsPosition>.XProperty.Name);
            leftBinding.Mode = System.Windows.Data.BindingMode.TwoWay;
            leftBinding.Source = source;
            frameworkElement.SetBinding(System.Windows.Controls.Canvas.LeftProperty, leftBinding);
            
            System.Windows.Data.Binding topBinding = new System.Windows.Data.Binding(GraphicsPositionBase<GraphicsPosition>.YProperty.Name);
            topBinding.Mode = System.Windows.Data.BindingMode.TwoWay;
            topBinding.Source = source;
            frameworkElement.SetBinding(System.Windows.Controls.Canvas.TopProperty, topBinding);
        }
    }
}
namespace FenviDor.GraphicsDesigner.Binders {
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using Torvoto.Annotations;
    using FenviDor.GraphicsDesign;
    using FenviDor.GraphicsDesigner.Binders.Components;
    
    
    /// <summary>
    /// Each factory starts empty and knows only the binders registered on it, independent of the
    /// static ProjectViewBinders map.
    /// </summary>
    public class ProjectViewBinderFactory : IProjectViewBinderFactory {
        
        /// <summary>
        /// Keyed by the model's concrete Type, so it holds at most one binder per type.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<System.Type, IProjectViewBinder> _binders;
        
        /// <summary>
        /// Looks up the binder by model.GetType() alone; the view argument takes no part. Matching
        /// is exact, so a subclass of a registered model type gets null unless it is registered
        /// itself. A null model throws NullReferenceException at the GetType call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IProjectViewBinder GetBinder(System.Windows.UIElement view, FenviDor.GraphicsDesign.IGraphic model) {
            System.Type type = model.GetType();
            if (this._binders.ContainsKey(type)) {
                return this._binders[type];
            }
            return null;
        }
        
        /// <summary>
        /// Both arguments must be non-null. Dictionary.Add throws ArgumentException when the type
        /// is already registered, so this method cannot replace a binder; register each model type
        /// once.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void RegisterBinder([Torvoto.Annotations.NotNullAttribute()] System.Type modelType, [Torvoto.Annotations.NotNullAttribute()] IProjectViewBinder binder) {
            if ((modelType == null)) {
                throw new System.ArgumentNullException("modelType");
            }
            if ((binder == null)) {
                throw new System.ArgumentNullException("binder");
            }
            this._binders.Add(modelType, binder);
        }
        
        /// <summary>
        /// Starts with an empty map, so GetBinder returns null for every model until binders are
        /// registered.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ProjectViewBinderFactory() {
            this._binders = new System.Collections.Generic.Dictionary<System.Type, IProjectViewBinder>();
        }
    }
    
    
    /// <summary>
    /// Process-wide table of the predefined binders, built once on first use and shared by every
    /// caller.
    /// </summary>
    public static class ProjectViewBinders {
        
        /// <summary>
        /// Lazy uses its default thread-safety mode here. When several threads ask at once, the map
        /// is built a single time and all of them get the same instance.
        /// </summary>
        private static readonly System.Lazy<System.Collections.Generic.Dictionary<System.Type, IProjectViewBinder>> _dictionary;
        
        /// <summary>
        /// Builds the map with one binder instance per key. Each key is the Type that
        /// Type.GetTypeFromHandle yields for a handle returned by TypeHandleResolver, so the keys
        /// depend on that resolver at run time. The collection initializer calls Add, so two
        /// entries resolving to the same Type would throw ArgumentException. Lazy caches that
        /// exception and rethrows it on later accesses.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static System.Collections.Generic.Dictionary<System.Type, IProjectViewBinder> getDictionary() {
            return new System.Collections.Generic.Dictionary<System.Type, IProjectViewBinder> {
                {
                    System.Type.GetTypeFromHandle(MetadataResolver.TypeHandleResolver.ResolveTypeHandle(16777362)), 
                    new ComponentBinders01.ComponentBinder01()},
                {
                    System.Type.GetTypeFromHandle(MetadataResolver.TypeHandleResolver.ResolveTypeHandle(16777358)), 
                    new ComponentBinders02.ComponentBinder02()},
                {
                    System.Type.GetTypeFromHandle(MetadataResolver.TypeHandleResolver.ResolveTypeHandle(16777373)), 
                    new global::ProjectViewBinders.StaticPictureBinder()},
                {
                    System.Type.GetTypeFromHandle(MetadataResolver.TypeHandleResolver.ResolveTypeHandle(16777365)), 
                    new BarBinders.BarBinder()},
                {
                    System.Type.GetTypeFromHandle(MetadataResolver.TypeHandleResolver.ResolveTypeHandle(16777364)), 
                    new MeterBinders.MeterProjectViewBinder()},
                {
                    System.Type.GetTypeFromHandle(MetadataResolver.TypeHandleResolver.ResolveTypeHandle(16777363)), 
                    new TableBinders.TableProjectViewBinder()},
                {
                    System.Type.GetTypeFromHandle(MetadataResolver.TypeHandleResolver.ResolveTypeHandle(16777360)), 
                    new ComponentBinders03.ComponentBinder03()},
                {
                    System.Type.GetTypeFromHandle(MetadataResolver.TypeHandleResolver.ResolveTypeHandle(16777359)), 
                    new ComponentBinders04.ComponentBinder04()},
                {
                    System.Type.GetTypeFromHandle(MetadataResolver.TypeHandleResolver.ResolveTypeHandle(16777361)), 
                    new ComponentBinders05.ComponentBinder05()},
                {
                    System.Type.GetTypeFromHandle(MetadataResolver.TypeHandleResolver.ResolveTypeHandle(16777366)), 
                    new TrendChartBinders.TrendChartBinder()},
                {
                    System.Type.GetTypeFromHandle(MetadataResolver.TypeHandleResolver.ResolveTypeHandle(16777367)), 
                    new ComponentBinders06.ComponentBinder06()},
                {
                    System.Type.GetTypeFromHandle(MetadataResolver.TypeHandleResolver.ResolveTypeHandle(16777368)), 
                    new ComponentBinders07.ComponentBinder07()},
                {
                    System.Type.GetTypeFromHandle(MetadataResolver.TypeHandleResolver.ResolveTypeHandle(16777369)), 
                    new ComponentBinders08.ComponentBinder08()},
                {
                    System.Type.GetTypeFromHandle(MetadataResolver.TypeHandleResolver.ResolveTypeHandle(16777370)), 
                    new ComponentBinders09.ComponentBinder09()},
                {
                    System.Type.GetTypeFromHandle(MetadataResolver.TypeHandleResolver.ResolveTypeHandle(16777371)), 
                    new ComponentBinders10.ComponentBinder10()},
                {
                    System.Type.GetTypeFromHandle(MetadataResolver.TypeHandleResolver.ResolveTypeHandle(16777372)), 
                    new ComponentBinders11.ComponentBinder11()},
                {
                    System.Type.GetTypeFromHandle(MetadataResolver.TypeHandleResolver.ResolveTypeHandle(16777357)), 
                    new MoveBinders.MoveBinder()},
                {
                    System.Type.GetTypeFromHandle(MetadataResolver.TypeHandleResolver.ResolveTypeHandle(16777353)), 
                    new ComponentBinders12.ComponentBinder12()},
                {
                    System.Type.GetTypeFromHandle(MetadataResolver.TypeHandleResolver.ResolveTypeHandle(16777349)), 
                    new ComponentBinders13.ComponentBinder13()},
                {
                    System.Type.GetTypeFromHandle(MetadataResolver.TypeHandleResolver.ResolveTypeHandle(16777347)), 
                    new CalendarAndTimeBinder()},
                {
                    System.Type.GetTypeFromHandle(MetadataResolver.TypeHandleResolver.ResolveTypeHandle(16777356)), 
                    new UserRightsBinders.UserRightsBrowserBinder()},
                {
                    System.Type.GetTypeFromHandle(MetadataResolver.TypeHandleResolver.ResolveTypeHandle(16777350)), 
                    new ComponentBinders14.ComponentBinder14()},
                {
                    System.Type.GetTypeFromHandle(MetadataResolver.TypeHandleResolver.ResolveTypeHandle(16777354)), 
                    new QRCodeBinder()},
                {
                    System.Type.GetTypeFromHandle(MetadataResolver.TypeHandleResolver.ResolveTypeHandle(16777348)), 
                    new ComponentBinders15.ComponentBinder15()},
                {
                    System.Type.GetTypeFromHandle(MetadataResolver.TypeHandleResolver.ResolveTypeHandle(16777355)), 
                    new ComponentBinders16.ComponentBinder16()},
                {
                    System.Type.GetTypeFromHandle(MetadataResolver.TypeHandleResolver.ResolveTypeHandle(16777351)), 
                    new ComponentBinders17.ComponentBinder17()},
            };
        }
        
        /// <summary>
        /// Returns the same mutable dictionary on every call, so an entry one caller adds or
        /// removes is seen by all others. The first call runs getDictionary.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Collections.Generic.Dictionary<System.Type, IProjectViewBinder> GetBinders() {
            return _dictionary.Value;
        }
        
        /// <summary>
        /// Only wraps getDictionary in Lazy; no binder is created until GetBinders is first called.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static ProjectViewBinders() {
            _dictionary = new System.Lazy<System.Collections.Generic.Dictionary<System.Type, IProjectViewBinder>>(getDictionary);
        }
    }
}
