/*
 * Designer command that shifts the selected items one unit left. ExecuteCommand reads the
 * selection from the context's ItemSelectionHelper and runs a new MoveLeftCommand over it through
 * the OffsetItemsOperation base. CanExecuteCommand instead asks the SelectionLockMonitor whether
 * unlocked items exist. The Default variants pass the designer's current context into these same
 * paths, so they throw ArgumentNullException when no context is current.
 */
using System;
using System.Windows;
using ICSharpCode.WpfDesign;
using System.Runtime;
using FenviDor.GraphicsDesigner;
using DesignerLockMonitoring;

internal class MoveLeftCommand : OffsetItemsOperation
{
	public static void ExecuteCommand(object context, object parameter)
	{
		if (context == null)
			throw new ArgumentNullException("context");
		// The helpers take and return object and cast internally, so a context that is not a
		// DesignContext fails here with InvalidCastException.
		MoveLeftCommand.RunOperation(new MoveLeftCommand(((ItemSelectionHelper)MoveLeftCommand.GetDesignServiceContainer(MoveLeftCommand.GetServices(context)))
			.GetSelectedItems()));
	}
	public static bool CanExecuteCommand(object context, object parameter)
	{
		if (context == null)
			throw new ArgumentNullException("context");
		// The command is enabled only while the monitor reports unlocked items, whatever the
		// parameter is.
		return MoveLeftCommand.CanExecuteOn(MoveLeftCommand.GetGraphicsService(MoveLeftCommand
				.GetServices(context)));
	}
	public static void ExecuteDefault()
	{
		ExecuteWithContext(MoveLeftCommand.GetCurrentContext(), null);
	}
	public static bool CanExecuteDefault()
	{
		return CanExecuteWithContext(MoveLeftCommand.GetCurrentContext(), null);
	}
	public MoveLeftCommand(global::System.Collections.Generic.ICollection<global::ICSharpCode.WpfDesign.DesignItem>
			items) : base(items)
	{
	}

	public MoveLeftCommand(DesignItem item) : base(item)
	{
	}
	protected override string GetTitle()
	{
		return "${res:左移一格}";
	}

	/// <summary>
	/// The same offset is returned for every placement, so each item moves -1 in X and 0 in Y
	/// regardless of its size or position.
	/// </summary>
	protected override Vector GetMoveOffset(PlacementInformation placement)
	{
		return new Vector(-1.0, 0.0);
	}
	internal static object GetServices(object context)
	{
		return ((DesignContext)context).Services;
	}
	internal static object GetDesignServiceContainer(object services)
	{
		return ServiceContainerExtension.GetItemSelectionHelper((global::System.IServiceProvider)services);
	}
	/// <summary>
	/// The operation object must be an OffsetItemsOperation, or the cast throws InvalidCastException.
	/// </summary>
	internal static void RunOperation(object operation)
	{
		((OffsetItemsOperation)operation).Execute();
	}
	internal static object GetGraphicsService(object services)
	{
		return ServiceContainerExtension.GetSelectionLockMonitor((global::System.IServiceProvider)services);
	}
	internal static bool CanExecuteOn(object monitor)
	{
		return ((SelectionLockMonitor)monitor).HasUnlockedItems();
	}
	internal static object GetCurrentContext()
	{
		return DesignerServiceProvider.GetCurrentContext();
	}
	internal static void ExecuteWithContext(object context, object parameter)
	{
		MoveLeftCommand.ExecuteCommand(context, parameter);
	}
	internal static bool CanExecuteWithContext(object context, object parameter)
	{
		return MoveLeftCommand.CanExecuteCommand(context, parameter);
	}
}
