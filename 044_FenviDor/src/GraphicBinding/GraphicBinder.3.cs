/*
 * Keeps each graphic from the provider and its WPF designer item in two-way sync. Binding a pair
 * first hands it to the model binder, then subscribes to change events on both sides; unbinding
 * undoes both steps. When either side reports a change, the matching UIPropertyRelation is found
 * and its value is copied to the other side. A flag for each direction blocks the echo that the
 * write could send back, and EnableBinding turns off both directions at once.
 */
namespace GraphicBinding
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using Csla.Core;
    using FenviDor.GraphicsDesign;
    using ICSharpCode.WpfDesign;

    internal class GraphicBinder : IGraphicBinder
    {
        private readonly IGraphicsProvider graphicsProvider;

        private readonly IGraphicModelBinder graphicModelBinder;

        /// <summary>
        /// Set only while a design item change is being written into a graphic, so
        /// OnGraphicUIPropertyChanged ignores any event raised by that write.
        /// </summary>
        private bool updatingGraphic;

        /// <summary>
        /// Set only while a graphic change is being written into a design item property, so
        /// OnDesignItemPropertyChanged ignores the event that write causes.
        /// </summary>
        private bool updatingDesignItem;

        private bool enableBinding;

        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public GraphicBinder(
            IGraphicsProvider graphicsProvider, 
            [Torvoto.Annotations.NotNull()] IGraphicModelBinder graphicModelBinder)
        {
            this.enableBinding = true;

            if (graphicsProvider == default(IGraphicsProvider))
            {
                throw new ArgumentNullException("graphicsProvider");
            }

            if (graphicModelBinder == default(IGraphicModelBinder))
            {
                throw new ArgumentNullException("graphicModelBinder");
            }

            this.graphicsProvider = graphicsProvider;
            this.graphicModelBinder = graphicModelBinder;
        }

        #endregion

        #region Properties

        /// <summary>
        /// When false, both change handlers return at once; setting it back to true does not copy
        /// over changes made in the meantime.
        /// </summary>
        public bool EnableBinding
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.enableBinding;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.enableBinding = value;
            }
        }

        #endregion

        #region Public methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BindAllGraphics()
        {
            // Each graphic's design item comes from the provider and is cast to DesignItem, so a
            // provider returning any other item type makes the cast throw.
            foreach (var graphic in this.graphicsProvider.Graphics)
            {
                this.BindGraphic(
                    graphic, 
                    (DesignItem)this.graphicsProvider.GetDesignItem(graphic));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UnbindAllGraphics()
        {
            foreach (var graphic in this.graphicsProvider.Graphics)
            {
                this.UnbindGraphic(
                    graphic, 
                    (DesignItem)this.graphicsProvider.GetDesignItem(graphic));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BindGraphic(IGraphic graphic, DesignItem designItem)
        {
            // The model binder runs before the event subscriptions are added. Subscribing has no
            // guard, so binding the same pair twice adds each handler twice, and one UnbindGraphic
            // then removes only one of them.
            this.BindGraphicModel(graphic, designItem);
            graphic.UIPropertyChanged += this.OnGraphicUIPropertyChanged;
            designItem.PropertyChanged += this.OnDesignItemPropertyChanged;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UnbindGraphic(IGraphic graphic, DesignItem designItem)
        {
            this.UnbindGraphicModel(graphic, designItem);
            graphic.UIPropertyChanged -= this.OnGraphicUIPropertyChanged;
            designItem.PropertyChanged -= this.OnDesignItemPropertyChanged;
        }

        #endregion

        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDesignItemPropertyChanged(
            object sender, 
            PropertyChangedEventArgs e)
        {
            // Skips work when binding is off, or when this event was caused by
            // OnGraphicUIPropertyChanged writing to this same item.
            if (!this.EnableBinding || this.updatingDesignItem)
            {
                return;
            }

            var designItem = sender as DesignItem;
            if (designItem == default(DesignItem))
            {
                return;
            }

            var graphic = (IGraphic)this.graphicsProvider.GetGraphic(designItem);
            if (graphic == default(IGraphic))
            {
                return;
            }

            // Design item events carry the UI property name, so the relation is matched on
            // UIProperty, and the first match wins if several relations share that name. Changes
            // to unrelated properties end the handler here.
            var relation = graphic.UIPropertyRelations.FirstOrDefault(t => t.UIProperty.Name == e.PropertyName);
            if (relation == default(UIPropertyRelation))
            {
                return;
            }

            // Unlike the lookups above, a missing designer property is not skipped:
            // FindDesignItemProperty throws InvalidOperationException.
            var property = FindDesignItemProperty(
                designItem.Properties,
                relation.UIProperty,
                relation.IsAttachedProperty);
            // The finally block clears the flag even if SetUIPropertyValue throws; otherwise every
            // later graphic change would be ignored.
            try
            {
                this.updatingGraphic = true;
                graphic.SetUIPropertyValue(relation, property.ValueOnInstance);
            }
            finally
            {
                this.updatingGraphic = false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static DesignItemProperty FindDesignItemProperty(
            DesignItemPropertyCollection properties, 
            DependencyProperty dependencyProperty, 
            bool isAttached)
        {
            // Attached properties are held in a separate lookup, so the relation's
            // IsAttachedProperty flag picks GetAttachedProperty or GetProperty.
            var property = isAttached
                ? properties.GetAttachedProperty(dependencyProperty)
                : properties.GetProperty(dependencyProperty);
            if (property == null)
            {
                throw new InvalidOperationException("未找到UI属性：" + dependencyProperty.Name);
            }

            return property;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnGraphicUIPropertyChanged(
            object sender, 
            PropertyChangedEventArgs e)
        {
            if (!this.EnableBinding || this.updatingGraphic)
            {
                return;
            }

            var graphic = sender as IGraphic;
            if (graphic == default(IGraphic))
            {
                return;
            }

            var designItem = (DesignItem)this.graphicsProvider.GetDesignItem(graphic);
            if (designItem == default(DesignItem))
            {
                return;
            }

            // Graphic events carry the model property name, so here the relation is matched on
            // ModelProperty, while the design item is still written through the relation's
            // UIProperty.
            var relation = graphic.UIPropertyRelations.FirstOrDefault(t => t.ModelProperty.Name == e.PropertyName);
            if (relation == default(UIPropertyRelation))
            {
                return;
            }

            // The value is read through the relation, because the event args carry only the
            // property name.
            var value = graphic.GetUIPropertyValue(relation);
            var property = FindDesignItemProperty(
                designItem.Properties,
                relation.UIProperty,
                relation.IsAttachedProperty);
            // The finally block resets the flag if SetValue throws, so later designer edits keep
            // reaching the graphic.
            try
            {
                this.updatingDesignItem = true;
                property.SetValue(value);
            }
            finally
            {
                this.updatingDesignItem = false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BindGraphicModel(IGraphic graphic, DesignItem designItem)
        {
            // Model binding is left entirely to the injected binder; this class adds only the
            // property sync on top of it.
            this.graphicModelBinder.Bind(graphic, designItem);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UnbindGraphicModel(IGraphic graphic, DesignItem designItem)
        {
            this.graphicModelBinder.UnBind(graphic, designItem);
        }

        #endregion
    }
}
