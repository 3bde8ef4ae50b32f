// Stand-in for the IDE host's ICSharpCode.Core.MessageService: shows messages, errors and questions
// through a pluggable presenter. The default one shows them on the host's main window (its workbench's,
// else the running WPF application's) when there is one (a message box, a dialog with the question's buttons); without a
// screen it writes them to standard error and reads a question's answer from standard input.
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace ICSharpCode.Core
{
    /// <summary>What shows the host's messages; the host puts its dialogs here.</summary>
    public interface IMessagePresenter
    {
        void Show(string kind, string caption, string message);

        /// <summary>Asks with the given buttons; the index of the button chosen, -1 for none.</summary>
        int ShowCustomDialog(string caption, string message, string[] buttons);
    }

    public static class MessageService
    {
        public static IMessagePresenter Presenter { get; set; } = new HostMessagePresenter();

        public static string DefaultMessageBoxTitle { get; set; } = "FenviDor";

        public static void ShowMessage(string message)
        {
            ShowMessage(message, null);
        }

        public static void ShowMessage(string message, string caption)
        {
            Presenter.Show("Message", StringParser.Parse(caption ?? DefaultMessageBoxTitle), StringParser.Parse(message));
        }

        public static void ShowWarning(string message)
        {
            Presenter.Show("Warning", StringParser.Parse(DefaultMessageBoxTitle), StringParser.Parse(message));
        }

        public static void ShowError(string message)
        {
            Presenter.Show("Error", StringParser.Parse(DefaultMessageBoxTitle), StringParser.Parse(message));
        }

        public static void ShowException(Exception ex)
        {
            LoggingService.Error(ex.Message, ex);
            Presenter.Show("Error", StringParser.Parse(DefaultMessageBoxTitle), ex.ToString());
        }

        /// <summary>Asks with the given buttons; the index of the button chosen, -1 when none is.</summary>
        public static int ShowCustomDialog(string caption, string dialogText, string[] buttontexts)
        {
            return Presenter.ShowCustomDialog(StringParser.Parse(caption ?? DefaultMessageBoxTitle), StringParser.Parse(dialogText), buttontexts);
        }
    }

    /// <summary>The presenter outside a screen: writes each message; a question lists its buttons by number
    /// and takes the number read from standard input (none, -1, at its end or on another answer).</summary>
    public class TextMessagePresenter : IMessagePresenter
    {
        public void Show(string kind, string caption, string message)
        {
            Console.Error.WriteLine(kind + " [" + caption + "] " + message);
        }

        public int ShowCustomDialog(string caption, string message, string[] buttons)
        {
            Console.Error.WriteLine("Question [" + caption + "] " + message + " " +
                string.Join(" ", buttons.Select((b, i) => "[" + (i + 1) + "] " + b)));
            int chosen;
            string answer = Console.In.ReadLine();
            return int.TryParse(answer?.Trim(), out chosen) && chosen >= 1 && chosen <= buttons.Length ? chosen - 1 : -1;
        }
    }

    /// <summary>The presenter on a screen: a message box or a dialog of the question's buttons, owned by the window.</summary>
    public class WindowMessagePresenter : IMessagePresenter
    {
        readonly Window owner;

        public WindowMessagePresenter(Window owner)
        {
            this.owner = owner;
        }

        public void Show(string kind, string caption, string message)
        {
            var image = kind == "Error" ? MessageBoxImage.Error : kind == "Warning" ? MessageBoxImage.Warning : MessageBoxImage.Information;
            MessageBox.Show(owner, message, caption, MessageBoxButton.OK, image);
        }

        public int ShowCustomDialog(string caption, string message, string[] buttons)
        {
            int chosen = -1;
            var row = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            var dialog = new Window
            {
                Title = caption, Owner = owner, SizeToContent = SizeToContent.WidthAndHeight, ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterOwner, ShowInTaskbar = false,
                Content = new StackPanel
                {
                    Margin = new Thickness(12),
                    Children = { new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, MaxWidth = 480, Margin = new Thickness(0, 0, 0, 12) }, row }
                }
            };
            for (int i = 0; i < buttons.Length; i++)
            {
                int index = i;
                var button = new Button { Content = buttons[i], MinWidth = 75, Margin = new Thickness(6, 0, 0, 0), IsDefault = i == 0 };
                button.Click += (sender, e) => { chosen = index; dialog.Close(); };
                row.Children.Add(button);
            }
            dialog.ShowDialog();
            return chosen;
        }
    }

    /// <summary>The host's presenter: on the main window of the running WPF application when there is one, else as text.</summary>
    public class HostMessagePresenter : IMessagePresenter
    {
        readonly TextMessagePresenter text = new TextMessagePresenter();

        public void Show(string kind, string caption, string message)
        {
            object window = MainWindowOrNull();
            if (window == null)
                text.Show(kind, caption, message);
            else
                OnWindow(window, p => { p.Show(kind, caption, message); return 0; });
        }

        public int ShowCustomDialog(string caption, string message, string[] buttons)
        {
            object window = MainWindowOrNull();
            return window == null ? text.ShowCustomDialog(caption, message, buttons)
                : OnWindow(window, p => p.ShowCustomDialog(caption, message, buttons));
        }

        static object MainWindowOrNull()
        {
            try
            {
                return MainWindow();
            }
            catch (Exception)
            {
                return null; // no WPF here (Mono)
            }
        }

        // Apart, so that where WPF is missing only these fail to load. The host's main window is its workbench's
        // (WorkbenchSingleton.MainWindow of the host program, which this library can't name), else the application's.
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object MainWindow()
        {
            var workbench = Type.GetType("ICSharpCode.SharpDevelop.Gui.WorkbenchSingleton, ICSharpCode.SharpDevelop");
            var window = workbench?.GetProperty("MainWindow")?.GetValue(null) as Window;
            var application = Application.Current;
            return window ?? application?.Dispatcher.Invoke(() => application.MainWindow);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static int OnWindow(object window, Func<IMessagePresenter, int> show)
        {
            var owner = (Window)window;
            return owner.Dispatcher.Invoke(() => show(new WindowMessagePresenter(owner)));
        }
    }
}
