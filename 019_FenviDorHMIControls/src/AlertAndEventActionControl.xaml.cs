/*
 * Edits one AlertAndEventAction and keeps its validation current while the user edits it. Whenever
 * the bound action is replaced, handlers move from the old action and its bit and word addresses
 * to the new ones. Each change on an address, or on the IsMacro, IsBitAddr or IsWordAddr switches,
 * re-runs the action's rules for the matching property. The handlers are removed again when the
 * enclosing window closes; root_Loaded finds that window by walking the visual tree. The control
 * also exposes its editors to the locating service and lets the user create a basic window,
 * refreshing the window list in sibling tabs.
 */
namespace FenviDor.HMI.Controls
{
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
	using System.ComponentModel;
	using FenviDor.Hmi.Window;
	using FenviDor.Hmi;
	using FenviDor.Hmi.Locating;
	using FenviDor.Hmi.Services;
	using System.Threading.Tasks;
	using System.Threading;
	using FenviDor.Asynchronous;
	using FenviDor.Hmi.Models.Configurations.AlertAndEvent;
	using FenviDor.Locating;
	using Torvoto.Obdetor.Commons.Collections;

	/// <summary>
	/// AlertAndEventActionControl.xaml 的交互逻辑
	/// </summary>
	public partial class AlertAndEventActionControl : UserControl, ILocator
	{
		public static readonly DependencyProperty AlertAndEventActionProperty =
		  DependencyProperty.Register("AlertAndEventAction", typeof(AlertAndEventAction),
		  typeof(AlertAndEventActionControl),
		  new PropertyMetadata(new PropertyChangedCallback(AlertAndEventActionCallback)));

		public AlertAndEventAction AlertAndEventAction
		{
			get { return (AlertAndEventAction)GetValue(AlertAndEventActionProperty); }
			set { SetValue(AlertAndEventActionProperty, value); }
		}

		/// <summary>
		/// Forwards replacement of the action to the instance handler, which moves the
		/// subscriptions.
		/// </summary>
		private static void AlertAndEventActionCallback(
			DependencyObject sender,
			DependencyPropertyChangedEventArgs args)
		{
			if (sender != null)
			{
				var oldValue = args.OldValue as AlertAndEventAction;
				var newValue = args.NewValue as AlertAndEventAction;

				var c = sender as AlertAndEventActionControl;

				c.OnAlertAndEventActionChanged(oldValue, newValue);
			}
		}

		/// <summary>
		/// Registered with no metadata, so these flags default to false.
		/// </summary>
		public static readonly DependencyProperty IsPrintAvailiableProperty =
			DependencyProperty.Register("IsPrintAvailiable", typeof(bool), typeof(AlertAndEventActionControl), null);

		public bool IsPrintAvailiable
		{
			get { return (bool)GetValue(IsPrintAvailiableProperty); }
			set { SetValue(IsPrintAvailiableProperty, value); }
		}

		public static readonly DependencyProperty IsEmailAvailiableProperty =
			DependencyProperty.Register("IsEmailAvailiable", typeof(bool), typeof(AlertAndEventActionControl), null);

		public bool IsEmailAvailiable
		{
			get { return (bool)GetValue(IsEmailAvailiableProperty); }
			set { SetValue(IsEmailAvailiableProperty, value); }
		}

		public static readonly DependencyProperty IsCloseWindowAvailiableProperty =
		   DependencyProperty.Register("IsCloseWindowAvailiable", typeof(bool), typeof(AlertAndEventActionControl), null);

		public bool IsCloseWindowAvailiable
		{
			get { return (bool)GetValue(IsCloseWindowAvailiableProperty); }
			set { SetValue(IsCloseWindowAvailiableProperty, value); }
		}

