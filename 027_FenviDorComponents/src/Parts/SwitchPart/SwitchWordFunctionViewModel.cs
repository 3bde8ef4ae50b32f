/*
 * Backs a dialog that edits a word switch function, keeping the model's address settings and the
 * view's derived limits and enable flags in step with the user's choices. The constructor
 * announces the limit properties once and loads the option lists, while the model event handlers
 * are attached only while the view is open. On each model property change, Model_PropertyChanged
 * adjusts the address data type, recomputes the ASCII word count through StringSeting when string
 * inputs change, and then re-announces every derived property so bindings read them again. Several
 * getters also clamp model values as a side effect of being read.
 */
using System;
using Torvoto.Core;
using ICSharpCode.Core;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using System.ComponentModel;
using System.Linq.Expressions;
using FenviDor.Models.HMI;
using FenviDor.Hmi;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Device;
using FenviDor.View;
using System.Windows.Controls;
using System.Windows;
using FenviDor.Hmi.Components;
using FenviDor.Components.DataSource;
using System.Text.RegularExpressions;
namespace FenviDor.Components.Parts.SwitchPart
{
	public class SwitchWordFunctionViewModel : DialogScreenBase<SwitchWordFuncInfo>
	{
		/// <summary>
		/// Starts true, so the action choice stays available until DisableSwitchAction decides
		/// otherwise.
		/// </summary>
		bool _canSwitchAction = true;
		public SwitchWordFunctionViewModel(SwitchWordFuncInfo model)
			: base(model)
		{
			// Called directly with a null argument so MaxBitwiseDigit and MaxLogicConstant are
			// announced, and their clamping runs when bindings read them, before any model events
			// are hooked up.
			Model_ChildChanged(this, null);
			DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWordFunctionView.DisplayName}");
			SwitchActionTypeCollection = SwitchActionTypeCollection.Fetch();
			SwitchWordFuncTypeCollection = SwitchWordFuncTypeCollection.Fetch();
			SwitchFuncValueTypeCollection = SwitchFuncValueTypeCollection.Fetch();
			this.LagOrExcecutionTimeCollection = Components.DataSource.LagOrExcecutionTimeCollection.Fetch();
		}

