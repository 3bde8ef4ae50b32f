/*
 * Option panel that shows the stored new-window position as a left/right radio choice and writes
 * the choice back both to the options object and to OptionManager.Instance.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Basic;
using ICSharpCode.SharpDevelop.Gui;

namespace FenviDor.Hmi.Options
{
	public partial class NewWindowPositionOptionsPanel : OptionPanel
	{
		private readonly NewWindowPositionOptions newWindowPositionOptions;

		public NewWindowPositionOptionsPanel([NotNull] NewWindowPositionOptions newWindowPositionOptions)
		{
			if (newWindowPositionOptions == null)
			{
				throw new ArgumentNullException("newWindowPositionOptions");
			}
			this.newWindowPositionOptions = newWindowPositionOptions;
			InitializeComponent();
		}

		public override void LoadOptions()
		{
			base.LoadOptions();
			// Only the value 1 selects Right; 0, or any other stored number, selects Left.
			if (newWindowPositionOptions.NewWindowPosition == 1)
			{
				NewWindowPositionRight.IsChecked = true;
			}
			else
			{
				NewWindowPositionLeft.IsChecked = true;
			}
		}

		public override bool SaveOptions()
		{
			// A null IsChecked counts as unchecked, so it saves 0 (Left).
			newWindowPositionOptions.NewWindowPosition = (NewWindowPositionRight.IsChecked.GetValueOrDefault() ? 1 : 0);
			// Mirrors the saved value into the running OptionManager before the base save.
			OptionManager.Instance.NewWindowPosition = newWindowPositionOptions.NewWindowPosition;
			return base.SaveOptions();
		}
	}
}
