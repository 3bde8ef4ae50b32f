/*
 * Keeps a two-way link between graphics and designer design items in two dictionaries that
 * AddGraphic and RemoveGraphic keep in step. PopulateGraphics builds the first links by matching
 * each XAML site's Id attached property against the root model and its descendants. Each add or
 * remove raises GraphicAdded or GraphicRemoved.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer;
using ICSharpCode.WpfDesign.Designer.Xaml;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.Hmi.Components;

namespace GraphicsDesignMapping
{
    internal class GraphicsDesignMap : IGraphicsProvider, IGraphicsStorage
    {
        /// <summary>
        /// The dictionaries are created before the argument checks, but a null argument still
        /// throws ArgumentNullException, so no map is returned.
        /// </summary>
        public GraphicsDesignMap(IGraphicContainer rootModel, DesignItem rootDesignItem)
        {
            _graphicMapDesignItem = new Dictionary<IGraphic, DesignItem>();
            _designItemMapGraphic = new Dictionary<DesignItem, IGraphic>();

            if (rootModel == null)
            {
                throw new ArgumentNullException("rootModel");
            }

            if (rootDesignItem == null)
            {
                throw new ArgumentNullException("rootDesignItem");
            }


            _graphicModel = rootModel;
            _rootDesignItem = rootDesignItem;
        }

        public event EventHandler<GraphicDesignItemEventArgs> GraphicAdded;

        public event EventHandler<GraphicDesignItemEventArgs> GraphicRemoved;

        public IEnumerable<DesignItem> DesignItems
        {
            get { return _designItemMapGraphic.Keys; }
        }

        public IEnumerable<IGraphic> Graphics
        {
            get { return _graphicMapDesignItem.Keys; }
        }

        /// <summary>
        /// Both lookups return null rather than throwing when the key has no linked item.
        /// </summary>
        public DesignItem GetDesignItem(IGraphic graphic)
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            var ret = _graphicMapDesignItem.ContainsKey(graphic) ? _graphicMapDesignItem[graphic] : null;
            stopwatch.Stop();
            var total = stopwatch.Elapsed.TotalMilliseconds;
            return ret;
        }

        public IGraphic GetGraphic(DesignItem designItem)
        {
            return _designItemMapGraphic.ContainsKey(designItem) ? _designItemMapGraphic[designItem] : null;
        }

        // 为了尽可能的保证设计器中的设计控件与组态的对象进行关联，加载Graphic后会进行Id扫描，自动建立关联关系
        public void PopulateGraphics()
        {
            // Each value in the component service's Sites is a design item that may carry a
            // graphic Id.
            var site = ((DesignItem)_rootDesignItem).Services.Component as XamlComponentService;
            // Descendants are gathered once before the loop and then looked up by Guid for each
            // site.
            var descendants = ((IGraphic)_graphicModel).GetDescendantsAndSelf();
            foreach (var f in site.Sites)
            {
                Guid id;
                object idValue = null;
                IGraphic g = null;
                idValue = DesignItemExtension.GetAttachedPropertyValue(f.Value, GrapiscModelExtension.IdProperty);
                if (idValue == null)
                {
                    continue;
                }

                if (string.IsNullOrWhiteSpace(idValue.ToString()))
                {
                    continue;
                }

                // Guid.Parse throws FormatException for text that is not a GUID, so only null,
                // blank or empty-Guid ids are skipped silently.
                id = Guid.Parse(idValue.ToString());
                if (id == Guid.Empty)
                {
                    continue;
                }

                // The root is matched first by its own UniqueId. Any other id not found among the
                // descendants is skipped.
                if (((IGraphicModel)_graphicModel).UniqueId == id)
                {
                    g = (IGraphic)_graphicModel;
                }
                else
                {
                    if (!descendants.ContainsKey(id))
                    {
                        continue;
                    }

                    g = descendants[id];
                }
                
                // Because this goes through AddGraphic, each match raises GraphicAdded. Running
                // PopulateGraphics twice on one map would hit existing keys and throw.
                AddGraphic(g, f.Value);
            }
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException on an existing key. The event is raised only
        /// after both adds succeed.
        /// </summary>
        public void AddGraphic(IGraphic graphic, DesignItem designItem)
        {
            _designItemMapGraphic.Add(designItem, graphic);
            _graphicMapDesignItem.Add(graphic, designItem);
            OnGraphicAdded(graphic, designItem);
        }

        /// <summary>
        /// Removing an unknown pair does not throw, and GraphicRemoved is still raised even when
        /// nothing was mapped.
        /// </summary>
        public void RemoveGraphic(IGraphic graphic, DesignItem designItem)
        {
            _designItemMapGraphic.Remove(designItem);
            _graphicMapDesignItem.Remove(graphic);
            OnGraphicRemoved(graphic, designItem);
        }

        private void OnGraphicAdded(IGraphic graphic, DesignItem designItem)
        {
            // The local copy stops a handler that unsubscribes between the check and the call from
            // causing a NullReferenceException.
            var handler = GraphicAdded;
            if (handler != null)
            {
                handler(this, new GraphicDesignItemEventArgs(graphic, designItem));
            }
        }

        private void OnGraphicRemoved(IGraphic graphic, DesignItem designItem)
        {
            var handler = GraphicRemoved;
            if (handler != null)
            {
                handler(this, new GraphicDesignItemEventArgs(graphic, designItem));
            }
        }


        /// <summary>
        /// These hold the same pairs in opposite directions. Only AddGraphic and RemoveGraphic
        /// change them.
        /// </summary>
        private readonly Dictionary<DesignItem, IGraphic> _designItemMapGraphic;
        private readonly Dictionary<IGraphic, DesignItem> _graphicMapDesignItem;
        private readonly object _rootDesignItem;
        private readonly object _graphicModel;
    }
}
