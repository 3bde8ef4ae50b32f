/*
 * Combo box that runs an ICommand whenever its selection changes and keeps its enabled state in
 * step with that command. Setting Command fires CommandChanged, which moves the control's
 * CanExecuteChanged subscription from the old command to the new one. Each later CanExecuteChanged
 * notification asks the command again and sets IsEnabled. OnSelectionChanged lets the base class
 * finish first, then executes the command, passing CommandTarget only when the command is a
 * RoutedCommand. Subclasses can veto execution through CanExcuteCommand.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;


namespace Torvoto.Controls
{
    /// <summary>
    /// ComboBoxWithCommand
    /// </summary>
    public class ComboBoxWithCommand : ComboBox, ICommandSource
    {
        /// <summary>
        /// 事件
        /// </summary>
        EventHandler _canExecuteChangedHandler;
        /// <summary>
        /// 指定的命令
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command",
            typeof(ICommand), typeof(ComboBoxWithCommand),
            new PropertyMetadata(null, new PropertyChangedCallback(CommandChanged)));
        /// <summary>
        /// 命令的指向对戏
        /// </summary>
        public static readonly DependencyProperty CommandTargetProperty =
            DependencyProperty.Register("CommandTarget", typeof(IInputElement),
            typeof(ComboBoxWithCommand), new PropertyMetadata((IInputElement)null));
        /// <summary>
        /// 命令参数
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter",
            typeof(object), typeof(ComboBoxWithCommand), new PropertyMetadata((object)null));

        /// <summary>
        /// 下拉框对应的命令
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
        /// <summary>
        /// 命令执行指向的对象
        /// </summary>
        public IInputElement CommandTarget
        {
            get { return (IInputElement)GetValue(CommandTargetProperty); }
            set { SetValue(CommandTargetProperty, value); }
        }
        /// <summary>
        /// 命令参数
        /// </summary>
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// Property-changed callback for Command; either the old or the new value may be null, and
        /// both go to HookUpCommand.
        /// </summary>
        private static void CommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ComboBoxWithCommand)d).HookUpCommand((ICommand)e.OldValue, (ICommand)e.NewValue);
        }

        /// <summary>
        /// 当绑定的命令更改时
        /// 因为命令不是同一个命令，将绑定事件取消，而绑定到最新的命令事件上
        /// </summary>
        /// <param name="oldCommand">旧命令</param>
        /// <param name="newCommand">新命令</param>
        private void HookUpCommand(ICommand oldCommand, ICommand newCommand)
        {
            if (oldCommand != null)
            {
                RemoveCommand(oldCommand);
            }
            AddCommand(newCommand);
        }
        /// <summary>
        /// 删除命令事件
        /// </summary>
        /// <param name="oldCommand">旧命令</param>
        private void RemoveCommand(ICommand oldCommand)
        {
            // A fresh delegate is enough to unsubscribe, because delegate removal matches on
            // target and method rather than on the instance.
            EventHandler handler = new EventHandler(CanExecuteChanged);
            oldCommand.CanExecuteChanged -= handler;
        }
        /// <summary>
        /// 添加命令事件
        /// </summary>
        /// <param name="newCommand">新命令</param>
        private void AddCommand(ICommand newCommand)
        {
            EventHandler handler = new EventHandler(CanExecuteChanged);
            _canExecuteChangedHandler = handler;
            // A null new command leaves no subscription, and IsEnabled keeps whatever value the
            // last notification gave it.
            if (newCommand != null)
            {
                newCommand.CanExecuteChanged += _canExecuteChangedHandler;
            }
        }
        /// <summary>
        /// 更失命令事件引发的操作
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">参数</param>
        private void CanExecuteChanged(object sender, EventArgs e)
        {
            if (this.Command != null)
            {
                RoutedCommand command = this.Command as RoutedCommand;

                // Routed commands are queried with CommandTarget; when that is null, a
                // RoutedCommand is checked against the element that has keyboard focus.
                if (command != null)
                    this.IsEnabled = command.CanExecute(this.CommandParameter, this.CommandTarget);
                else
                    this.IsEnabled = this.Command.CanExecute(this.CommandParameter);
            }
        }
        /// <summary>
        /// 选中项更改时，执行对应的命令
        /// </summary>
        /// <param name="e">事件的参数</param>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            // The base call raises the SelectionChanged event, so its handlers see the change
            // before the command runs.
            base.OnSelectionChanged(e);
            // Command.CanExecute is not asked here; only the virtual hook can block execution.
            if (Command != null && this.CanExcuteCommand())
            {
                RoutedCommand command = this.Command as RoutedCommand;
                if (command != null)
                    command.Execute(this.CommandParameter, this.CommandTarget);
                else
                    this.Command.Execute(this.CommandParameter);
            }
        }

        /// <summary>
        /// Returns true by default; override it to suppress the command for particular selections.
        /// </summary>
        protected virtual bool CanExcuteCommand()
        {
            return true;
        }
    }
}
