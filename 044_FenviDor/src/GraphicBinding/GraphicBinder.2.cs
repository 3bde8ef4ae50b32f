/*
 * Keeps each graphic and its design item in sync in both directions. BindGraphic hands the pair to
 * the model binder and subscribes to both objects' change events; UnbindGraphic reverses this. A
 * change on either side is matched to a UI property relation and copied to the other side. Two
 * flags stop a copied value from echoing straight back, and EnableBinding turns both directions
 * off.
 */
using System;
using System.Linq;
using Acme.Studio.GraphicsDesign;
using Torvoto.Annotations;
using ICSharpCode.WpfDesign;
using System.Windows;
using System.ComponentModel;

namespace GraphicBinding {
  #region GraphicBinder

  class GraphicBinder : IGraphicBinder {

    /// <summary>
    /// Both collaborators are stored as object and cast back to their interfaces on each use.
    /// </summary>
    readonly object _graphicsProvider;
    readonly object _graphicModelBinder;

    /// <summary>
    /// Echo guards: each is set only while a value is being pushed to the other side.
    /// </summary>
    bool _ignoreDesignItemPropertyChanged;
    bool _ignoreGraphicUIPropertyChanged;

    /// <summary>
    /// When false, both handlers return without copying anything, but the subscriptions stay in
    /// place.
    /// </summary>
    bool _enableBinding = true;
    public GraphicBinder(IGraphicsProvider graphicsProvider, [NotNull] IGraphicModelBinder graphicModelBinder) {
      if (graphicsProvider == null) { throw new ArgumentNullException("graphicsProvider"); }
      if (graphicModelBinder == null) { throw new ArgumentNullException("graphicModelBinder"); }

      _graphicModelBinder = graphicModelBinder;
      _graphicsProvider = graphicsProvider;
    }

    #region IGraphicBinder
    public bool EnableBinding {
      get { return _enableBinding; }
      set { _enableBinding = value; }
    }

    /// <summary>
    /// The design item for each graphic is looked up through the provider, so the provider must map
    /// every graphic it lists.
    /// </summary>
    public void BindAllGraphics() {
      foreach (IGraphic graphic in ((IGraphicsProvider)_graphicsProvider).Graphics) {
        DesignItem designItem = ((IGraphicsProvider)_graphicsProvider).GetDesignItem(graphic);
        BindGraphic(graphic, designItem);
      }
    }

    public void UnbindAllGraphics() {
      foreach (IGraphic graphic in ((IGraphicsProvider)_graphicsProvider).Graphics) {
        DesignItem designItem = ((IGraphicsProvider)_graphicsProvider).GetDesignItem(graphic);
        UnbindGraphic(graphic, designItem);
      }
    }

    /// <summary>
    /// Calling this twice for the same pair subscribes each handler twice, so each change would be
    /// copied twice.
    /// </summary>
    public void BindGraphic(IGraphic graphic, DesignItem designItem) {

      ((IGraphicModelBinder)_graphicModelBinder).Bind(graphic, designItem);

      graphic.UIPropertyChanged += OnGraphicPropertyChanged;
      designItem.PropertyChanged += OnDesignItemPropertyChanged;
    }

    /// <summary>
    /// Unbinds in the reverse order from BindGraphic.
    /// </summary>
    public void UnbindGraphic(IGraphic graphic, DesignItem designItem) {
      ((IGraphicModelBinder)_graphicModelBinder).UnBind(graphic, designItem);

      designItem.PropertyChanged -= OnDesignItemPropertyChanged;
      graphic.UIPropertyChanged -= OnGraphicPropertyChanged;
    }
    #endregion

    #region EventHandlers
    void OnGraphicPropertyChanged(object sender, PropertyChangedEventArgs e) {
      if (!EnableBinding) {
        return;
      }
      if (!_ignoreGraphicUIPropertyChanged) {
        IGraphic graphic = sender as IGraphic;
        if (graphic == null) {
          return;
        }
        var designItem = ((IGraphicsProvider)_graphicsProvider).GetDesignItem(graphic);
        if (designItem == null) {
          return;
        }

        // Only the first relation whose model property name equals the changed name is used.
        var uiProperty = graphic.UIPropertyRelations.FirstOrDefault(t => t.ModelProperty.Name == e.PropertyName);
        if (uiProperty == null) {
          return;
        }

        var value = graphic.GetUIPropertyValue(uiProperty);

        // Throws InvalidOperationException if the design item has no matching property.
        var designItemProperty = GetDesignItemProperty(
          designItem.Properties, uiProperty.UIProperty, uiProperty.IsAttachedProperty);

        try {
          // If SetValue raises the design item's PropertyChanged during this call,
          // OnDesignItemPropertyChanged then ignores it instead of writing the value back to the
          // graphic.
          _ignoreDesignItemPropertyChanged = true;

          designItemProperty.SetValue(value);

        } finally {
          // Reset in finally so a throwing SetValue does not leave design item changes ignored.
          _ignoreDesignItemPropertyChanged = false;
        }
      }
    }

    /// <summary>
    /// Picks the attached or regular lookup; the casts throw InvalidCastException unless source is
    /// a DesignItemPropertyCollection and uIProperty a DependencyProperty.
    /// </summary>
    static DesignItemProperty GetDesignItemProperty(object source, object uIProperty, bool isAttachedProperty) {
      var result = isAttachedProperty
        ? ((DesignItemPropertyCollection)source).GetAttachedProperty((DependencyProperty)uIProperty)
        : ((DesignItemPropertyCollection)source).GetProperty((DependencyProperty)uIProperty);
      if (result == null) {
        throw new InvalidOperationException("未找到UI属性：" + ((DependencyProperty)uIProperty).Name);
      }
      return (DesignItemProperty)result;
    }

    void OnDesignItemPropertyChanged(object sender, PropertyChangedEventArgs e) {
      if (EnableBinding && !_ignoreDesignItemPropertyChanged) {
        var designItem = sender as DesignItem;
        if (designItem == null) {
          return;
        }

        var graphic = ((IGraphicsProvider)_graphicsProvider).GetGraphic(designItem);
        if (graphic == null) {
          return;
        }

        // Here the relation is matched on the dependency property's name, not on the model
        // property name.
        var uiProperty = graphic.UIPropertyRelations.FirstOrDefault(t => t.UIProperty.Name == e.PropertyName);
        if (uiProperty == null) {
          return;
        }

        var designItemProperty = GetDesignItemProperty(
          designItem.Properties, uiProperty.UIProperty, uiProperty.IsAttachedProperty);

        try {
          _ignoreGraphicUIPropertyChanged = true;

          // The guard flag keeps the graphic's UIPropertyChanged raised by this write from being
          // copied back to the design item.
          graphic.SetUIPropertyValue(uiProperty, designItemProperty.ValueOnInstance);
        } finally {
          _ignoreGraphicUIPropertyChanged = false;

        }
      }
    }

    #endregion
  }

  #endregion

}