		void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
		    // Switching to ASCII turns the address into an ASCII string with an editable word
		    // count and then recalculates that count. Any other type sets the address back to a
		    // single Word with the count locked.
		    if (e.PropertyName == SwitchWordFuncInfo.FuncTypeProperty.Name)
			{
				if (this.Model.FuncType == SwitchWordFuncType.ASCII)
				{
					this.Model.Address.DataTypeIsEnabled = true;
					this.Model.Address.DataType = DataType.ASCII;
					this.Model.Address.WordCountIsEnabled = true;
					this.StringSeting();
					base.NotifyOfPropertyChange(() => IsExchangedHighAndLowBitVisibility);
				}
				else
				{
					this.Model.Address.DataTypeIsVisible = true;
					this.Model.Address.DataTypeIsEnabled = true;
					this.Model.Address.DataType = DataType.Word;
					this.Model.Address.WordCountIsEnabled = false;
				}
		    }
			// A change to the ASCII constant only matters while the address holds ASCII. The other
			// string inputs and the address itself always trigger a recount.
			if (e.PropertyName == SwitchWordFuncInfo.ASCIIValueTypeProperty.Name
				|| (e.PropertyName == SwitchWordFuncInfo.ASCIIConstantProperty.Name
				&& this.Model.Address.DataType == DataType.ASCII)
				|| e.PropertyName == SwitchWordFuncInfo.IsUincodeProperty.Name
				|| e.PropertyName == SwitchWordFuncInfo.ASCIIVariableProperty.Name
				|| e.PropertyName == SwitchWordFuncInfo.AddressProperty.Name)
			{
				this.StringSeting();
				base.NotifyOfPropertyChange(() => IsExchangedHighAndLowBitVisibility);
			}
			if (e.PropertyName == SwitchWordFuncInfo.IsUincodeProperty.Name)
			{
				// Turning Unicode on clears the high/low byte exchange. Turning it off leaves the
				// flag as it was.
				this.Model.IsExChangeHLByte = !this.Model.IsUincode && this.Model.IsExChangeHLByte;
				base.NotifyOfPropertyChange(() => IsExchangedHighAndLowBitVisibility);
			}
			// These notifications are sent after every model property change, whatever its name,
			// because each one depends on several model fields.
			base.NotifyOfPropertyChange(() => AddSubtractLabelContent);
			base.NotifyOfPropertyChange(() => CanLagTime);
			base.NotifyOfPropertyChange(() => CanLowerLimit);
			base.NotifyOfPropertyChange(() => CanUpperLimit);
			base.NotifyOfPropertyChange(() => CanLogicValue);
			base.NotifyOfPropertyChange(() => Model.ASCIIConstant);
			base.NotifyOfPropertyChange(() => MaxLowerLimitConstant);
		}
		private void StringSeting()
		{
			// Counts how many words the string needs. A Unicode constant takes one word per
			// character. Otherwise each CJK ideograph takes a word and the remaining characters
			// pack two per word, rounded up, so "AB中C" gives 1 + 2 = 3 words. A variable uses its
			// own word count instead.
			if (this.Model.Address.DataType == DataType.ASCII)
			{
				this.Model.Address.WordCountIsEnabled = true;
				int wordcount = 0;
				if (this.Model.ASCIIValueType == SwitchFuncValueType.Constant)
				{
					if (this.Model.IsUincode)
					{
						wordcount = this.Model.ASCIIConstant.Length > 0 ? this.Model.ASCIIConstant.Length : 1;
					}
					if (!this.Model.IsUincode)
					{
						int chars = 0, oths = 0;
						string temp = this.Model.ASCIIConstant;
						for (int i = 0; i < temp.Length; i++)
						{
							// Matches a single character in the CJK unified ideograph range.
							Regex regex = new Regex("^[一-龥]$");
							if (regex.IsMatch(temp.Substring(i, 1)))
								chars++;
							else
								oths++;
						}
						oths = oths % 2 == 0 ? oths / 2 : oths / 2 + 1;
						wordcount = chars + oths;
					}
				}
				// Floors an empty constant at one word. A variable's count replaces this value on
				// the next step.
				wordcount = wordcount > 0 ? wordcount : 1;
				if (this.Model.ASCIIValueType == SwitchFuncValueType.Variable)
					wordcount = this.Model.ASCIIVariable.WordCount;
				// Without register info, the computed count is not written to the address.
				if (this.Model.Address.RegInfo != null)
				{
					if (this.Model.Address.RegInfo.AddressWidth == AddressWidthType.Word)
						this.Model.Address.WordCount = wordcount > 0 ? wordcount : 1;
					// DWord registers hold two words each, so an odd count is rounded up; for
					// example, 3 becomes 4.
					if (this.Model.Address.RegInfo.AddressWidth == AddressWidthType.DWord)
						this.Model.Address.WordCount = wordcount % 2 == 0 ? wordcount : wordcount + 1;
				}
				// Locks the count again so the user cannot edit a value that the code derives.
				this.Model.Address.WordCountIsEnabled = false;
			}
			else
			{
				// For non-ASCII types the word count is left unchanged.
				this.Model.Address.DataTypeIsVisible = true;
			}
		}
		void Model_ChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
		{
			base.NotifyOfPropertyChange(() => MaxBitwiseDigit);
			base.NotifyOfPropertyChange(() => MaxLogicConstant);
		}

		protected override void OnViewOpened()
		{
			base.OnViewOpened();

			// Handlers are hooked up here and removed in OnViewClosed, so model changes reach this
			// view model only while the view is open.
			this.Model.PropertyChanged += new PropertyChangedEventHandler(Model_PropertyChanged);
			this.Model.ChildChanged += new EventHandler<Csla.Core.ChildChangedEventArgs>(this.Model_ChildChanged);
		}

		protected override void OnViewClosed()
		{
			this.Model.PropertyChanged -= new PropertyChangedEventHandler(Model_PropertyChanged);
			this.Model.ChildChanged -= new EventHandler<Csla.Core.ChildChangedEventArgs>(this.Model_ChildChanged);
			base.OnViewClosed();
		}

		#region Viewlizer

		protected override object CreateView()
		{
			return new SwitchWordFunctionView();
		}

		protected override void OnViewLoaded(object view)
		{
			base.OnViewLoaded(view);

			// Assumes the view sits directly inside a Window, which is then made fixed-size and
			// kept off the taskbar.
			Window win = (view as UserControl).Parent as Window;
			win.ResizeMode = ResizeMode.NoResize;
			win.ShowInTaskbar = false;
		}

		#endregion

		#region Display

		#region Collections

		/// <summary>
		/// Gets or privates the switch action type collection.
		/// </summary>
		/// <value>The switch action type collection.</value>
		public SwitchActionTypeCollection SwitchActionTypeCollection { get; private set; }

		/// <summary>
		/// Gets or privates the switch word function type collection.
		/// </summary>
		/// <value>The switch word function type collection.</value>
		public SwitchWordFuncTypeCollection SwitchWordFuncTypeCollection { get; private set; }

		/// <summary>
		/// Gets or privates the switch function value type collection.
		/// </summary>
		/// <value>The switch function value type collection.</value>
		public SwitchFuncValueTypeCollection SwitchFuncValueTypeCollection { get; private set; }

		public LagOrExcecutionTimeCollection LagOrExcecutionTimeCollection { get; private set; }

		#endregion

		/// <summary>
		/// This method and the next keep loop and reverse exclusive: checking one clears the other.
		/// </summary>
		public void UncheckReverseAfterLoopChecked()
		{
			this.Model.ReverseIsEnabled = false;
		}
		public void UncheckLoopAfterReverseChecked()
		{
			this.Model.LoopIsEnabled = false;
		}

		/// <summary>
		/// Add and Increase only count upward, so the lower limit is disabled for them unless loop
		/// or reverse is on. Every other type keeps it enabled.
		/// </summary>
		public bool CanLowerLimit
		{
			get
			{
				return (this.Model.FuncType != SwitchWordFuncType.Add
						&& this.Model.FuncType != SwitchWordFuncType.Increase)
						|| (this.Model.ReverseIsEnabled || this.Model.LoopIsEnabled);
			}
		}
		/// <summary>
		/// Mirrors CanLowerLimit: Subtract and Decrease disable the upper limit unless loop or
		/// reverse is on.
		/// </summary>
		public bool CanUpperLimit
		{
			get
			{
				return (this.Model.FuncType != SwitchWordFuncType.Subtract
						&& this.Model.FuncType != SwitchWordFuncType.Decrease)
						|| (this.Model.ReverseIsEnabled || this.Model.LoopIsEnabled);
			}
		}

		public bool CanLogicValue
		{
			get
			{
				if (this.Model.LogicMode == SwitchLogicMode.Never)
				{
					return false;
				}
				return true;
			}
		}

		public bool CanLagTime
		{
			get
			{
				return !this.Model.ImmediatelyAfterAction;
			}
		}

		public string AddSubtractLabelContent
		{
			get
			{
				switch (this.Model.FuncType)
				{
					case SwitchWordFuncType.Add:
					case SwitchWordFuncType.Increase:
						return StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWordFunctionView.Add.Label}");
					case SwitchWordFuncType.Subtract:
					case SwitchWordFuncType.Decrease:
						return StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWordFunctionView.Subtract.Label}");
					default:
						return String.Empty;
				}
			}
		}

		/// <summary>
		/// Reading this clamps the model's BitwiseDigit down to the returned maximum for Word,
		/// BCD16 and BCD32. DWord returns 10 without clamping, and other types are unbounded.
		/// </summary>
		public int MaxBitwiseDigit
		{
			get
			{
				switch (this.Model.Address.DataType)
				{
					case DataType.Word:
						if (this.Model.BitwiseDigit >= 5)
							this.Model.BitwiseDigit = 5;
						return 5;
					case DataType.DWord:
						return 10;
					case DataType.BCD16:
						if (this.Model.BitwiseDigit >= 4)
							this.Model.BitwiseDigit = 4;
						return 4;
					case DataType.BCD32:
						if (this.Model.BitwiseDigit >= 8)
							this.Model.BitwiseDigit = 8;
						return 8;
					default:
						return Int32.MaxValue;
				}
			}
		}

		/// <summary>
		/// For Word, reading this clamps LogicConstant to 65535. DWord allows the full unsigned
		/// 32-bit range. Other types cap at the signed 32-bit maximum, without clamping.
		/// </summary>
		public uint MaxLogicConstant
		{
			get
			{
				switch (this.Model.Address.DataType)
				{
					case DataType.Word:
						if (this.Model.LogicConstant > 65535)
							this.Model.LogicConstant = 65535;
						return 65535;
					case DataType.DWord:
						if (this.Model.LogicConstant > 4294967295)
							this.Model.LogicConstant = 4294967295;
						return 4294967295;
					default:
						return 2147483647;
				}
			}
		}

		/// <summary>
		/// With loop or reverse on, the lower limit may not exceed the upper limit, so its maximum
		/// is the upper limit's constant text parsed as a double. Otherwise it is unbounded.
		/// </summary>
		public double MaxLowerLimitConstant
		{
			get
			{
				if (this.Model.LoopIsEnabled || this.Model.ReverseIsEnabled)
					return Double.Parse(this.Model.UpperLimit.Constant);
				else
					return Double.MaxValue;
			}
		}

		public bool CanSwitchAction
		{
			get
			{
				return this._canSwitchAction;
			}
			private set
			{
				this._canSwitchAction = value;
				NotifyOfPropertyChange(() => this.CanSwitchAction);
			}
		}

		/// <summary>
		/// Increase and Decrease force the action to Quit and disable the choice. Any other type
		/// re-enables the choice without changing the action.
		/// </summary>
		public void DisableSwitchAction()
		{
			if (this.Model.FuncType == SwitchWordFuncType.Increase
				|| this.Model.FuncType == SwitchWordFuncType.Decrease)
			{
				this.Model.Action = SwitchActionType.Quit;
				CanSwitchAction = false;
			}
			else
			{
				this.CanSwitchAction = true;
			}
		}
		/// <summary>
		/// The byte exchange option applies only to non-Unicode constant strings.
		/// </summary>
		public bool IsExchangedHighAndLowBitVisibility
		{
			get
			{
				return (this.Model.ASCIIValueType == SwitchFuncValueType.Constant 
					&& !this.Model.IsUincode);
			}
		}
		#endregion

		/// <summary>
		/// Gets the help context key.
		/// </summary>
		/// <value>The help context key.</value>
		public string HelpContextKey
		{
			get
			{
				return "WordSwitch";
			}
		}
	}
}
