/*
 * Keeps each IGraphic and its designer DesignItem in sync in both directions. Binding a pair first
 * hands it to the model binder, then subscribes to change events on both sides; unbinding does the
 * same in reverse. A designer property change is matched to a relation by UI property name and
 * written into the graphic. A graphic change is matched by model property name and written back to
 * the design item. Two flags set around each write stop the other handler from echoing the change
 * back, and EnableBinding switches both handlers off.
 */
using System;
using System.Linq;
using ICSharpCode.WpfDesign;
using Torvoto.Annotations;
using FenviDor.GraphicsDesign;

namespace GraphicBinding
{
    internal class GraphicBinder : IGraphicBinder
    {
        /// <summary>
        /// Holds the graphics provider, stored as object and cast on every use; handlers reach it
        /// as this.sender because their own sender parameter hides it.
        /// </summary>
        private readonly object sender;
        private readonly object graphicModelBinder;

        /// <summary>
        /// True while a designer change is being written into the graphic, so
        /// UiPropertyOnPropertyChanged ignores the graphic events that write raises.
        /// </summary>
        private bool isEditing;
        /// <summary>
        /// True while a graphic change is being written to the design item, so
        /// PropertyOnPropertyChanged ignores the resulting designer event.
        /// </summary>
        private bool isDeleting;

        public GraphicBinder(IGraphicsProvider graphicsProvider, [NotNull] IGraphicModelBinder graphicModelBinder)
        {
            // Binding is on by default and is set before the argument checks run.
            this.EnableBinding = true;

            if (graphicsProvider == null)
                throw new ArgumentNullException("graphicsProvider");

            if (graphicModelBinder == null)
                throw new ArgumentNullException("graphicModelBinder");

            this.sender = graphicsProvider;
            this.graphicModelBinder = graphicModelBinder;
        }

        #region Implementation of IGraphicBinder

        public bool EnableBinding { get; set; }

        public void BindAllGraphics()
        {
            foreach (var graphic in ((IGraphicsProvider)sender).Graphics)
            {
                // BindGraphic subscribes to the returned item's event directly, so the provider
                // must return an item for every graphic it lists.
                BindGraphic(graphic, ((IGraphicsProvider)sender).GetDesignItem(graphic));
            }
        }

        public void UnbindAllGraphics()
        {
            foreach (var graphic in ((IGraphicsProvider)sender).Graphics)
            {
                UnbindGraphic(graphic, ((IGraphicsProvider)sender).GetDesignItem(graphic));
            }
        }

        public void BindGraphic(IGraphic graphic, DesignItem graphicElement)
        {
            BindGraphicCore(graphic, graphicElement);

            // Subscriptions are added after the model binder runs, so events raised during Bind
            // are not handled here; binding the same pair twice makes each change run twice.
            graphic.UIPropertyChanged += UiPropertyOnPropertyChanged;
            graphicElement.PropertyChanged += PropertyOnPropertyChanged;
        }

        public void UnbindGraphic(IGraphic graphic, DesignItem graphicElement)
        {
            UnBindGraphicCore(graphic, graphicElement);

            graphic.UIPropertyChanged -= UiPropertyOnPropertyChanged;
            graphicElement.PropertyChanged -= PropertyOnPropertyChanged;
        }

        private void PropertyOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!EnableBinding)
                return;

            if (this.isDeleting)
                return;

            var graphicElement = sender as DesignItem;
            if (graphicElement == null)
                return;

            var graphic = ((IGraphicsProvider)this.sender).GetGraphic(graphicElement);

            if (graphic == null)
                return;

            // Only the first relation whose dependency property name equals the changed property
            // is used; changes to unrelated properties are dropped.
            var uiProperty = graphic.UIPropertyRelations.FirstOrDefault(t => t.UIProperty.Name == e.PropertyName);
            if (uiProperty == null)
                return;

            // GetProperty throws InvalidOperationException when the item lacks the property, and
            // that exception leaves this event handler.
            var property = GetProperty(graphicElement.Properties, uiProperty.UIProperty, uiProperty.IsAttachedProperty);

            try
            {
                this.isEditing = true;

                graphic.SetUIPropertyValue(uiProperty, property.ValueOnInstance);
            }
            finally
            {
                this.isEditing = false;
            }
        }

        private static DesignItemProperty GetProperty(DesignItemPropertyCollection col, System.Windows.DependencyProperty property, bool isAttach)
        {
            // Attached properties live in a separate lookup, so the relation's flag picks which
            // one to use.
            var designProperty = isAttach ? col.GetAttachedProperty(property) : col.GetProperty(property);

            if (designProperty == null)
                throw new InvalidOperationException("未找到UI属性：" + property.Name);

            return (DesignItemProperty)designProperty;
        }

        private void UiPropertyOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!EnableBinding)
                return;

            if (this.isEditing)
                return;

            var graphic = sender as IGraphic;
            if (graphic == null)
                return;

            var designElement = ((IGraphicsProvider)this.sender).GetDesignItem(graphic);
            if (designElement == null)
                return;

            // This side matches on the model property name, the opposite key from the designer
            // handler.
            var uiProperty = graphic.UIPropertyRelations.FirstOrDefault(t => t.ModelProperty.Name == e.PropertyName);
            if (uiProperty == null)
                return;

            var value = graphic.GetUIPropertyValue(uiProperty);

            var property = GetProperty(designElement.Properties, uiProperty.UIProperty, uiProperty.IsAttachedProperty);

            try
            {
                this.isDeleting = true;

                // If this write raises the design item's PropertyChanged, the designer handler
                // sees isDeleting and returns without writing back.
                property.SetValue(value);
            }
            finally
            {
                this.isDeleting = false;
            }
        }

        private void BindGraphicCore(IGraphic graphic, DesignItem graphicElement)
        {
            ((IGraphicModelBinder)graphicModelBinder).Bind(graphic, graphicElement);
        }

        private void UnBindGraphicCore(IGraphic graphic, DesignItem graphicElement)
        {
            ((IGraphicModelBinder)graphicModelBinder).UnBind(graphic, graphicElement);
        }

        #endregion
    }
}
