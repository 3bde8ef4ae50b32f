/*
 * Drives the bit-function switch dialog. The constructor sets the localized title and exposes the
 * option lists for the view, and while the view is open a model handler keeps the action
 * selector's enabled state in step with the function type. The handler is attached in OnViewOpened
 * and detached in OnViewClosed, so the two must stay paired to avoid duplicate handlers or a
 * lingering reference to the model.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.Core;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.View;
using ResizeMode = System.Windows.ResizeMode;

namespace FenviDor.Components.Parts.SwitchPart
{
	public class SwitchBitFunctionViewModel : DialogScreenBase<SwitchBitFuncInfo>
	{
		#region Property

		/// <summary>
		/// Starts true; OnViewOpened recomputes it from the model's function type.
		/// </summary>
		private bool _switchActionIsEnabled = true;

		#endregion

		#region Load view

		public SwitchBitFunctionViewModel(SwitchBitFuncInfo model)
			: base(model)
		{
			this.DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchBitFunctionView.DisplayName}");
			this.SwitchActionTypeCollection = Components.Parts.SwitchPart.SwitchActionTypeCollection.Fetch();
			this.SwitchBitFuncTypeCollection = Components.Parts.SwitchPart.SwitchBitFuncTypeCollection.Fetch();
		    this.PulseWidthCollection = FenviDor.Components.DataSource.PulseWidthCollection.Fetch();
		}

	    /// <summary>
		/// 重写函数
		/// </summary>
	    protected override void OnViewOpened()
	    {
            base.OnViewOpened();
            Model.PropertyChanged += Model_PropertyChanged;
            // Sets the initial state, because the handler reacts only to later changes. A model
            // already at Const opens with the selector disabled.
            SwitchActionIsEnabled = Model.FuncType != SwitchBitFuncType.Const;
	    }

		/// <summary>
		/// 状态改变时事件
		/// </summary>
		/// <param name="sender">监控对象</param>
		/// <param name="e">状态改变参数</param>
	    private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
	    {
            if (e.PropertyName == SwitchBitFuncInfo.FuncTypeProperty.Name)
            {
                switch (Model.FuncType)
                {
                    case SwitchBitFuncType.Const:
                       // A constant function forces the ConstSet action and locks the selector.
                       // Writing Action raises PropertyChanged for Action, not FuncType, so the
                       // handler does not re-enter this branch.
                       Model.Action = SwitchActionType.ConstSet;
                        SwitchActionIsEnabled = false;
                        break;
                    default:
                        SwitchActionIsEnabled = true;
						break;
                }
            }
	    }
		
		/// <summary>
		/// 重写函数释放对象
		/// </summary>
		protected override void OnViewClosed()
		{
            // Detached before the base cleanup so the model no longer calls into a closed dialog.
            Model.PropertyChanged -= Model_PropertyChanged;
            base.OnViewClosed();
		}
		#endregion

		#region View

		protected override object CreateView()
		{
			return new SwitchBitFunctionView();
		}

		protected override void OnViewLoaded(object view)
		{
			base.OnViewLoaded(view);

			// The view must be the direct content of a Window. That window is made fixed-size and
			// kept off the taskbar.
			var window = (view as UserControl).Parent as Window;

			window.ResizeMode = ResizeMode.NoResize;
			window.ShowInTaskbar = false;
		}
		#endregion

		#region Binding

		/// <summary>
		/// 特性功能类型集合
		/// </summary>
		public SwitchActionTypeCollection SwitchActionTypeCollection { get; private set; }

		public SwitchBitFuncTypeCollection SwitchBitFuncTypeCollection { get; private set; }

        public DataSource.PulseWidthCollection PulseWidthCollection { get; private set; }

		public bool SwitchActionIsEnabled
		{
			get
			{
				return _switchActionIsEnabled;
			}

			set
			{
				_switchActionIsEnabled = value;

                // Notifies so the binding on the action selector's enabled state updates at once.
                NotifyOfPropertyChange(() => SwitchActionIsEnabled);
			}
		}

		#endregion

        public string HelpContextKey
        {
            get { return "BitSwitch"; }
        }
	}
}
