/*
 * Backs the data-transfer switch dialog. The constructor hides address inputs this dialog does not
 * use and prepares localized option lists. While the view is open, every property or child change
 * on the model re-raises CanOKAction, whose getter recomputes validity for the current word or bit
 * transfer mode. OKAction turns off reference options that have broken rules before closing with
 * true, and CancelAction closes with false.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.Core;
using Csla.Core;
using Csla.Rules;
using Torvoto.Obdetor.Commons.Collections;
using FenviDor.Models;
using FenviDor.View;
using ResizeMode = System.Windows.ResizeMode;
using AddressInfo = FenviDor.Models.HMI.AddressInfo;
using FenviDor.Hmi.Components.Parts.SwitchPart;

namespace FenviDor.Components.Parts.SwitchPart
{
    public class SwitchDataTransferFunctionViewModel : DialogScreenBase<SwitchDataTransferInfo>
	{
		#region Property

		/// <summary>
		/// 开关动作类型集合
		/// </summary>
		public SwitchActionTypeCollection SwitchActionTypeCollection { get; private set; }

		/// <summary>
		/// Maps each transfer data type to its localized label for the type selector.
		/// </summary>
		public ObservableDictionary<TransferDataType, string> TransferDataTypes { get; private set; }

		private bool _canSwitchAction = true;

		/// <summary>
		/// Holds the last computed OK state. The getter overwrites it only for Word and Bit, so
		/// other data types return the previous value, which is false at first.
		/// </summary>
		private bool _canOKAction = false;

		#endregion

		#region Load View

		public SwitchDataTransferFunctionViewModel(SwitchDataTransferInfo model)
		{
			// Model is set first because every following line reads through it.
			Model = model;
			this.DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchDataTransferFunctionView.DisplayName}");
			// Word addresses hide both word count and speed, while the bit addresses below hide
			// only speed.
			Model.SourceAddressWord.WordCountIsVisible = false;
			Model.SourceAddressWord.SpeedIsVisible = false;
			Model.AimAddressWord.WordCountIsVisible = false;
			Model.AimAddressWord.SpeedIsVisible = false;

			Model.SourceAddressBit.SpeedIsVisible = false;

			Model.AimAddressBit.SpeedIsVisible = false;
			this.SwitchActionTypeCollection = Components.Parts.SwitchPart.SwitchActionTypeCollection.Fetch();

			TransferDataTypes = new ObservableDictionary<TransferDataType, string>
									{
										{ TransferDataType.Int, StringParser.Parse("${res:HMI_PLCSetting_Ints}") },
										{ TransferDataType.LongInt, StringParser.Parse("${res:HMI_PLCSetting_LongInts}") },
										{ TransferDataType.Float, StringParser.Parse("${res:HMI_PLCSetting_Floats}") }
									};

			// Raised once for the initial state; later updates come from the handlers attached in
			// OnViewOpened.
			NotifyOfPropertyChange(() => CanOKAction);
		}

		private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			NotifyOfPropertyChange(() => CanOKAction);
		}

		/// <summary>
		/// ChildChanged reports edits inside child objects such as the address infos, so together
		/// with PropertyChanged the OK button follows every edit.
		/// </summary>
		private void Model_ChildChanged(object sender, ChildChangedEventArgs e)
		{
			NotifyOfPropertyChange(() => CanOKAction);
		}

		protected override object CreateView()
		{
			return new SwitchDataTransferFunctionView();
		}

		protected override void OnViewLoaded(object view)
		{
			base.OnViewLoaded(view);

			var window = (view as UserControl).Parent as Window;

			window.ResizeMode = ResizeMode.NoResize;
			window.ShowInTaskbar = false;
		}

		/// <summary>
		/// 重写函数
		/// </summary>
		protected override void OnViewOpened()
		{
			base.OnViewOpened();
			Model.PropertyChanged += Model_PropertyChanged;
			Model.ChildChanged += Model_ChildChanged;
		}

		/// <summary>
		/// 重写函数
		/// </summary>
		protected override void OnViewClosed()
		{
			Model.PropertyChanged -= Model_PropertyChanged;
			Model.ChildChanged -= Model_ChildChanged;
			base.OnViewClosed();
		}

		#endregion

		#region Command

		/// <summary>
		/// 保存
		/// </summary>
		public void OKAction()
		{
			// clear error result.
			ClearErrorResult(Model.SourceAddressBit);
			ClearErrorResult(Model.SourceAddressWord);
			ClearErrorResult(Model.AimAddressBit);
			ClearErrorResult(Model.AimAddressWord);

			// Closes the dialog with a true result, reporting acceptance.
			TryClose(true);
		}

		private void ClearErrorResult(AddressInfo ai)
		{
			// Loops over a ToList copy because turning a flag off may re-run rules and change the
			// collection mid-loop. A broken AddressLabelId rule clears IsLabelAddress, a
			// StationAddress rule clears UseStationReference, and an AddressReference rule clears
			// UseAddressReference. Rules on other properties are left alone.
			foreach (var br in ai.BrokenRulesCollection.ToList())
			{
				if (br.Property == AddressInfo.AddressLabelIdProperty.Name)
				{
					ai.IsLabelAddress = false;
				}
				else if (br.Property == AddressInfo.StationAddressProperty.Name)
				{
					ai.UseStationReference = false;
				}
				else if (br.Property == AddressInfo.AddressReferenceProperty.Name)
				{
					ai.UseAddressReference = false;
				}
			}
		}

		/// <summary>
		/// 取消
		/// </summary>
		public void CancelAction()
		{
			TryClose(false);
		}

		#endregion

		#region Binding

		/// <summary>
		/// 特性动作保存按钮可用性
		/// </summary>
		public bool CanOKAction
		{
			get
			{
				switch (Model.SwitchDataTransferDataType)
				{
					case SwitchDataTransferDataType.Word:
						// Word mode checks the word source and target, and Bit mode checks the bit
						// ones. Both modes also require a valid register-count word.
						_canOKAction = Model.IsRegisterCountVariableWordValid &&
							Model.RegisterCountVariableWord.IsValid &&
							Model.SourceAddressWord.IsValid &&
							Model.AimAddressWord.IsValid;
						break;
					case SwitchDataTransferDataType.Bit:
						_canOKAction = Model.IsRegisterCountVariableWordValid &&
							Model.RegisterCountVariableWord.IsValid &&
							Model.SourceAddressBit.IsValid &&
							Model.AimAddressBit.IsValid;
						break;
				}
				return _canOKAction;
			}
		}

        /// <summary>
		/// 判断是否可用
		/// </summary>
		public bool CanSwitchAction
		{
			get
			{
				return _canSwitchAction;
			}
			private set
			{
				_canSwitchAction = value;
                NotifyOfPropertyChange(() => CanSwitchAction);
			}
		}

        public string HelpContextKey
        {
            get { return "DataTransferSwitch"; }
        }
		#endregion
	}
}
