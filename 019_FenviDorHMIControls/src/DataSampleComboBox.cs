/*
 * A templated picker that keeps one data-sample choice the same in three places: the
 * SelectedDataSampleInfo object, its Id in SelectedDataSample, and the SelectedItem of the
 * PART_Combo ComboBox. OnApplyTemplate wires up the combo and subscribes to project load and close
 * and to the current data-sample config's saved event. RefreshItems then copies the config's
 * DataSampleInfos into DataSamples and the combo. When the list is non-empty and the wanted Id is
 * not in it, the selection falls back to the last item. Two reentrancy flags stop the two
 * property-changed callbacks from bouncing into each other while they set each other's values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Services;
using FenviDor.WeakEventManagers;
using FenviDor.Project;
using FenviDor.Hmi.Models.Components;

namespace FenviDor.HMI.Controls
{
	/// <summary>
	/// Description of DataSampleComboBox.
	/// </summary>
	public class DataSampleComboBox : Control, IWeakEventListener
	{
		public DataSampleComboBox()
		{
			// Each instance binds the routed OpenSettingsCommand to its own handler, so the
			// command only acts when it is routed through this control.
			this.CommandBindings.Add(
				new CommandBinding(
					OpenSettingsCommand,
					OnOpenSettingsCommandExecuted));
		}

		static DataSampleComboBox()
		{
			FrameworkElement
				.DefaultStyleKeyProperty
				.OverrideMetadata(typeof(DataSampleComboBox),
				                  new FrameworkPropertyMetadata(typeof(DataSampleComboBox)));
		}

		/// <summary>
		/// Only RefreshItems fills this property. While it is null, both selection callbacks return
		/// early, so a selection set before the items load is reconciled only by RefreshItems.
		/// </summary>
		public static readonly DependencyProperty DataSamplesProperty =
			DependencyProperty.Register(
				"DataSamples",
				typeof(IEnumerable<DataSampleInfo>),
				typeof(DataSampleComboBox),
				new UIPropertyMetadata(null));

		public IEnumerable<DataSampleInfo> DataSamples {
			get { return (IEnumerable<DataSampleInfo>)GetValue(DataSamplesProperty); }
			set { SetValue(DataSamplesProperty, value); }
		}


		public static readonly DependencyProperty SelectedDataSampleInfoProperty =
			DependencyProperty.Register(
				"SelectedDataSampleInfo",
				typeof(DataSampleInfo),
				typeof(DataSampleComboBox),
				new FrameworkPropertyMetadata(
					null,
					FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
					OnSelectedDataSampleInfoPropertyChanged));

		public static readonly DependencyProperty SelectedDataSampleProperty =
			DependencyProperty.Register(
				"SelectedDataSample",
				typeof(Guid),
				typeof(DataSampleComboBox),
				new FrameworkPropertyMetadata(
					Guid.Empty,
					FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
					OnSelectedDataSamplePropertyChanged));

		public Guid SelectedDataSample {
			get { return (Guid)GetValue(SelectedDataSampleProperty); }
			set { SetValue(SelectedDataSampleProperty, value); }
		}

		public DataSampleInfo SelectedDataSampleInfo {
			get { return (DataSampleInfo)GetValue(SelectedDataSampleInfoProperty); }
			set { SetValue(SelectedDataSampleInfoProperty, value); }
		}

		public static ICommand OpenSettingsCommand = new RoutedCommand("OpenSettingsCommand",
		                                                                 typeof(DataSampleComboBox));

		static readonly Guid SettingsServiceId = new Guid("3872b68c-2e31-4cd0-9c56-6718b7835ce6");

		ComboBox combo;
		
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			// The combo gets the current selection before SelectionChanged is hooked up, so this
			// first assignment does not echo back through OnComboBoxSelectionChanged.
			combo = GetTemplateChild("PART_Combo") as ComboBox;
			combo.SetCurrentValue(Selector.SelectedItemProperty, SelectedDataSampleInfo);
			
			combo.SelectionChanged += OnComboBoxSelectionChanged;
			
			FenviDor.Project.ProjectLoadedWeakEventManager.AddListener(this);
			FenviDor.Project.ProjectClosedWeakEventManager.AddListener(this);
			
			// In design mode the weak project listeners are still added, but the config is not
			// subscribed and no items are loaded.
			if (DesignTimeHelper.IsInDesignMode) {
				return;
			}
			
			ListenToDataSampleConfig();

			RefreshItems();
		}

		/// <summary>
		/// Holds the config instance that is already subscribed. It is compared by reference, so
		/// loading a project with the same config again does not add a second saved listener.
		/// </summary>
		object subscribedDataSampleConfig;

		void ListenToDataSampleConfig()
		{
			var config = FsProjectService.CurrentProject?.HMIConfigInfo?.DataSampleConfigInfo;
			if (config != null && !ReferenceEquals(config, subscribedDataSampleConfig))
			{
				subscribedDataSampleConfig = config;
				SavedEventManager.AddListener(config, this);
			}
		}

		/// <summary>
		/// Returning true tells the manager the event was handled. A save reloads the items. A
		/// project load may bring a new config, so it subscribes first and then reloads. A close is
		/// acknowledged and changes nothing. Any other manager gets false.
		/// </summary>
		public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
		{
			if(managerType == typeof(SavedEventManager))
			{
				RefreshItems();
			}
			else if(managerType == typeof(ProjectLoadedWeakEventManager))
			{
				ListenToDataSampleConfig();
				RefreshItems();
			}
			else if(managerType == typeof(ProjectClosedWeakEventManager))
			{
			}
			else
			{
				return false;
			}
			
			return true;
		}
		
		bool isSelectedDataSampleChanging;
		bool isSelectedDataSampleInfoChanging;
		
		static void OnSelectedDataSampleInfoPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var newVal = e.NewValue as DataSampleInfo;

			var c = (DataSampleComboBox)d;

			if (c.DataSamples == null)
			{
				return;
			}

			// This flag is set while the callback writes SelectedDataSample and the combo's
			// SelectedItem. The nested calls that come back from the Guid callback and from
			// SelectionChanged land here and return.
			if (c.isSelectedDataSampleInfoChanging)
			{
				return;
			}
			
			c.isSelectedDataSampleInfoChanging = true;
			
			try
			{
				// Example: with items [A,B,C], a new value of null, or of D with an Id not in the
				// list, snaps to C, and C's Id goes to SelectedDataSample. A value of B keeps B
				// and writes B.Id. With an empty list, a non-null value is passed through as is.
				var info = c.DataSamples.LastOrDefault();

				if (info != null)
				{
					if (newVal == null || !c.DataSamples.Any(x => x.Id == newVal.Id))
					{
						c.SetCurrentValue(SelectedDataSampleInfoProperty, info);
						c.SetCurrentValue(SelectedDataSampleProperty, info.Id);

						if (c.combo != null)
						{
							c.combo.SetCurrentValue(Selector.SelectedItemProperty, info);
						}
						return;
					}
				}

				if (newVal != null)
				{
					c.SetCurrentValue(SelectedDataSampleProperty, newVal.Id);

					if (c.combo != null)
					{
						c.combo.SetCurrentValue(Selector.SelectedItemProperty, newVal);
					}
				}
				
			}
			finally
			{
				c.isSelectedDataSampleInfoChanging = false;
			}
			
		}
		
		static void OnSelectedDataSamplePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var newVal = (Guid)e.NewValue;

			var c = (DataSampleComboBox)d;

			if (c.DataSamples == null)
			{
				return;
			}
			
			// The Guid callback also stands down while the info callback runs, because that
			// callback is already setting the Guid it wants.
			if (c.isSelectedDataSampleChanging || c.isSelectedDataSampleInfoChanging)
			{
				return;
			}
			
			c.isSelectedDataSampleChanging = true;
			
			try
			{
				var firstTempInfo = c.DataSamples.LastOrDefault();

				var selectedInfo =
					c.DataSamples.FirstOrDefault(x => x.Id == newVal);

				// An unknown Guid, including Guid.Empty, falls back to the last item when the list
				// is non-empty; with an empty list the Guid is left as it is. Setting the info
				// here re-enters the info callback, which finds the item and writes the same Id,
				// so nothing changes further.
				if (firstTempInfo != null && selectedInfo == null)
				{
					c.SetCurrentValue(SelectedDataSampleProperty, firstTempInfo.Id);
					c.SetCurrentValue(SelectedDataSampleInfoProperty, firstTempInfo);

					if (c.combo != null)
					{
						c.combo.SetCurrentValue(Selector.SelectedItemProperty, firstTempInfo);
					}
				}
				else if (selectedInfo != null)
				{
					c.SetCurrentValue(SelectedDataSampleInfoProperty, selectedInfo);

					if (c.combo != null)
					{
						c.combo.SetCurrentValue(Selector.SelectedItemProperty, selectedInfo);
					}
				}
				
			}
			finally
			{
				c.isSelectedDataSampleChanging = false;
			}

			
		}

		void OnComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Only the first added item is used. A selection change that only removes items leaves
			// both properties as they were.
			if (e.AddedItems.Count > 0)
			{
				var newVal = e.AddedItems[0];

				
				// This goes through the info callback, which also brings SelectedDataSample into
				// line.
				this.SetCurrentValue(SelectedDataSampleInfoProperty, newVal);
			}
		}

		void OnOpenSettingsCommandExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			// The binding lives on this control, so the sender is normally this control; any other
			// sender passes Guid.Empty.
			var id = (sender as DataSampleComboBox)?.SelectedDataSample ?? Guid.Empty;
			
			if(HmiServices.ProjectService.CurrentProject != null)
			{
				// Assigning the Guid returned by the service runs the Guid callback, which selects
				// the matching item or the last one.
				SelectedDataSample = HmiServices.ProjectService.CurrentProject.Services.DataSampleService.GetSelectedDataSampleInfoGuid(id);
			}
			
			// The command is marked handled even when no project is open and nothing changes.
			e.Handled = true;
		}

		bool RefreshItems()
		{
			DataSampleInfo[] tempInfos;

			try
			{
				// A null anywhere in this chain throws, and the catch returns false with the items
				// and selection untouched. ToArray takes a snapshot of the collection.
				tempInfos = FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo.DataSampleInfos.ToArray();
			}
			catch (NullReferenceException)
			{
				return false;
			}
			
			// The info's Id is preferred. The plain Guid is used as a fallback, so a selection set
			// before the items existed is kept.
			var current = SelectedDataSampleInfo == null ? SelectedDataSample : SelectedDataSampleInfo.Id;

			DataSampleInfo selectedTempInfo = null;

			// DataSamples is written before any lookup, so the callbacks started below see the new
			// list and not null.
			SetCurrentValue(DataSamplesProperty, tempInfos);
			combo.SetCurrentValue(ItemsControl.ItemsSourceProperty, tempInfos);

			if (current != default(Guid))
			{
				selectedTempInfo = DataSamples.FirstOrDefault(x => x.Id == current);
			}

			var firstTempInfo = DataSamples.LastOrDefault();

			// This branch runs whenever the list is non-empty. Example: with [A,B,C], current B.Id
			// selects B, while Guid.Empty or an unknown Id selects C.
			if ((firstTempInfo != null && selectedTempInfo == null) || selectedTempInfo != null)
			{
				selectedTempInfo = selectedTempInfo ?? firstTempInfo;
				SetCurrentValue(SelectedDataSampleInfoProperty, selectedTempInfo);
				
				combo.SetCurrentValue(Selector.SelectedItemProperty, selectedTempInfo);
			}
			
			return true;
		}
	}
}
