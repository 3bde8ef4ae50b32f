/*
 * View model for the general formula settings screen. It creates FormulaNormalView as its view and
 * supplies a help key. It also exposes DataSet, which asks the screen base to switch to the
 * formula data list screen, passing the same model.
 */
using System.Data;
using System.Windows.Controls;
using ContinuousLinq;
using Csla;
using Torvoto.Obdetor.Commons.Windows.Commands;
using FenviDor.HMI.Controls;
using FenviDor.Utility;
using FenviDor.View;
using Microsoft.Win32;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Caliburn.Micro;
using Torvoto.Presentation.Services;
using StringParser = ICSharpCode.Core.StringParser;

namespace FenviDor.HMI.Formula
{
	/// <summary>
	/// FormulaNormalView数据绑定模型
	/// </summary>
	public class FormulaNormalViewModel : ScreenBase<FormulaNormalInfo>
	{
		public FormulaNormalViewModel(FormulaNormalInfo model)
		{
			this.DisplayName =
				StringParser.Parse(
					"${res:FenviDor.HMI.Formula.FormulaNormalView}");
			this.Model = model;
		}

		protected override object CreateView()
		{
			return new FormulaNormalView();
		}

		public void DataSet()
		{
			var viewModel = typeof(FormulaDataViewModel);
			// Passes the target view model's type rather than an instance, together with the
			// current model.
			this.TrySwitchToView(this.Model, viewModel, null);
		}

		// 查看配置时的帮助key。
		public string HelpContextKey
		{
			get { return "Formula"; }
		}
	}
}
