/*
 * Keeps graphic objects and their designer items in two-way sync. Binding a pair hands it to the
 * model binder and subscribes to change events on both sides. A design item change is copied into
 * the graphic, and a graphic change is copied into the matching design item property. The flags
 * _updateByUi and _updateByModel mark which direction is currently writing, so the echoed event
 * from the other side is ignored. EnableBinding silences both directions without unsubscribing.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.GraphicsDesign;
using ICSharpCode.WpfDesign;

namespace GraphicBinding
{
    class GraphicBinder : IGraphicBinder
    {
        private readonly IGraphicsProvider _graphicsProvider;
        private readonly IGraphicModelBinder _graphicModelBinder;
        /// <summary>
        /// True while a graphic value is being written into a design item property, so the echo
        /// from the design item is not copied back into the graphic.
        /// </summary>
        private bool _updateByUi;
        /// <summary>
        /// True while a design item value is being written into the graphic; mirrors _updateByUi
        /// for the other direction.
        /// </summary>
        private bool _updateByModel;

        public GraphicBinder([NotNull] IGraphicsProvider graphicsProvider, [NotNull] IGraphicModelBinder graphicModelBinder)
        {
            if (graphicsProvider == null)
                throw new ArgumentNullException("graphicsProvider");
            if (graphicModelBinder == null)
                throw new ArgumentNullException("graphicModelBinder");

            _graphicsProvider = graphicsProvider;
            _graphicModelBinder = graphicModelBinder;
            // Binding starts active. Setting it to false makes both handlers return at once while
            // the subscriptions stay in place.
            EnableBinding = true;
        }

        public bool EnableBinding { get; set; }

        public void BindAllGraphics()
        {
            foreach (var graphic in _graphicsProvider.Graphics)
            {
                this.BindGraphic(graphic, _graphicsProvider.GetDesignItem(graphic));
            }
        }

        public void UnbindAllGraphics()
        {
            foreach (var graphic in _graphicsProvider.Graphics)
            {
                this.UnbindGraphic(graphic, _graphicsProvider.GetDesignItem(graphic));
            }
        }

        public void BindGraphic(IGraphic graphic, DesignItem designItem)
        {
            SetBinding(graphic, designItem);

            // The graphic's UI change event feeds DesignItem_PropertyChanged, which writes graphic
            // values into the design item. The design item's event below feeds
            // GraphicPropertyChanged, which writes the other way.
            graphic.UIPropertyChanged += this.DesignItem_PropertyChanged;

            designItem.PropertyChanged += this.GraphicPropertyChanged;
        }

        public void UnbindGraphic(IGraphic graphic, DesignItem designItem)
        {
            ClearBinding(graphic, designItem);

            // Removes the same handlers BindGraphic added. A handler added twice is registered
            // twice, so each BindGraphic call needs its own UnbindGraphic.
            designItem.PropertyChanged -= this.GraphicPropertyChanged;

            graphic.UIPropertyChanged -= this.DesignItem_PropertyChanged;
        }

        private void GraphicPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!EnableBinding) return;
            if (_updateByUi) return;

            var designItem = sender as DesignItem;
            if (designItem == null) return;

            var graphic = _graphicsProvider.GetGraphic(designItem);
            if (graphic == null) return;

            // Matches the event's name against the relation's UI dependency property name. Only
            // the first matching relation is used, and unrelated properties are ignored.
            var relation = graphic.UIPropertyRelations.FirstOrDefault(t => t.UIProperty.Name == e.PropertyName);
            if (relation == null) return;

            var uiProperty = GetUIProperty(designItem.Properties, relation.UIProperty, relation.IsAttachedProperty);

            try
            {
                _updateByModel = true;
                graphic.SetUIPropertyValue(relation, uiProperty.ValueOnInstance);
            }
            finally
            {
                _updateByModel = false;
            }
        }

        private static DesignItemProperty GetUIProperty(DesignItemPropertyCollection properties, System.Windows.DependencyProperty uiProperty, bool isAttachedProperty)
        {
            // Throws instead of returning null, so both handlers can use the result without a null
            // check.
            var designItemProperty = isAttachedProperty ? properties.GetAttachedProperty(uiProperty) : properties.GetProperty(uiProperty);
            if (designItemProperty == null)
                throw new InvalidOperationException("未找到UI属性：" + uiProperty.Name);
            return designItemProperty;
        }

        private void DesignItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!EnableBinding) return;
            if (_updateByModel) return;

            var graphic = sender as IGraphic;
            if (graphic == null) return;

            var designItem = _graphicsProvider.GetDesignItem(graphic);
            if (designItem == null) return;

            // Here the relation is found by the model property name, because the graphic's event
            // reports model property names rather than UI ones.
            var relation = graphic.UIPropertyRelations.FirstOrDefault(t => t.ModelProperty.Name == e.PropertyName);
            if (relation == null) return;

            object graphicValue = graphic.GetUIPropertyValue(relation);

            var modelProperty = GetUIProperty(designItem.Properties, relation.UIProperty, relation.IsAttachedProperty);

            try
            {
                _updateByUi = true;
                modelProperty.SetValue(graphicValue);
            }
            finally
            {
                _updateByUi = false;
            }
        }

        private void SetBinding(IGraphic graphic, DesignItem designItem)
        {
            _graphicModelBinder.Bind(graphic, designItem);
        }

        private void ClearBinding(IGraphic graphic, DesignItem designItem)
        {
            _graphicModelBinder.UnBind(graphic, designItem);
        }
    }
}
