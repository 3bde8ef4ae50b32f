/*
 * Code-behind for the pie chart's background-and-border view. It puts "0" back into an emptied
 * border-thickness box and answers location requests with a task that is already finished.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;

namespace FenviDor.Components.Parts.PieChartPart
{
    /// <summary>
    /// PieChartBackgroundAndBorderView.xaml 的交互逻辑
    /// </summary>
    public partial class PieChartBackgroundAndBorderView : ILocator
    {

        public PieChartBackgroundAndBorderView()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Runs when the box loses focus; only an exactly empty text is replaced, so whitespace or
        /// other text stays as typed.
        /// </summary>
        private void WindowBorderThickness_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            if(WindowBorderThickness.Text == "")
                WindowBorderThickness.Text = "0";
        }

        /// <summary>
        /// Nothing is located here: the completion source is set before it is returned, so awaiting
        /// callers continue at once and the error callback is never invoked.
        /// </summary>
        public Task Locate([NotNull] LocatingContext locatingContext, CancellationToken token, [NotNull] Action<Error> errorCallback)
        {
            var completion = new TaskCompletionSource<object>();
            completion.SetResult(null);
            return completion.Task;
        }
    }
}
