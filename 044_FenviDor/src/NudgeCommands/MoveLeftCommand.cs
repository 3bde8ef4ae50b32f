/*
 * Nudges the current selection one unit left: the static helpers cast the given or hosted object
 * to a DesignContext, gate the command on its editability checker and run a MoveLeftCommand over
 * the selected items.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using FenviDor.GraphicsDesigner;
using ICSharpCode.WpfDesign;

namespace NudgeCommands
{
	internal class MoveLeftCommand : CommandLibrary.NudgeCommandBase
	{
		/// <summary>
		/// Throws for a null context; any other object that is not a DesignContext fails at the
		/// cast.
		/// </summary>
		public static void ExecuteOnContext(object context, object parameter)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}
			var selectionProvider = ((DesignContext)context)
				.Services
				.GetSelectionProvider();
			new MoveLeftCommand(selectionProvider.GetSelectedItems()).Execute();
		}

		public static bool CanExecuteOnContext(object context, object parameter)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}
			return ((DesignContext)context)
				.Services
				.GetEditabilityChecker()
				.CanEdit();
		}

		public static void ExecuteMoveLeft()
		{
			ExecuteOnContext(
				Hosting.Host.GetDesignContext(),
				null);
		}

		public static bool CanExecuteMoveLeft()
		{
			return CanExecuteOnContext(
				Hosting.Host.GetDesignContext(),
				null);
		}

		public MoveLeftCommand(ICollection<DesignItem> items) : base(items)
		{
		}

		public MoveLeftCommand(DesignItem item) : base(item)
		{
		}

		protected override string DisplayName => "${res:左移一格}";

		/// <summary>
		/// Returns the same (-1, 0) offset for every item, whatever its placement information.
		/// </summary>
		protected override Vector GetNudgeOffset(PlacementInformation info)
		{
			return new Vector(-1.0D, 0.0D);
		}
	}
}