		private void OnAlertAndEventActionChanged(AlertAndEventAction oldValue, AlertAndEventAction newValue)
		{
			#region old
			// Handlers are attached only when both addresses exist, so detaching applies the same
			// test; an action with either address null is neither attached nor detached here.
			if (oldValue != null
				&& oldValue.BitAddress != null
				&& oldValue.WordAddress != null
				)
			{
				oldValue.PropertyChanged -=
					   new PropertyChangedEventHandler(AlertAndEventAction_PropertyChanged);

				oldValue.BitAddress.ChildChanged
					-= new EventHandler<Csla.Core.ChildChangedEventArgs>(BitAddress_ChildChanged);

				oldValue.BitAddress.PropertyChanged -=
					   new PropertyChangedEventHandler(BitAddress_PropertyChanged);

				oldValue.WordAddress.ChildChanged
					-= new EventHandler<Csla.Core.ChildChangedEventArgs>(WordAddress_ChildChanged);

				oldValue.WordAddress.PropertyChanged -=
					   new PropertyChangedEventHandler(WordAddress_PropertyChanged);
			}
			#endregion

			if (newValue != null
				&& newValue.BitAddress != null
				&& newValue.WordAddress != null
				)
			{
				newValue.PropertyChanged +=
					   new PropertyChangedEventHandler(AlertAndEventAction_PropertyChanged);

				newValue.BitAddress.ChildChanged
					+= new EventHandler<Csla.Core.ChildChangedEventArgs>(BitAddress_ChildChanged);

				newValue.BitAddress.PropertyChanged +=
					   new PropertyChangedEventHandler(BitAddress_PropertyChanged);

				newValue.WordAddress.ChildChanged
					+= new EventHandler<Csla.Core.ChildChangedEventArgs>(WordAddress_ChildChanged);

				newValue.WordAddress.PropertyChanged +=
					   new PropertyChangedEventHandler(WordAddress_PropertyChanged);
			}
		}

		/// <summary>
		/// A plain property with no change notification, so reassigning it does not update
		/// bindings; CreateBasicWindow_Click therefore sets ItemsSource by hand.
		/// </summary>
		public WindowsNumberCollection WindowsNumberList { get; set; }

		public EmailContactGroupCollection GroupSerials
		{
			get
			{
				// Fetches a new collection on every read.
				return FenviDor.HMI.Controls.EmailContactGroupCollection.Fetch();
			}
		}

		public AlertAndEventActionControl()
		{
			// Loaded before InitializeComponent so the list is already set while the XAML elements
			// are created.
			WindowsNumberList = WindowsNumberCollection.Fetch(WindowType.Basic);

			this.InitializeComponent();
		}

		#region isWindowsClose
		private Window _rootWindow;
		private void root_Loaded(object sender, RoutedEventArgs e)
		{
			// The null check keeps a repeated Loaded event from adding a second Closing handler.
			if (this._rootWindow == null)
			{
				DependencyObject parent = VisualTreeHelper.GetParent(this);

				// Walks up to the first Window; if none is found, no Closing handler is attached
				// and the subscriptions stay in place.
				while (!(parent is null))
				{
					if (parent is Window)
					{
						this._rootWindow = parent as Window;
						this._rootWindow.Closing += _rootWindow_Closing;

						return;
					}

					parent = VisualTreeHelper.GetParent(parent);
				}
			}
		}

		private void WordAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (this.AlertAndEventAction != null)
			{
				// Re-runs rules for the word address field whenever any property of the word
				// address changes.
				this.AlertAndEventAction.CheckRulesAndNotifyChanged(AlertAndEventAction.WordAddressProperty);
			}
		}

