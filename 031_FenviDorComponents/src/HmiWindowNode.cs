/*
 * Represents one HMI window in the components tree and carries its right-click actions: new,
 * delete, copy and properties. Nodes are made only through the static factories. Public, drop-down
 * and right-down nodes are built read-only and without a check box, while basic, keyboard and
 * system nodes can be edited. Every node shares the same selected-id list; check-box clicks toggle
 * it, and its size decides whether menu actions apply to one window or to several. Copying
 * serialises the window, gives it and every graphic inside fresh ids, carries their operation
 * records over to the new ids, then saves and registers the copy.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Torvoto.Annotations;
using Torvoto.Core;
using FenviDor.DAL;
using FenviDor.DBModel;
using FenviDor.GraphicsDesign;
using FenviDor.HMI.Window;
using FenviDor.Hmi.Window;
using FenviDor.Model;
using ICSharpCode.Core;

namespace FenviDor.Components
{
	/// <summary>
	/// 窗体节点
	/// </summary>
	public sealed class HmiWindowNode : ModelTreeNode<IWindowInformation>
	{
		/// <summary>
		/// Used to open windows and to find the window to copy by its id.
		/// </summary>
		private readonly IHmiWindowService _windowService;
		/// <summary>
		/// False for public, drop-down and right-down nodes. It hides the new, delete and copy menu
		/// items and makes Delete refuse.
		/// </summary>
		private readonly bool _canEditWindow;
		/// <summary>
		/// Shared by reference with the model and every other node, so a change made here is seen
		/// by all of them.
		/// </summary>
		private readonly List<Guid> _selectedWindows;

		/// <summary>
		/// 窗体类型。
		/// </summary>
		/// <value>
		/// The type of the window.
		/// </value>
		public WindowType WindowType { get; private set; }

		/// <summary>
		/// 构造方法
		/// </summary>
		/// <param name="windowInformation">窗体模型。</param>
		/// <param name="windowService"></param>
		/// <param name="canEditWindow"></param>
		/// <param name="selectedWindows">当前被选中窗体列表。</param>
		private HmiWindowNode([NotNull] IWindowInformation windowInformation, [NotNull] IHmiWindowService windowService, [NotNull]List<Guid> selectedWindows, bool canEditWindow = true)
		{
			if (windowInformation == null)
				throw new ArgumentNullException("windowInformation");
			if (windowService == null)
				throw new ArgumentNullException("windowService");

			Model = windowInformation;
			_windowService = windowService;
			_canEditWindow = canEditWindow;
			_selectedWindows = selectedWindows;

			// The menu items are built here and rebuilt on each right click, because IsEnabled is
			// fixed when an item is created.
			AddRightButton();
		}

		private void AddRightButton()
		{
			// Read-only nodes get only the properties item. Editable nodes get new, delete and
			// copy before it.
			if (_canEditWindow)
			{
				// 添加新窗口右键菜单
				ContextMenu.Add(new MenuNode
				{
					Action = AddNewWin,
					Caption = StringParser.Parse("${res:新建窗口}"),
					IsEnabled = !IsMultipleWindowsSelected
				});

				//添加删除右键菜单
				ContextMenu.Add(new MenuNode
				{
					Action = RemoveWin,
					Caption = StringParser.Parse("${res:删除窗口}"),
					IsEnabled = true
				});
			    // Copy, like new and properties, is disabled while more than one window is
			    // checked. Delete stays enabled because it can handle several windows.
			    ContextMenu.Add(new MenuNode
			    {
			        Action = CopyWin,
			        Caption = StringParser.Parse("${res:WindowNode_CopyeWindow}"),
			        IsEnabled = !IsMultipleWindowsSelected
			    });
            }

            //添加属性
            ContextMenu.Add(new MenuNode
			{
				Action = OpenWin,
				Caption = StringParser.Parse("${res:窗口属性}"),
				IsEnabled = !IsMultipleWindowsSelected
			});
		}

		/// <summary> 是否有多个窗体被选中。 </summary>
		private bool IsMultipleWindowsSelected
		{
			// Example: two checked ids give true. One or none give false, and actions then apply
			// to this node's window.
			get { return _selectedWindows.Count > 1; }
		}

		/// <summary> 右键-新建窗口 </summary>
		private void AddNewWin()
		{
		    // The new window takes the type of this node's window, so a keyboard node creates a
		    // keyboard window.
		    HMIWindowService.CreateWindow(Model.Settings.Type);
		}

		/// <summary> 右键-打开窗口 </summary>
		private void OpenWin()
		{
		    var id = Model.Settings.UniqueId;//修改声明方式，从模型中读取
			// Passes true here, while DoubleClick passes false for the same window id.
			_windowService.OpenOrActiveWindow(id, true);
		}

        /// <summary>
        /// 右键-复制窗口
        /// </summary>
        private void  CopyWin()
        {
            //读取操作记录
		    var keyValuePairs = OperationRecordDAL.GetAllOperationRecordComponentData();
            // First throws if no window with this id is in the list returned for true.
            var  win = _windowService.GetAllWindows(true).First(t => t.UniqueId == Model.Settings.UniqueId);
            var  winDto = win.SaveTo();
            // The copy gets its own id so it does not collide with the source window.
            winDto.UniqueId = Guid.NewGuid();
		    // Must run before saving, so that every graphic inside carries a new id and its
		    // records are queued under that id.
		    GetGropuModelDetail(winDto.Graphicses, keyValuePairs);
            // For such device types the method returns here, and no copy is written or registered.
            if (HMIWindowService.CheckIsGimpedHmiDevice(win.Type))
            {
                return;
            }
            // The DTO is wrapped as a window in the config directory for its type, then given the
            // next free window id before it is saved and registered.
            var copyWindow = HMIWindowInfo.FetchAsChild(winDto,HMIWindowService.GetConfigDir(win.Type));
		    copyWindow.Id = HMIWindowService.GetVacantWindowId(win.Type);
            copyWindow.SaveToFile();
            HMIWindowService.CopyWindow(copyWindow, true);

        }
        /// <summary>
        /// 复制Group
        /// </summary>
        /// <param name="graphicsBases"></param>
        /// <param name="recordLists"></param>
        private  void  GetGropuModelDetail(List<GraphicsBaseDto> graphicsBases, Dictionary<string, List<RecordComponentInfo>> recordLists)
        {
            // Depth first: the children of a group are renumbered and recorded before the group
            // itself. Example: a group G holding A first maps A to A', then G to G', each with its
            // records copied from the old id.
            foreach (var graphics in graphicsBases)
            {
                // The old id is taken before any change so that its records can be looked up under
                // it.
                var oldId =graphics.UniqueId;
                var  group = graphics as GroupGraphicsInfoDto;
                if (group != null)
                {
                     GetGropuModelDetail(group.Graphicses, recordLists);
                }
                else
                {
                    graphics.UniqueId = Guid.NewGuid();
                }
                graphics.UniqueId = Guid.NewGuid();
                var newIds = (graphics).UniqueId;
                // Both ids are passed as strings because the record dictionary is keyed by string.
                AddCopyInfo(oldId.ToString(), newIds.ToString(), recordLists);
               
            }
        }
        /// <summary>
        /// 操作记录赋值对象
        /// </summary>
        /// <param name="oldId"></param>
        /// <param name="newId"></param>
        /// <param name="keyValuePairs"></param>
        private void AddCopyInfo(string oldId, string newId,Dictionary<string, List<RecordComponentInfo>> keyValuePairs)
        {
            // Graphics with no record, or with a null list, add nothing.
            if (keyValuePairs.ContainsKey(oldId))
            {
                var lists = keyValuePairs[oldId];
                if (lists != null)
                {
                    // Only the first record of the list is copied.
                    var list = lists[0];
                    var operationRecordPasteInfo = new OperationRecordPasteInfo();
                    operationRecordPasteInfo.IsEnable = list.Enable;
                    operationRecordPasteInfo.IsRecordChange = list.IsRecordChanges;
                    operationRecordPasteInfo.Description = list.Description;
                    operationRecordPasteInfo.ComponentId = newId;
                    operationRecordPasteInfo.FullName = list.FullName;
                    // The paste entry keeps the source record's settings but points at the new
                    // component id.
                    OperationRecordDAL.OperationRecordPasteInfos.Add(operationRecordPasteInfo);
                }
            }
        }
	   

		/// <summary> 右键-删除窗口 </summary>
		private void RemoveWin()
		{
			// With more than one checked window, the checked set is deleted instead of this node.
			// The list is cleared only when the service reports success, so a failed delete keeps
			// the selection.
			if (IsMultipleWindowsSelected)
			{
				if (HMIWindowService.DeleteMultipleWindows(_selectedWindows))
					_selectedWindows.Clear();
			}
			else
			{
				// With zero or one checked window, this node's own window is deleted, whichever
				// window is checked, and its id is dropped from the selection.
				HMIWindowService.DeleteWindow(Model.Settings.UniqueId);
				_selectedWindows.Remove(Model.Settings.UniqueId);
			}
		}

		/// <summary>
		/// 删除节点
		/// </summary>
		public bool Delete()
		{
			// Read-only nodes refuse, so the Delete key leaves public, drop-down and right-down
			// windows in place.
			if (!_canEditWindow)
				return false;

			RemoveWin();
			return true;
		}

		/// <summary>
		/// 响应<seealso cref="TreeNode.DoubleClick"/>。
		/// </summary>
		public override void DoubleClick()
		{
			base.DoubleClick();
            var id = Model.Settings.UniqueId;//修改声明方式，从模型中读取
            // Runs after the base handler and opens or activates the window with false, unlike the
            // properties item.
            _windowService.OpenOrActiveWindow(id, false);
		}

		/// <summary>
		/// 响应<seealso cref="TreeNode.Click"/>。
		/// </summary>
		public override void Click()
		{
		}

		/// <summary>
		/// 响应了<seealso cref="ICheckableNode.CheckBoxClick"/>。
		/// </summary>
		public override void CheckBoxClick()
		{
			var windowGuid = Model.Settings.UniqueId;
			// Toggles membership: a first click adds the id and a second removes it, so this path
			// never adds a duplicate.
			if (!_selectedWindows.Contains(windowGuid)) _selectedWindows.Add(windowGuid);
			else _selectedWindows.Remove(windowGuid);
		}

		/// <summary>
		/// 响应重写的 <see cref="TreeNode.RightClick"/>
		/// </summary>
		public override void RightClick()
		{
			// Clearing first keeps the items built in the constructor from being doubled.
			ContextMenu.Clear();
			AddRightButton();
		}

		/// <summary>
		/// 创建代表下弹窗的视图节点。
		/// </summary>
		/// <param name="windowInformation">下弹窗模型。</param>
		/// <param name="windowService"></param>
		/// <param name="selectedWindows">当前被选中的窗体列表</param>
		/// <returns>下弹窗视图节点。</returns>
		[NotNull]
		public static HmiWindowNode CreateDropDownWindowNode([NotNull] IWindowInformation windowInformation, [NotNull] IHmiWindowService windowService, [NotNull] List<Guid> selectedWindows)
		{
			// Built with canEditWindow false and no check box, so it never enters the selection
			// and offers only the properties item.
			return new HmiWindowNode(windowInformation, windowService, selectedWindows, false)
			{
				ShowIcon = true,
				IconHeight = 16d,
				IconWidth = 16d,
				IconKey = "Icon.FenviDor.DropDownHMIWindow",
				WindowType = WindowType.DropDown,
				ShowCheckbox = false
			};
		}

        /// <summary>
        /// 创建代表右弹窗的视图节点。
        /// </summary>
        /// <param name="windowInformation">右弹窗模型。</param>
        /// <param name="windowService"></param>
        /// <param name="selectedWindows">当前被选中的窗体列表</param>
        /// <returns>右弹窗视图节点。</returns>
        [NotNull]
        public static HmiWindowNode CreateRightDownWindowNode([NotNull] IWindowInformation windowInformation, [NotNull] IHmiWindowService windowService, [NotNull] List<Guid> selectedWindows)
        {
            // Same as the drop-down factory, including the icon, but tagged RightDown so the
            // model's handler can find it.
            return new HmiWindowNode(windowInformation, windowService, selectedWindows, false)
            {
                ShowIcon = true,
                IconHeight = 16d,
                IconWidth = 16d,
                IconKey = "Icon.FenviDor.DropDownHMIWindow",
                WindowType = WindowType.RightDown,
                ShowCheckbox = false
            };
        }

        /// <summary>
        /// 创建代表公共窗体的视图节点。
        /// </summary>
        /// <param name="windowInformation">窗体模型。</param>
        /// <param name="windowService"></param>
        /// <param name="selectedWindows">当前被选中的窗体列表</param>
        /// <returns>公共窗体视图节点。</returns>
        [NotNull]
		public static HmiWindowNode CreatePublicWindowNode([NotNull] IWindowInformation windowInformation, [NotNull] IHmiWindowService windowService, [NotNull] List<Guid> selectedWindows)
		{
			return new HmiWindowNode(windowInformation, windowService, selectedWindows, false)
			{
				ShowIcon = true,
				IconHeight = 16d,
				IconWidth = 16d,
				IconKey = "Icon.FenviDor.PublicHMIWindow",
				WindowType = WindowType.Public,
				ShowCheckbox = false
			};
		}

		/// <summary>
		/// 创建代表组态窗体的节点。
		/// </summary>
		/// <param name="windowInformation">组态窗体模型。</param>
		/// <param name="windowService"></param>
		/// <param name="selectedWindows">当前被选中的窗体列表</param>
		/// <returns>组态窗体视图节点。</returns>
		[NotNull]
		public static HmiWindowNode CreateBasicWindowNode([NotNull] IWindowInformation windowInformation, [NotNull] IHmiWindowService windowService, [NotNull] List<Guid> selectedWindows)
		{
			// Editable by default, and unlike the read-only factories it does not set ShowCheckbox
			// to false.
			return new HmiWindowNode(windowInformation, windowService, selectedWindows)
			{
				ShowIcon = true,
				IconHeight = 16d,
				IconWidth = 16d,
				IconKey = "Icon.FenviDor.BasicHMIWindow",
				WindowType = WindowType.Basic
			};
		}

		/// <summary>
		/// 创建代表键盘窗体的节点。
		/// </summary>
		/// <param name="windowInformation">键盘窗体模型。</param>
		/// <param name="windowService"></param>
		/// <param name="selectedWindows">当前被选中的窗体列表</param>
		/// <returns>键盘窗体视图节点。</returns>
		[NotNull]
		public static HmiWindowNode CreateKeyboardWindowNode([NotNull] IWindowInformation windowInformation, [NotNull] IHmiWindowService windowService, [NotNull] List<Guid> selectedWindows)
		{
			return new HmiWindowNode(windowInformation, windowService, selectedWindows)
			{
				ShowIcon = true,
				IconHeight = 16d,
				IconWidth = 16d,
				IconKey = "Icon.FenviDor.KeyboardHMIWindow",
				WindowType = WindowType.Keyboard
			};
		}

		/// <summary>
		/// 创建代表系统窗体的节点。
		/// </summary>
		/// <param name="windowInformation">系统窗体模型。</param>
		/// <param name="windowService"></param>
		/// <param name="selectedWindows">当前被选中的窗体列表</param>
		/// <returns>系统窗体视图节点。</returns>
		[NotNull]
		public static HmiWindowNode CreateSystemWindowNode([NotNull] IWindowInformation windowInformation, [NotNull] IHmiWindowService windowService, [NotNull] List<Guid> selectedWindows)
		{
			return new HmiWindowNode(windowInformation, windowService, selectedWindows)
			{
				ShowIcon = true,
				IconHeight = 16d,
				IconWidth = 16d,
				IconKey = "Icon.FenviDor.SystemHMIWindow",
				WindowType = WindowType.System
			};
		}
	}
}
