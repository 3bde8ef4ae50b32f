/*
 * Keeps a two-way mapping between graphics in a model tree and designer items, so either side can
 * be looked up from the other. RebuildGraphics fills the mapping by matching each site of the root
 * item's XAML component service to a graphic by its stored Guid id. AddGraphic and RemoveGraphic
 * change both dictionaries together and then raise GraphicAdded or GraphicRemoved with the pair.
 */
using System;

namespace GraphicsDesignStore
{
	internal class DesignStore : FenviDor.GraphicsDesign.IGraphicsProvider, FenviDor.GraphicsDesign.IGraphicsStorage
	{
		/// <summary>
		/// This dictionary and designItemToGraphic hold the same pairs in opposite directions, and
		/// only AddGraphic and RemoveGraphic modify them.
		/// </summary>
		private readonly System.Collections.Generic.Dictionary<FenviDor.GraphicsDesign.IGraphic, ICSharpCode.WpfDesign.DesignItem> graphicToDesignItem;
		private readonly ICSharpCode.WpfDesign.DesignItem rootDesignItem;
		private readonly FenviDor.GraphicsDesign.IGraphicContainer rootModel;
		private readonly System.Collections.Generic.Dictionary<ICSharpCode.WpfDesign.DesignItem, FenviDor.GraphicsDesign.IGraphic> designItemToGraphic;

		public event EventHandler<FenviDor.GraphicsDesign.GraphicDesignItemEventArgs> GraphicAdded;

		public event EventHandler<FenviDor.GraphicsDesign.GraphicDesignItemEventArgs> GraphicRemoved;

		public DesignStore(FenviDor.GraphicsDesign.IGraphicContainer rootModel, ICSharpCode.WpfDesign.DesignItem rootDesignItem)
		{
			this.graphicToDesignItem = new System.Collections.Generic.Dictionary<FenviDor.GraphicsDesign.IGraphic, ICSharpCode.WpfDesign.DesignItem>();
			this.designItemToGraphic = new System.Collections.Generic.Dictionary<ICSharpCode.WpfDesign.DesignItem, FenviDor.GraphicsDesign.IGraphic>();
			if (rootModel == null)
			{
				throw new ArgumentNullException("rootModel");
			}
			if (rootDesignItem == null)
			{
				throw new ArgumentNullException("rootDesignItem");
			}
			this.rootModel = rootModel;
			this.rootDesignItem = rootDesignItem;
		}

		public System.Collections.Generic.IEnumerable<ICSharpCode.WpfDesign.DesignItem> DesignItems
		{
			get
			{
				return this.designItemToGraphic.Keys;
			}
		}

		public System.Collections.Generic.IEnumerable<FenviDor.GraphicsDesign.IGraphic> Graphics
		{
			get
			{
				return this.graphicToDesignItem.Keys;
			}
		}

		/// <summary>
		/// Returns null for an unmapped graphic rather than throwing; a null argument still makes
		/// ContainsKey throw ArgumentNullException.
		/// </summary>
		public ICSharpCode.WpfDesign.DesignItem GetDesignItem(FenviDor.GraphicsDesign.IGraphic graphic)
		{
			if (this.graphicToDesignItem.ContainsKey(graphic))
			{
				return this.graphicToDesignItem[graphic];
			}
			return null;
		}

		public FenviDor.GraphicsDesign.IGraphic GetGraphic(ICSharpCode.WpfDesign.DesignItem designItem)
		{
			if (this.designItemToGraphic.ContainsKey(designItem))
			{
				return this.designItemToGraphic[designItem];
			}
			return null;
		}

