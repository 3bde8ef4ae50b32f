/*
 * Builds and maintains the root of the components tree for one loaded project: a startup node, the
 * public window node, optional drop-down and right-down window nodes, and the basic, keyboard and
 * system window groups. One list of checked window ids is created here and handed to every window
 * node, so check-box toggles and multi-window deletes all see the same selection. When the window
 * manager reports a new drop-down or right-down window, the matching node is swapped in place.
 * Dispose must be called to detach those two handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using Torvoto.Model;
using FenviDor.Hmi.Window;

namespace FenviDor.Components
{
	/// <summary>
	/// 组件浏览器模型
	/// </summary>
	public class ComponentsBrowserModel : PropertyChangedBase,IDisposable
	{
		readonly IHmiWindowService _windowService;
		/// <summary>
		/// Ids of windows whose check box is ticked. The list is owned here, shared by reference
		/// with every node and never replaced.
		/// </summary>
		readonly List<Guid> _selectedWindows;

		private ComponentsNode _componentsNode;
		/// <summary> 组件根节点 </summary>
		public ComponentsNode ComponentsNode
		{
			get { return _componentsNode; }
			private set 
			{ 
				_componentsNode = value;
				NotifyOfPropertyChange("ComponentsNode");
			}
		}

		/// <summary>
		/// 组件浏览器模型的构造函数.
		/// </summary>
		public ComponentsBrowserModel([NotNull] IHmiWindowService windowService)
		{
			if (windowService == null)
				throw new ArgumentNullException("windowService");

			_windowService = windowService;
			_selectedWindows = new List<Guid>();

			var windowManager = windowService.WindowManager;

			//只有项目加载后才会回到该构造函数.
			var componentsNode = new ComponentsNode();

			//按顺序添加，就不用 set 了
			componentsNode.AddChild(new StartupNode());
			// The public window node is always created, unlike the drop-down and right-down nodes,
			// which are added only when such a window exists.
			componentsNode.AddChild(HmiWindowNode.CreatePublicWindowNode(windowManager.PublicWindow, windowService, _selectedWindows));
			this.ComponentsNode = componentsNode;

			var dropDownWindow = windowManager.DropDownWindow;
			if (dropDownWindow != null)
			{
				componentsNode.AddChild(HmiWindowNode.CreateDropDownWindowNode(dropDownWindow, windowService,
					_selectedWindows));
			}
			// Subscribed even when no drop-down window exists yet, so one added later still gets a
			// node. Dispose removes this handler.
			windowManager.DropDownWindowChanged += WindowManagerOnDropDownWindowChanged;

		    var rightDownWindow = windowManager.RightDownWindow;
		    if (rightDownWindow != null)
		    {
		        componentsNode.AddChild(HmiWindowNode.CreateRightDownWindowNode(rightDownWindow, windowService,
		            _selectedWindows));
		    }
		    windowManager.RightDownWindowChanged += WindowManagerOnRightDownWindowChanged;


            // Only the basic group starts expanded.
            componentsNode.AddChild(new RootBasicWindowNode(windowService, _selectedWindows) {IsExpanded = true});
            componentsNode.AddChild(new RootKeyboardWindowNode(windowService, _selectedWindows));
			componentsNode.AddChild(new RootSystemWindowNode(windowService, _selectedWindows));
		}

	    private void WindowManagerOnDropDownWindowChanged(object sender,
	        DropDownWindowChangedEventArgs e)
	    {
	        // Any existing drop-down node is removed, then the new one is inserted at index 2,
	        // just after the startup node (0) and the public node (1). A null window leaves no
	        // drop-down node.
	        var firstOrDefault = ComponentsNode.Children.OfType<HmiWindowNode>()
	            .FirstOrDefault(t => t.WindowType == WindowType.DropDown);

			if (firstOrDefault != null)
				ComponentsNode.RemoveChild(firstOrDefault);

			var window = e.Window;
			if (window != null)
				ComponentsNode.InsertChild(2, HmiWindowNode.CreateDropDownWindowNode(window, _windowService, _selectedWindows));
		}

        private void WindowManagerOnRightDownWindowChanged(object sender,
            RightDownWindowChangedEventArgs e)
        {
            // Same swap as the drop-down handler: the old right-down node is dropped and the new
            // one, if any, goes to index 2, directly after the public node.
            var firstOrDefault = ComponentsNode.Children.OfType<HmiWindowNode>()
                .FirstOrDefault(t => t.WindowType == WindowType.RightDown);

            if (firstOrDefault != null)
                ComponentsNode.RemoveChild(firstOrDefault);
            var window = e.Window;
            if (window != null)
                ComponentsNode.InsertChild(2, HmiWindowNode.CreateRightDownWindowNode(window, _windowService, _selectedWindows));
        }

        public void Dispose()
	    {
	        // Unsubscribing keeps a discarded model from reacting to later window changes.
	        _windowService.WindowManager.DropDownWindowChanged -= WindowManagerOnDropDownWindowChanged;
	        _windowService.WindowManager.RightDownWindowChanged -= WindowManagerOnRightDownWindowChanged;
	    }
	}
}
