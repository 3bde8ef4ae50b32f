/*
 * Caliburn.Micro screen whose title comes from a resource key; it closes itself when Kill runs,
 * and builds a fresh KillGuiRequestView when the base view lookup returns none.
 */
using Caliburn.Micro;
using System.Windows;

namespace FenviDor.Build.Views
{
    public sealed class KillGuiRequestViewModel : Screen
    {
        public KillGuiRequestViewModel()
        {
            DisplayName = ICSharpCode.Core.StringParser.Parse("${res:KillGuiRequestView.Title}");
        }
        public void Kill()
        {
            // Passing true makes a dialog shown for this screen report true to its caller.
            TryClose(true);
        }
        public override object GetView(object context = null)
        {
            var view = base.GetView(context);
            if (view != null)
            {
                return view;
            }
            return new KillGuiRequestView();
        }
    }
}
