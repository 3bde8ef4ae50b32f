/*
 * Grid-settings dialog screen that supplies its own view and saves the model after the base OK
 * handling runs.
 */
using ICSharpCode.SharpDevelop.Gui;
using ICSharpCode.SharpDevelop;
using FenviDor.View;
using FenviDor.GraphicsDesign;
using FenviDor.Main;
using Csla;
using Caliburn.Micro;
using ICSharpCode.Core;
using System.Windows;

namespace FenviDor.GraphicsDesigner.Settings.Grid
{
	public class GridSettingViewModel : DialogScreenBase<GridSettingInfo>
	{
		protected override object CreateView()
		{
			return new GridSettingView();
		}

		public override void OK()
		{
			base.OK();

			// If base.OK() throws, this save is skipped.
			this.Model.Save();
		}
	}
}
