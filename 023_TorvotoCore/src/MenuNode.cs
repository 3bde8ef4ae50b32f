using System;
using System.Diagnostics;
using System.Windows.Input;
namespace Torvoto.Core {
	/// <summary>
	/// Menu node.
	/// </summary>
	public class MenuNode : ParentBase {
		#region Custom Lambdas
		/// <summary>
		/// DebuggerStepThrough keeps the debugger from stepping into these helpers and the
		/// accessors below.
		/// </summary>
		[DebuggerStepThrough]
		private bool CanExecuteAction(){
			// A null CanAction counts as allowed, so a node with no check is always executable;
			// the null test must come first to avoid invoking a null delegate.
			return CanAction == null || CanAction.Invoke();
		}			
		[DebuggerStepThrough]
		private void ExecuteAction(){
			// A node without an Action does nothing when executed instead of throwing, so
			// caption-only or parent nodes stay valid.
			if(Action != null)
				Action.Invoke();
		}					
		#endregion
		private string _caption;
		private Uri _iconUri;
		private Action _action;
		private Func<bool> _canAction;
		private ICommand _command;
		/// <summary>
		/// Nullable so that null can mean no explicit enabled state, apart from true or false.
		/// </summary>
		private bool? _isEnabled;

		/// <summary>
		/// Визуальное представление. Текст.
		/// </summary>
		public string Caption {
			[DebuggerStepThrough]
			get { return _caption; }
			[DebuggerStepThrough]
			set { _caption = value; }
		}
		/// <summary>
		/// Визуальное представление. Иконка.
		/// </summary>
		public Uri IconUri {
			[DebuggerStepThrough]
			get { return _iconUri; }
			[DebuggerStepThrough]
			set { _iconUri = value; }
		}
		/// <summary>
		/// Действие.
		/// </summary>
		public Action Action {
			[DebuggerStepThrough]
			get { return _action; }
			[DebuggerStepThrough]
			set { _action = value; }
		}
		/// <summary>
		/// Метод, определяющий доступность выполнение действия. В случае если не указан, будет возвращено true
		/// </summary>
		public Func<bool>  CanAction {
			[DebuggerStepThrough]
			get { return _canAction; }
			[DebuggerStepThrough]
			set { _canAction = value; }
		}
		/// <summary>
		/// Команда для обработки событий.
		/// </summary>
		public ICommand Command {
			[DebuggerStepThrough]
			get { return _command ?? (_command = new Torvoto.Obdetor.Commons.Windows.Commands.DelegateCommand(ExecuteAction, CanExecuteAction)); }
			[DebuggerStepThrough]
			set { _command = value; }
		}
		public bool? IsEnabled {
			[DebuggerStepThrough]
			get { return _isEnabled; }
			[DebuggerStepThrough]
			set { _isEnabled = value; }
		}
	}
}
