/*
 * Keeps a two-way mapping between designer DesignItems and graphic model objects in two
 * dictionaries that change together. RebuildGraphics walks the XAML component service's sites,
 * resolves each site's attached id to a graphic under the root model, and stores the pair through
 * AddGraphic. AddGraphic and RemoveGraphic update both maps before raising their event, so
 * listeners see the change already applied.
 */
namespace GraphicDesignSync
{
  using FenviDor.GraphicsDesign;
  using FenviDor.GraphicsDesigner;
  using FenviDor.Hmi.Components;
  using ICSharpCode.WpfDesign;
  using ICSharpCode.WpfDesign.Designer.Xaml;
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;

  /// <summary>
  /// 维护设计时<see cref="DesignItem"/>与图形模型<see cref="IGraphic"/>之间的双向关联
  /// </summary>
  internal class GraphicDesignSynchronizer : IGraphicsProvider, IGraphicsStorage
  {
    #region Stack Properties

    /// <summary>
    /// This is the reverse index of storageDesignItemStack. Every add or remove touches both maps,
    /// so GetDesignItem and GetGraphic agree.
    /// </summary>
    private readonly Dictionary<IGraphic, DesignItem> storageGraphicsStack;

    #endregion

    #region Events

    public event EventHandler<GraphicDesignItemEventArgs> GraphicAdded;

    public event EventHandler<GraphicDesignItemEventArgs> GraphicRemoved;
    #endregion

    #region Synchronized Context

    /// <summary>
    /// Holds the root DesignItem. RebuildGraphics casts it back to reach the designer's component
    /// service.
    /// </summary>
    private readonly object syncContext;
    /// <summary>
    /// Holds the root graphic model. RebuildGraphics casts it to IGraphic for its descendants and
    /// to IGraphicModel for its UniqueId.
    /// </summary>
    private readonly object syncRootDesignItem;

    #endregion

    #region Storage Members

    /// <summary>
    /// 使用<see cref="DesignItem"/>作为存储关键点 - <see cref="DesignItem"/>的惟一性使得其可以安全的作为关键字
    /// </summary>
    private readonly Dictionary<DesignItem, IGraphic> storageDesignItemStack;

    #endregion

    #region Constructors

    public GraphicDesignSynchronizer(IGraphicContainer rootModel, DesignItem rootDesignItem)
    {
      // Both roots are required because RebuildGraphics dereferences them without further checks.
      if (rootModel == null)
        throw new ArgumentNullException("rootModel");
      if (rootDesignItem == null)
        throw new ArgumentNullException("rootDesignItem");

      this.storageDesignItemStack = new Dictionary<DesignItem, IGraphic>();
      this.storageGraphicsStack = new Dictionary<IGraphic, DesignItem>();

      this.syncContext = rootDesignItem;
      this.syncRootDesignItem = rootModel;
    }

    #endregion

    #region IGraphicsProvider impl

    public IEnumerable<DesignItem> DesignItems
    {
      get
      {
        return this.storageDesignItemStack.Keys;
      }
    }

    public IEnumerable<IGraphic> Graphics
    {
      get
      {
        return this.storageGraphicsStack.Keys;
      }
    }

    /// <summary>
    ///   <see cref="IGraphic" />Key - <see cref="DesignItem" /> of the designer
    /// </summary>
    /// <param name="graphic">The graphic.</param>
    /// <returns></returns>
    public DesignItem GetDesignItem(IGraphic graphic)
    {
      var sw = new Stopwatch();
      sw.Start();

      DesignItem designItem;
      // An unmapped graphic yields null rather than a KeyNotFoundException.
      if (this.storageGraphicsStack.ContainsKey(graphic))
        designItem = this.storageGraphicsStack[graphic];
      else
        designItem = null;

      sw.Stop();
      return designItem;
    }

    /// <summary>
    ///   <see cref="DesignItem" />Key - <see cref="IGraphic" />
    /// </summary>
    /// <param name="designItem">The design item.</param>
    /// <returns></returns>
    public IGraphic GetGraphic(DesignItem designItem)
    {
      if (this.storageDesignItemStack.ContainsKey(designItem))
        return this.storageDesignItemStack[designItem];
      return null;
    }

    /// <summary>
    /// Syncs from designer.
    /// </summary>
    public void RebuildGraphics()
    {
      #region 获取Guid-Model相关

      var components =
        ((DesignItem)this.syncContext).Services.Component as XamlComponentService;
      var storageGraphics =
        ((IGraphic)this.syncRootDesignItem).GetDescendantsAndSelf();

      //通过查询所有的设计时图形布局数据
      foreach (var siteDesignItem in components.Sites)
      {
        // Sites without an id, or with a blank or all-zero id, are skipped, so only items tagged
        // with a model id get mapped.
        var id = DesignItemExtension.GetAttachedPropertyValue(siteDesignItem.Value, GrapiscModelExtension.IdProperty);
        if (id == null)
          continue;
        if (string.IsNullOrWhiteSpace(id.ToString()))
          continue;

        // Guid.Parse throws FormatException for a non-blank id that is not a valid GUID, which
        // stops the whole rebuild.
        Guid guid = Guid.Parse(id.ToString());
        if (guid == Guid.Empty)
          continue;

        IGraphic graphic;
        // The root model is matched by its own UniqueId first. Any other id must appear in the
        // root's descendant lookup, or the site is ignored.
        if (((IGraphicModel)this.syncRootDesignItem).UniqueId == guid)
          graphic = (IGraphic)this.syncRootDesignItem;
        else if (!storageGraphics.TryGetValue(guid, out graphic))
          continue;

        // AddGraphic uses Dictionary.Add, so rebuilding over pairs already stored, or two sites
        // with the same id, throws ArgumentException.
        this.AddGraphic(graphic, siteDesignItem.Value);
      }

      #endregion
    }

    #endregion

    #region IGraphicsStorage Members

    public void AddGraphic(IGraphic graphic, DesignItem designItem)
    {
      // If either key is already present, this throws ArgumentException before the event is
      // raised.
      this.storageDesignItemStack.Add(designItem, graphic);
      this.storageGraphicsStack.Add(graphic, designItem);
      this.OnGraphicAdded(graphic, designItem);
    }

    public void RemoveGraphic(IGraphic graphic, DesignItem designItem)
    {
      // Dictionary.Remove ignores missing keys, so removing an unknown pair still raises
      // GraphicRemoved.
      this.storageDesignItemStack.Remove(designItem);
      this.storageGraphicsStack.Remove(graphic);
      this.OnGraphicRemoved(graphic, designItem);
    }

    #endregion

    #region Raisers

    private void OnGraphicAdded(IGraphic graphic, DesignItem designItem)
    {
      // Copying the delegate to a local means the null check and the call use the same handler
      // list even if a subscriber detaches in between.
      var handler = this.GraphicAdded;
      if (handler != null)
        handler(this, new GraphicDesignItemEventArgs(graphic, designItem));
    }

    private void OnGraphicRemoved(IGraphic graphic, DesignItem designItem)
    {
      var handler = this.GraphicRemoved;
      if (null != handler)
        handler(this, new GraphicDesignItemEventArgs(graphic, designItem));
    }

    #endregion
  }
}