		private void BitAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (this.AlertAndEventAction != null)
			{
				this.AlertAndEventAction.CheckRulesAndNotifyChanged(AlertAndEventAction.BitAddressProperty);
			}
		}

		/// <summary>
		/// 删除地址的情况
		/// 地址的切换情况
		/// 原来有地址，但是给delete掉了
		/// 原来没有地址，现在给加了地址
		/// </summary>
		private void WordAddress_ChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
		{
			if (this.AlertAndEventAction != null)
			{
				this.AlertAndEventAction.CheckRulesAndNotifyChanged(AlertAndEventAction.WordAddressProperty);
			}
		}

		private void BitAddress_ChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
		{
			if (this.AlertAndEventAction != null)
			{
				this.AlertAndEventAction.CheckRulesAndNotifyChanged(AlertAndEventAction.BitAddressProperty);
			}
		}


		/// <summary>
		/// Maps each switch to the property it governs: toggling IsBitAddr re-checks
		/// BitAddressProperty, and IsMacro re-checks MacroIDProperty; any other property name is
		/// ignored.
		/// </summary>
		private void AlertAndEventAction_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "IsMacro")
			{
				this.AlertAndEventAction.CheckRulesAndNotifyChanged(AlertAndEventAction.MacroIDProperty);
			}

			// 地址的Data Bound的内容
			else if (e.PropertyName == "IsBitAddr")
			{
				this.AlertAndEventAction.CheckRulesAndNotifyChanged(AlertAndEventAction.BitAddressProperty);
			}
			else if (e.PropertyName == "IsWordAddr")
			{
				this.AlertAndEventAction.CheckRulesAndNotifyChanged(AlertAndEventAction.WordAddressProperty);
			}
		}

		/// <summary>
		/// Detaches from AlertAndEventAction and whichever of its addresses are still set.
		/// </summary>
		private void _rootWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Unlike OnAlertAndEventActionChanged, each address is checked on its own, so one null
			// address does not stop the other from being detached.
			var action = this.AlertAndEventAction;
			if (action != null)
			{
				action.PropertyChanged -= AlertAndEventAction_PropertyChanged;

				if (action.BitAddress != null)
				{
					action.BitAddress.ChildChanged -= BitAddress_ChildChanged;
					action.BitAddress.PropertyChanged -= BitAddress_PropertyChanged;
				}

				if (action.WordAddress != null)
				{
					action.WordAddress.ChildChanged -= WordAddress_ChildChanged;
					action.WordAddress.PropertyChanged -= WordAddress_PropertyChanged;
				}
			}

			this._rootWindow.Closing -= this._rootWindow_Closing;

			// Clearing the field lets a later Loaded event find a window and subscribe again.
			this._rootWindow = null;
		}
		#endregion

		public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
		{
			// The map from location frames to this control's editors is built inside a lambda, so
			// it is created only when the helper invokes it.
			return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () =>
			{
				return new Dictionary<IdentityLocationFrame, FrameworkElement>
				{
					{ AlertAndEventConfigLocationTable.MacroID, MacroID },
					{ AlertAndEventConfigLocationTable.BitAddress, this.address_Bit },
					{ AlertAndEventConfigLocationTable.WordAddress, this.address_Word },
					{ AlertAndEventConfigLocationTable.WindowId, this.WindowId },
					{ AlertAndEventConfigLocationTable.AttachWindowId, this.AttachWindowId }
				};
			});
		}

		private void CreateBasicWindow_Click(object sender, RoutedEventArgs e)
		{
			var guid = HmiServices.ProjectService.CurrentProject.Services.WindowService.CreateBasicWindow();
			// An empty Guid means no window was created, and nothing is refreshed.
			if (guid != Guid.Empty)
			{
				WindowsNumberList = WindowsNumberCollection.Fetch(WindowType.Basic);

				//如果添加到TabControl中时，AlertAndEventActionControl将不会随即刷新WindowId的绑定源
				//所以需要手动循环刷新
				var tabItem = (Parent as TabItem);

				//找到当前所在页签的标题，过滤掉该标题，其他页签的绑定源统统更新为新源
				var currentHeader = tabItem?.Header?.ToString();
				// The sibling refresh applies only when this control is the direct content of a
				// TabItem inside a TabControl; otherwise tab is null and only this control's list
				// is updated.
				var tab = tabItem?.Parent as TabControl;
				if (tab != null && tab.Items != null && tab.Items.Count > 0)
				{
					tab.Items.ForEach(item =>
					{
						if (item is TabItem ti && ti.Header != null)
						{
							// Tabs are told apart by header text compared without case, so any
							// other tab whose header matches the current one is skipped as well.
							if (!ti.Header.ToString().Equals(currentHeader, StringComparison.OrdinalIgnoreCase))
							{
								if (ti.Content is AlertAndEventActionControl content)
								{
									// Keeps the previous selection: the value's string form must
									// parse as a Guid, and that Guid is looked up again in the new
									// list.
									var id = content.WindowId.SelectedValue;
									content.WindowId.ItemsSource = WindowsNumberList;
									if (id != null)
									{
										content.WindowId.SelectedItem = WindowsNumberList.GetItemByKey(new Guid(id.ToString()));
									}
								}
							}
						}
					});
				}

				WindowId.ItemsSource = WindowsNumberList;
				// Finally this control switches to the new list and selects the window just
				// created.
				WindowId.SelectedItem = WindowsNumberList.GetItemByKey(guid);
			}
		}
	}
}
