/*
 * Dialog view model for editing one formula data item's settings. The caller passes in the item,
 * shows this screen as a modal dialog and reads the dialog result. OK closes with true, and only
 * while the model is valid; Cancel closes with false. While the view is open, it listens to the
 * model's property changes so that StringLength and IsDataGroup stay consistent with the chosen
 * data type.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using ContinuousLinq;
using Csla;
using Csla.Core;
using Torvoto.Obdetor.Commons.Windows.Commands;
using FenviDor.Hmi;
using FenviDor.View;
using Caliburn.Micro;
using ICSharpCode.Core;

namespace FenviDor.HMI.Formula
{
	/// <summary>
	/// FormulaDataSetView数据绑定模型
	/// </summary>
	public class FormulaDataSetViewModel : ScreenBase<FormulaDataInfo>
	{
		public FormulaDataSetViewModel(FormulaDataInfo newdata)
			: base(newdata)
		{
			this.Model = newdata;
			this.DisplayName =
				StringParser.Parse("${res:FenviDor.HMI.Formula.FormulaDataSetViewModel.DataSet}");
			this.DataTypes = DataTypeInfoCollection.Fetch();
		}

		public DataTypeInfoCollection DataTypes { get; set; }

		private ICommand okCommand;

		public ICommand OKCommand
		{
			get
			{
				// Created on first use; its can-execute check keeps OK disabled until the item
				// passes its validation rules.
				return this.okCommand ?? (this.okCommand = new DelegateCommand(
					                         () => this.TryClose(true),
					                         () => this.Model.IsValid));
			}
		}

		private ICommand cancelCommand;

		public ICommand CancelCommand
		{
			get
			{
				return this.cancelCommand ?? (this.cancelCommand = new DelegateCommand(
					                              () => this.TryClose(false)));
			}
		}

		/// <summary>
		/// Runs only between OnViewOpened and OnViewClosed. A non-string type takes its word count
		/// as StringLength, while a string resets to length 1 and cannot be a data group.
		/// </summary>
		private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == FormulaDataInfo.DataTypeProperty.Name)
			{
				if (this.Model.DataType != DataType.String)
				{
					this.Model.StringLength = this.Model.DataType.GetWordCount();
				}
				else
				{
					this.Model.IsDataGroup = false;
					this.Model.StringLength = 1;
				}
			}
		}

		protected override object CreateView()
		{
			return new FormulaDataSetView();
		}

		protected override void OnViewOpened()
		{
			base.OnViewOpened();
			this.Model.PropertyChanged += this.Model_PropertyChanged;
		}

		protected override void OnViewClosed()
		{
			base.OnViewClosed();
			this.Model.PropertyChanged -= this.Model_PropertyChanged;
		}
	}
}