		/// <summary>
		/// Mappings are added on top of existing ones without clearing, so a site whose item or
		/// graphic is already mapped makes AddGraphic throw.
		/// </summary>
		public void RebuildGraphics()
		{
			ICSharpCode.WpfDesign.Designer.Xaml.XamlComponentService xamlComponentService = this.rootDesignItem.Services.Component as ICSharpCode.WpfDesign.Designer.Xaml.XamlComponentService;
			// Indexes the root and all of its descendants by Guid, so each site's id can be
			// resolved with one lookup.
			System.Collections.Generic.IDictionary<System.Guid, FenviDor.GraphicsDesign.IGraphic> descendantsAndSelf = FenviDor.GraphicsDesign.GraphicExtensions.GetDescendantsAndSelf((FenviDor.GraphicsDesign.IGraphic)this.rootModel);
			foreach (System.Collections.Generic.KeyValuePair<object, ICSharpCode.WpfDesign.Designer.Xaml.XamlDesignItem> keyValuePair in (System.Collections.Generic.Dictionary<object, ICSharpCode.WpfDesign.Designer.Xaml.XamlDesignItem>)xamlComponentService.Sites)
			{
				object id = FenviDor.GraphicsDesigner.DesignItemExtension.qYEWhIiOK(keyValuePair.Value, FenviDor.GraphicsDesign.GrapiscModelExtension.IdProperty);
				// Sites without an id value, or whose id text is blank, have no graphic and are
				// skipped.
				if (id == null || string.IsNullOrWhiteSpace(id.ToString()))
				{
					continue;
				}
				// Guid.Parse throws FormatException for non-blank text that is not a Guid, which
				// stops the rebuild at that site.
				System.Guid guid = System.Guid.Parse(id.ToString());
				if (guid == System.Guid.Empty)
				{
					continue;
				}
				FenviDor.GraphicsDesign.IGraphic graphic;
				// The root graphic is matched directly against its UniqueId before the descendant
				// dictionary is searched.
				if (((FenviDor.Hmi.Components.IGraphicModel)this.rootModel).UniqueId == guid)
				{
					graphic = (FenviDor.GraphicsDesign.IGraphic)this.rootModel;
				}
				else
				{
					// Sites whose id matches no graphic in the model tree are skipped.
					if (!descendantsAndSelf.TryGetValue(guid, out graphic))
					{
						continue;
					}
				}
				// Raises GraphicAdded once for each site that is matched.
				this.AddGraphic(graphic, keyValuePair.Value);
			}
		}

		public void AddGraphic(FenviDor.GraphicsDesign.IGraphic graphic, ICSharpCode.WpfDesign.DesignItem designItem)
		{
			// Dictionary.Add throws ArgumentException on a key that is already present, so each
			// design item and each graphic can be mapped only once at a time.
			this.designItemToGraphic.Add(designItem, graphic);
			this.graphicToDesignItem.Add(graphic, designItem);
			this.RaiseGraphicAdded(graphic, designItem);
		}

		public void RemoveGraphic(FenviDor.GraphicsDesign.IGraphic graphic, ICSharpCode.WpfDesign.DesignItem designItem)
		{
			// Remove ignores keys that are absent, and GraphicRemoved is still raised even if
			// neither key was mapped.
			this.designItemToGraphic.Remove(designItem);
			this.graphicToDesignItem.Remove(graphic);
			this.RaiseGraphicRemoved(graphic, designItem);
		}

		private void RaiseGraphicAdded(FenviDor.GraphicsDesign.IGraphic graphic, ICSharpCode.WpfDesign.DesignItem designItem)
		{
			// Copying the handler to a local means a handler unsubscribed after the null check
			// cannot leave a null to invoke.
			EventHandler<FenviDor.GraphicsDesign.GraphicDesignItemEventArgs> eventHandler = this.GraphicAdded;
			if (eventHandler != null)
			{
				eventHandler.Invoke(this, new FenviDor.GraphicsDesign.GraphicDesignItemEventArgs(graphic, designItem));
			}
		}

		private void RaiseGraphicRemoved(FenviDor.GraphicsDesign.IGraphic graphic, ICSharpCode.WpfDesign.DesignItem designItem)
		{
			// Same local-copy pattern as RaiseGraphicAdded, so a concurrent unsubscribe cannot
			// cause a null invoke.
			EventHandler<FenviDor.GraphicsDesign.GraphicDesignItemEventArgs> eventHandler = this.GraphicRemoved;
			if (eventHandler != null)
			{
				eventHandler.Invoke(this, new FenviDor.GraphicsDesign.GraphicDesignItemEventArgs(graphic, designItem));
			}
		}
	}
}
