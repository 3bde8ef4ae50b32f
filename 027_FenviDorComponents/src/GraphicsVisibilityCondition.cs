/*
 * A templated control that edits the GraphicsVisibilityInfo object held in its own dependency
 * property. When the template is applied, it looks up its named parts and binds each one it finds
 * to a member of that object. Three boolean flags drive check boxes and decide whether the level
 * editor, the permission editor or the condition grid is visible, together with their status
 * indicators. Locate lets a locating request reach the condition grid, permission combo box or
 * level combo box once the view has loaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Hmi;
using FenviDor.HMI.Controls;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses;
using FenviDor.Locating;
using GraphicsVisibilityConditionSetting = FenviDor.Hmi.Models.Components.Graphicses.GraphicsVisibilityConditionSetting;

namespace FenviDor.Components
{
	/// <summary>
	/// Every part is optional: OnApplyTemplate casts each one with as, and DataBind skips any that
	/// is null.
	/// </summary>
	[TemplatePart(Name = "PART_UserLevelControl", Type = typeof(CheckBox))]
	[TemplatePart(Name = "PART_UserPrivilegeControl", Type = typeof(CheckBox))]
	[TemplatePart(Name = "PART_ControlLogic", Type = typeof(CheckBox))]
	[TemplatePart(Name = "PART_ConditionGrid", Type = typeof(ConditionGrid))]
	[TemplatePart(Name = "PART_CollcetionStatus", Type = typeof(Csla.Xaml.PropertyStatus))]
	[TemplatePart(Name = "PART_LevelUpDown_Label", Type = typeof(Label))]
	[TemplatePart(Name = "PART_LevelUpDown", Type = typeof(UserLevelComboBox))]
	[TemplatePart(Name = "PART_PrivilegeUpDown_Label", Type = typeof(Label))]
	[TemplatePart(Name = "PART_PrivilegeUpDown", Type = typeof(UserPermissionComboBox))]
	[TemplatePart(Name = "PART_UserPermissionStatus", Type = typeof(Csla.Xaml.PropertyStatus))]
	public class GraphicsVisibilityCondition : Control, ILocator
	{
		/// <summary>
		/// These stay null until OnApplyTemplate runs, and also when the template lacks the part or
		/// gives it another type.
		/// </summary>
		CheckBox userLevelControl;
		CheckBox userPrivilegeControl;
		CheckBox controlLogic;
		ConditionGrid conditionGrid;
		Csla.Xaml.PropertyStatus collcetionStatus;
		Label labelLevelUpDown;
		UserLevelComboBox levelUpDown;
		Label labelPrivilegeUpDown;
		UserPermissionComboBox privilegeUpDown;
		Csla.Xaml.PropertyStatus userPermissionStatus;
		Csla.Xaml.PropertyStatus userLevelStatus;

		/// <summary>
		/// One static converter is shared by all instances and turns each boolean flag into a
		/// Visibility value.
		/// </summary>
		static BooleanVisibilityConverter booleanToVisibilityConverter = new BooleanVisibilityConverter();

		/// <summary>
		/// Overriding the default style key makes WPF take the template from the theme style keyed
		/// by this type; that template supplies the parts.
		/// </summary>
		static GraphicsVisibilityCondition()
		{
			// Registered without metadata, so the default value is null and no change callback
			// exists; the bindings follow a new value only through their paths.
			GraphicsVisibilityInfoProperty = DependencyProperty.Register("GraphicsVisibilityInfo", typeof(GraphicsVisibilityInfo),
					typeof(GraphicsVisibilityCondition));
			DefaultStyleKeyProperty.OverrideMetadata(
				typeof(GraphicsVisibilityCondition), new FrameworkPropertyMetadata(typeof(GraphicsVisibilityCondition)));
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// In the designer no parts are fetched and no bindings are made.
			if (DesignerProperties.GetIsInDesignMode(this))
				{ return; }

			// The as casts give null for a missing or wrongly typed part instead of throwing.
			userLevelControl = GetTemplateChild("PART_UserLevelControl") as CheckBox;
			userPrivilegeControl = GetTemplateChild("PART_UserPrivilegeControl") as CheckBox;
			controlLogic = GetTemplateChild("PART_ControlLogic") as CheckBox;
			conditionGrid = GetTemplateChild("PART_ConditionGrid") as ConditionGrid;
			collcetionStatus = GetTemplateChild("PART_CollcetionStatus") as Csla.Xaml.PropertyStatus;
			labelLevelUpDown = GetTemplateChild("PART_LevelUpDown_Label") as Label;
			levelUpDown = GetTemplateChild("PART_LevelUpDown") as UserLevelComboBox;
			labelPrivilegeUpDown = GetTemplateChild("PART_PrivilegeUpDown_Label") as Label;
			privilegeUpDown = GetTemplateChild("PART_PrivilegeUpDown") as UserPermissionComboBox;
			userPermissionStatus = GetTemplateChild("PART_UserPermissionStatus") as Csla.Xaml.PropertyStatus;
			userLevelStatus = GetTemplateChild("PART_UserLevelStatus") as Csla.Xaml.PropertyStatus;

			// Binding runs after every part has been looked up, and it runs again each time the
			// template is re-applied.
			DataBind();
		}

		/// <summary>
		/// Each part found is bound through a path that starts at GraphicsVisibilityInfo on this
		/// control. Each flag controls a group of parts; for example, IsControlUserLevel set to
		/// false hides the level label, the level combo box and the level status together.
		/// </summary>
		void DataBind()
		{
			if (userLevelControl != null)
			{
				// No mode or converter is passed, so the check box binds to the flag directly.
				this.BindingDataSourceAndUiElement(this, "GraphicsVisibilityInfo.IsControlUserLevel",
					userLevelControl, CheckBox.IsCheckedProperty);
			}

			if (userPrivilegeControl != null)
			{
				this.BindingDataSourceAndUiElement(this, "GraphicsVisibilityInfo.IsControlUserPermission",
					userPrivilegeControl, CheckBox.IsCheckedProperty);
			}

			if (controlLogic != null)
			{
				this.BindingDataSourceAndUiElement(this, "GraphicsVisibilityInfo.IsControlLogic",
					controlLogic, CheckBox.IsCheckedProperty);
			}

			if (labelLevelUpDown != null)
			{
				// OneWay with the converter: the flag decides visibility, and the label never
				// writes back.
				this.BindingDataSourceAndUiElement(this, "GraphicsVisibilityInfo.IsControlUserLevel",
					labelLevelUpDown, VisibilityProperty, BindingMode.OneWay, booleanToVisibilityConverter);
			}

			if (levelUpDown != null)
			{
				this.BindingDataSourceAndUiElement(this, "GraphicsVisibilityInfo.IsControlUserLevel",
					levelUpDown, VisibilityProperty, BindingMode.OneWay, booleanToVisibilityConverter);

				// The combo box's selected level is bound to MinEnableLevel with no mode argument.
				this.BindingDataSourceAndUiElement(this, "GraphicsVisibilityInfo.MinEnableLevel",
					levelUpDown, UserLevelComboBox.SelectedUserLevelProperty);
			}

			if (labelPrivilegeUpDown != null)
			{
				this.BindingDataSourceAndUiElement(this, "GraphicsVisibilityInfo.IsControlUserPermission",
					labelPrivilegeUpDown, VisibilityProperty, BindingMode.OneWay, booleanToVisibilityConverter);
			}

			if (privilegeUpDown != null)
			{
				this.BindingDataSourceAndUiElement(this, "GraphicsVisibilityInfo.IsControlUserPermission",
					privilegeUpDown, VisibilityProperty, BindingMode.OneWay, booleanToVisibilityConverter);

				// The permission combo box's selection is bound to SelectedPermission with no mode
				// argument.
				this.BindingDataSourceAndUiElement(this, "GraphicsVisibilityInfo.SelectedPermission",
					privilegeUpDown, UserPermissionComboBox.SelectedUserPermissionProperty);
			}

			if (conditionGrid != null)
			{
				this.BindingDataSourceAndUiElement(this, "GraphicsVisibilityInfo.IsControlLogic",
					conditionGrid, VisibilityProperty, BindingMode.OneWay, booleanToVisibilityConverter);

				// The grid receives the collection reference one way, so a replacement collection
				// is never written back through this binding.
				this.BindingDataSourceAndUiElement(this, "GraphicsVisibilityInfo.ConditionCollection",
					conditionGrid, ConditionGrid.GraphicsVisibilityConditionCollectionProperty, BindingMode.OneWay);
			}

			if (collcetionStatus != null)
			{
				this.BindingDataSourceAndUiElement(this, "GraphicsVisibilityInfo.IsControlLogic",
					collcetionStatus, VisibilityProperty, BindingMode.OneWay, booleanToVisibilityConverter);

				// The status indicator's Property is pointed at the same collection value that the
				// grid shows.
				this.BindingDataSourceAndUiElement(this, "GraphicsVisibilityInfo.ConditionCollection",
					collcetionStatus, Csla.Xaml.PropertyStatus.PropertyProperty, BindingMode.OneWay);
			}

			if (userLevelStatus != null)
			{
				this.BindingDataSourceAndUiElement(this, "GraphicsVisibilityInfo.IsControlUserLevel",
					userLevelStatus, VisibilityProperty, BindingMode.OneWay, booleanToVisibilityConverter);
				
				this.BindingDataSourceAndUiElement(this, "GraphicsVisibilityInfo.MinEnableLevel",
					userLevelStatus, Csla.Xaml.PropertyStatus.PropertyProperty, BindingMode.OneWay);
			}

			if (userPermissionStatus != null)
			{
				this.BindingDataSourceAndUiElement(this, "GraphicsVisibilityInfo.IsControlUserPermission",
					userPermissionStatus, VisibilityProperty, BindingMode.OneWay, booleanToVisibilityConverter);

				this.BindingDataSourceAndUiElement(this, "GraphicsVisibilityInfo.SelectedPermission",
					userPermissionStatus, Csla.Xaml.PropertyStatus.PropertyProperty, BindingMode.OneWay);
			}
		}

		#region ILocator Members

		/// <summary>
		/// Locate passes this control as the view and a factory for the frame-to-element map.
		/// Because the lambda reads the part fields only when it is invoked, it sees the parts
		/// resolved by the template at that moment rather than at the time of the call.
		/// </summary>
		public System.Threading.Tasks.Task Locate(LocatingContext locatingContext,
			System.Threading.CancellationToken token, Action<Asynchronous.Error> errorCallback)
		{
			// Null arguments throw synchronously instead of producing a faulted task.
			if (locatingContext == null) { throw new ArgumentNullException("locatingContext"); }
			if (errorCallback == null) { throw new ArgumentNullException("errorCallback"); }

			// Any other exception raised while starting the locate is returned as a task through
			// FromResult rather than propagating.
			try
			{
				return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this,
					() => new Dictionary<IdentityLocationFrame, FrameworkElement>
				   {
					   { GraphicsVisibilityConditionSetting.GraphicsVisibilityLocationTable.ControlLogic, conditionGrid },
					   { GraphicsVisibilityConditionSetting.GraphicsVisibilityLocationTable.CheckUserPermission, privilegeUpDown },
					   { GraphicsVisibilityConditionSetting.GraphicsVisibilityLocationTable.UserLevel, levelUpDown }
				   }
				);
			}
			catch (Exception e) { return e.FromResult(); }
		}

		#endregion

		#region Dependency Properties


		/// <summary>
		/// The binding paths in DataBind resolve through this property.
		/// </summary>
		public GraphicsVisibilityInfo GraphicsVisibilityInfo
		{
			get { return (GraphicsVisibilityInfo)GetValue(GraphicsVisibilityInfoProperty); }
			set { SetValue(GraphicsVisibilityInfoProperty, value); }
		}

		public static readonly DependencyProperty GraphicsVisibilityInfoProperty;

		#endregion
	}
}
