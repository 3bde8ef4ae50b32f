/*
 * Keeps each graphic and its design item in step in both directions. Binding a pair first hands it
 * to the model binder and then subscribes to change events on both sides; unbinding reverses both
 * steps. When one side raises a change, its handler finds the matching property relation, reads
 * the new value and writes it to the other side. It sets a lock flag around that write so the echo
 * event from the other side is ignored, which stops the two handlers from calling each other in a
 * loop. Setting EnableBinding to false stops syncing in both directions.
 */
namespace GraphicBinding {
    using System;
    using System.ComponentModel;
    using System.Linq;

    using Torvoto.Annotations;
    using FenviDor.GraphicsDesign;

    using ICSharpCode.WpfDesign;

    internal class GraphicBinder : IGraphicBinder {
        private readonly IGraphicsProvider _graphicsProvider;

        private readonly IGraphicModelBinder _graphicModelBinder;

        /// <summary>
        /// Set only while OnModelPropertyChanged writes to the graphic, so OnUIPropertyChanged
        /// skips the event that write raises.
        /// </summary>
        private bool _lockUIPropertyChanged;
        /// <summary>
        /// Set only while OnUIPropertyChanged writes to the design item, so OnModelPropertyChanged
        /// skips the resulting event.
        /// </summary>
        private bool _lockModelPropertyChanged;

        /// <summary>
        /// Both dependencies are required, and a null one throws ArgumentNullException. Binding
        /// starts out enabled.
        /// </summary>
        public GraphicBinder(IGraphicsProvider graphicsProvider, [NotNull] IGraphicModelBinder graphicModelBinder) {
            EnableBinding = true;
            if (graphicsProvider == null) {
                throw new ArgumentNullException("graphicsProvider");
            }
            if (graphicModelBinder == null) {
                throw new ArgumentNullException("graphicModelBinder");
            }
            _graphicsProvider = graphicsProvider;
            _graphicModelBinder = graphicModelBinder;
        }

        #region IGraphicBinder Members

        public bool EnableBinding { get; set; }

        /// <summary>
        /// 绑定数据和图元.
        /// </summary>
        public void BindAllGraphics() {
            // Each graphic is paired with the design item the provider returns for it.
            foreach (var graphic in _graphicsProvider.Graphics) {
                BindGraphic(graphic, _graphicsProvider.GetDesignItem(graphic));
            }
        }

        /// <summary>
        /// 解绑定数据和图元.
        /// </summary>
        public void UnbindAllGraphics() {
            foreach (var graphic in _graphicsProvider.Graphics) {
                UnbindGraphic(graphic, _graphicsProvider.GetDesignItem(graphic));
            }
        }

        public void BindGraphic(IGraphic graphic, DesignItem designItem) {
            BindModel(graphic, designItem);
            // These subscriptions are what drive the two-way sync. UnbindGraphic removes one
            // subscription per call.
            graphic.UIPropertyChanged += OnUIPropertyChanged;
            designItem.PropertyChanged += OnModelPropertyChanged;
        }

        public void UnbindGraphic(IGraphic graphic, DesignItem designItem) {
            UnbindModel(graphic, designItem);
            graphic.UIPropertyChanged -= OnUIPropertyChanged;
            designItem.PropertyChanged -= OnModelPropertyChanged;
        }

        #endregion

        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (!EnableBinding || _lockModelPropertyChanged) {
                return;
            }
            var designitem = sender as DesignItem;
            if (designitem == null) {
                 return;
            }
            var graphic = _graphicsProvider.GetGraphic(designitem);
            if (graphic == null) {
                return;
            }
            // A design-item change is ignored unless some relation's UI property has the changed
            // property's name. Only the first such relation is used.
            var relation = graphic.UIPropertyRelations
                .FirstOrDefault(t => t.UIProperty.Name == e.PropertyName);
            if (relation == null) {
                return;
            }
            // Throws InvalidOperationException if the design item has no such property.
            var property = GetProperty(designitem.Properties, relation.UIProperty, relation.IsAttachedProperty);
            // The finally clears the lock even if SetUIPropertyValue throws, so later model
            // changes are not blocked for good.
            try {
                _lockUIPropertyChanged = true;
                graphic.SetUIPropertyValue(relation, property.ValueOnInstance);
            } finally {
                _lockUIPropertyChanged = false;
            }
        }

        /// <summary>
        /// Looks the dependency property up as an attached or an ordinary property, depending on
        /// the flag. It throws instead of returning null, so callers can use the result directly.
        /// </summary>
        private static DesignItemProperty GetProperty(object properties, object field, bool isAttachedProperty) {
            var value = isAttachedProperty ?
                 ((DesignItemPropertyCollection)properties).GetAttachedProperty((System.Windows.DependencyProperty)field)
                 : ((DesignItemPropertyCollection)properties).GetProperty((System.Windows.DependencyProperty)field);
            if (value == null) {
                throw new InvalidOperationException("未找到UI属性：" + ((System.Windows.DependencyProperty)field).Name);
            }
            return (DesignItemProperty)value;
        }


        private void OnUIPropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (!EnableBinding || _lockUIPropertyChanged) {
                return;
            }
            var graphic = sender as IGraphic;
            if (graphic == null) {
                return;
            }
            var designItem = (DesignItem)_graphicsProvider.GetDesignItem(graphic);
            if (designItem == null) {
                return;
            }
            // A graphic change is matched by the relation's model property name. The value is read
            // through that relation and written to the design item's property for the relation's
            // UI property.
            var modelRelation = graphic.UIPropertyRelations
                .FirstOrDefault(t => t.ModelProperty.Name == e.PropertyName);
            if (modelRelation == null) {
                return;
            }
            var modelValue = graphic.GetUIPropertyValue(modelRelation);
            var designItemProperty = GetProperty(designItem.Properties, modelRelation.UIProperty, modelRelation.IsAttachedProperty);
            try {
                // Lock and unlock mirror the model handler above: the design item's own change
                // event is ignored, even if SetValue throws.
                _lockModelPropertyChanged = true;
                designItemProperty.SetValue(modelValue);
            } finally {
                _lockModelPropertyChanged = false;
            }
        }

        private void BindModel(IGraphic graphic, DesignItem designItem) {
            // Delegates the model-level pairing to the injected binder. This runs before the event
            // handlers are attached.
            _graphicModelBinder.Bind(graphic, designItem);
        }

        private void UnbindModel(IGraphic graphic, DesignItem designItem) {
            _graphicModelBinder.UnBind(graphic, designItem);
        }
    }
}
