/*
 * Caliburn.Micro screen titled from a localized resource string; Kill closes it with a true dialog
 * result.
 */
namespace FenviDor.Build.Views
{
    using System.Windows.Controls;
    using ICSharpCode.Core;

    public sealed class KillGuiRequestViewModel : Caliburn.Micro.Screen
    {
        public KillGuiRequestViewModel()
        {
            DisplayName = StringParser.Parse("${res:KillGuiRequestView.Title}");
        }

        public void Kill()
        {
            TryClose(true);
        }

        public override object GetView(object context = null)
        {
            // If Caliburn's view lookup finds no view, a new KillGuiRequestView is created
            // directly.
            return base.GetView(context) ?? new KillGuiRequestView();
        }
    }
}
