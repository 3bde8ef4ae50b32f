/*
 * Keeps each graphic and its designer DesignItem in sync in both directions, and delegates model
 * binding to a separate binder. The provider maps graphics to design items and back, and the two
 * change handlers copy matching property values across. Before each handler writes to the other
 * side it sets a flag, so the change event that write raises is ignored rather than echoed back.
 * EnableBinding turns off both directions at once without unsubscribing anything.
 */
using FenviDor.GraphicsDesign;
using ICSharpCode.WpfDesign;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Torvoto.Annotations;

namespace DesignerGraphicBinding
{
    internal class ProviderGraphicBinder : IGraphicBinder
    {
        private readonly IGraphicsProvider graphicsProvider;
        private readonly IGraphicModelBinder graphicModelBinder;
        /// <summary>
        /// True only while a design-item value is being pushed into a graphic, so the graphic's own
        /// change event is ignored.
        /// </summary>
        private bool updatingGraphic;
        /// <summary>
        /// True only while a graphic value is being pushed into a design item, so the design item's
        /// change event is ignored.
        /// </summary>
        private bool updatingDesignItem;
        private bool enableBinding;

        public ProviderGraphicBinder(IGraphicsProvider graphicsProvider, [NotNull] IGraphicModelBinder graphicModelBinder)
        {
            if (graphicsProvider == null)
            {
                throw new ArgumentNullException("graphicsProvider");
            }

            this.graphicsProvider = graphicsProvider;
            if (graphicModelBinder == null)
            {
                throw new ArgumentNullException("graphicModelBinder");
            }

            this.graphicModelBinder = graphicModelBinder;
            enableBinding = true;
        }

        public bool EnableBinding
        {
            get { return enableBinding; }
            set { enableBinding = value; }
        }

        /// <summary>
        /// Pairs every graphic the provider lists with the design item the provider maps it to,
        /// then binds each pair.
        /// </summary>
        public void BindAll()
        {
            using (var enumerator = graphicsProvider.Graphics.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var current = enumerator.Current;
                    BindGraphic(current, graphicsProvider.GetDesignItem(current));
                }
            }
        }

        public void UnbindAll()
        {
            using (var enumerator = graphicsProvider.Graphics.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var current = enumerator.Current;
                    UnbindGraphic(current, graphicsProvider.GetDesignItem(current));
                }
            }
        }

        /// <summary>
        /// Each call adds one more subscription per event, so binding the same pair twice makes
        /// each handler run twice per change. UnbindGraphic removes one subscription per call.
        /// </summary>
        public void BindGraphic(IGraphic graphic, DesignItem designItem)
        {
            BindModel(graphic, designItem);
            graphic.UIPropertyChanged += OnGraphicUIPropertyChanged;
            designItem.PropertyChanged += OnDesignItemPropertyChanged;
        }

        public void UnbindGraphic(IGraphic graphic, DesignItem designItem)
        {
            UnbindModel(graphic, designItem);
            graphic.UIPropertyChanged -= OnGraphicUIPropertyChanged;
            designItem.PropertyChanged -= OnDesignItemPropertyChanged;
        }

        private void OnDesignItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!EnableBinding || updatingDesignItem)
            {
                return;
            }

            var designItem = sender as DesignItem;
            if (designItem == null)
            {
                return;
            }

            var graphic = graphicsProvider.GetGraphic(designItem);
            if (graphic == null)
            {
                return;
            }

            // Matches on the UI property name here, while the graphic-side handler matches on the
            // model property name. For a relation with UI property Width and model property
            // Length, a Width change on the design item updates the graphic, and a Length change
            // on the graphic updates Width.
            var uipropertyRelation = graphic.UIPropertyRelations.FirstOrDefault(r => r.UIProperty.Name == e.PropertyName);
            if (uipropertyRelation == null)
            {
                return;
            }

            DesignItemProperty property = GetDesignProperty(designItem.Properties, uipropertyRelation.UIProperty, uipropertyRelation.IsAttachedProperty);
            try
            {
                // The finally block clears the flag even if the setter throws; otherwise all later
                // graphic changes would be ignored.
                updatingGraphic = true;
                graphic.SetUIPropertyValue(uipropertyRelation, property.ValueOnInstance);
            }
            finally
            {
                updatingGraphic = false;
            }
        }

        /// <summary>
        /// Attached properties need the attached lookup. A missing property throws
        /// InvalidOperationException naming the property, and that exception leaves the calling
        /// handler.
        /// </summary>
        private static DesignItemProperty GetDesignProperty(DesignItemPropertyCollection properties, DependencyProperty dependencyProperty, bool isAttached)
        {
            var designItemProperty = isAttached ? properties.GetAttachedProperty(dependencyProperty) : properties.GetProperty(dependencyProperty);
            if (designItemProperty == null)
            {
                throw new InvalidOperationException("未找到UI属性：" + dependencyProperty.Name);
            }

            return designItemProperty;
        }

        private void OnGraphicUIPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!EnableBinding || updatingGraphic)
            {
                return;
            }

            var graphic = sender as IGraphic;
            if (graphic == null)
            {
                return;
            }

            var designItem = graphicsProvider.GetDesignItem(graphic);
            if (designItem == null)
            {
                return;
            }

            var uipropertyRelation = graphic.UIPropertyRelations.FirstOrDefault(d => d.ModelProperty.Name == e.PropertyName);
            if (uipropertyRelation == null)
            {
                return;
            }

            // The value is read before the flag is set. Only the write to the design item needs
            // the echo guard.
            object valueOnInstance = graphic.GetUIPropertyValue(uipropertyRelation);
            DesignItemProperty property = GetDesignProperty(designItem.Properties, uipropertyRelation.UIProperty, uipropertyRelation.IsAttachedProperty);
            try
            {
                updatingDesignItem = true;
                property.SetValue(valueOnInstance);
            }
            finally
            {
                updatingDesignItem = false;
            }
        }

        /// <summary>
        /// Model binding is separate from the UI-property events and goes entirely to the injected
        /// model binder.
        /// </summary>
        private void BindModel(IGraphic graphic, DesignItem designItem)
        {
            graphicModelBinder.Bind(graphic, designItem);
        }

        private void UnbindModel(IGraphic graphic, DesignItem designItem)
        {
            graphicModelBinder.UnBind(graphic, designItem);
        }
    }
}
