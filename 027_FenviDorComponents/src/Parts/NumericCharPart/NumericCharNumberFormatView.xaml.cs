/*
 * Code-behind for the number format view that lets a locating request move to one particular
 * field. Locate pairs each NumberFormatLocationTable frame with the control that edits it,
 * covering the address selectors, the constant fields and the input/output macro fields. It passes
 * that map to LocatingHelper.LocateOnViewLoaded together with the cancellation token and the error
 * callback.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using FenviDor.Components.Parts.NumericCharPart;
using ICSharpCode.Core;

using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumberFormat;
using FenviDor.Locating;


namespace FenviDor.Components.Parts.NumericCharPart
{
	/// <summary>
	/// NumericCharNumberFormatView.xaml 的交互逻辑
	/// </summary>
	public partial class NumericCharNumberFormatView : ILocator
	{
		public NumericCharNumberFormatView()
		{
			InitializeComponent();
		}

		public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
		{
			// The dictionary is built inside a lambda, so the named controls are read only when
			// the helper calls it. Any frame that should be locatable needs an entry here. Several
			// controls keep generated names, so the key, not the control name, tells which field
			// each one edits.
			return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>()
			{
					{NumberFormatLocationTable.NumericMinValue, MinValueAddress},
					{NumberFormatLocationTable.NumericMaxValue, MaxValueAddress},
					
					{NumberFormatLocationTable.ProportionMinValue, smartAddressSelector2_Copy3},
					{NumberFormatLocationTable.ProportionMaxValue, smartAddressSelector2_Copy2},
					
					{NumberFormatLocationTable.GainValue, smartAddressSelector2_Copy4},
					{NumberFormatLocationTable.TheOffset, smartAddressSelector2_Copy1},

					{NumberFormatLocationTable.LogicOperationValue, smartAddressSelector2_Copy5},

					{NumberFormatLocationTable.MinValueConstant, MinValueConstant},
					{NumberFormatLocationTable.MaxValueConstant, MaxValueConstant},

					{NumberFormatLocationTable.ProportionMinValueConstant, ProportionMinValueConstant},
					{NumberFormatLocationTable.ProportionMaxValueConstant, ProportionMaxValueConstant},

					{NumberFormatLocationTable.InputMacro, InputMacro},
					{NumberFormatLocationTable.OutputMacro, OutputMacro}
			});
		}
	}
}
