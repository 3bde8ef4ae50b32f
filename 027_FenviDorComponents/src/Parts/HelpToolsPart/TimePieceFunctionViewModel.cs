/*
 * Supplies the time-piece function tab. It uses a resource-based display name, loads the
 * window-number list once at construction and returns TimePieceFunctionView as its view.
 */
using System;
using System.Linq;
using FenviDor.Components.DataSource;
using FenviDor.View;
using FenviDor.HMI.Controls;
using ICSharpCode.Core;
namespace FenviDor.Components.Parts.HelpToolsPart
{
    public class TimePieceFunctionViewModel : ScreenBase<TimePieceFunctionInfo>
    {
        private static string DISPLAY_NAME = StringParser.Parse("${res:FenviDor.Components.Parts.HelpToolsPart.TimePieceFunction.DisplayName}");

        private AudioPlayer _SoundPlayer;

        public TimePieceFunctionViewModel(TimePieceFunctionInfo info)
        {
            DisplayName = DISPLAY_NAME;
            Model = info;

            WindowsNumberCollection = FenviDor.Components.DataSource.WindowsNumberCollection.Fetch();
        }
        
        public FenviDor.Components.DataSource.WindowsNumberCollection WindowsNumberCollection { get; private set; }

        protected override object CreateView()
        {
            return new TimePieceFunctionView();
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // On every activation, a popup window GUID that matches no listed key is reset to
            // Guid.Empty, which clears a selection that is absent from the list.
            if (!WindowsNumberCollection.Select(o => o.Key).Contains(Model.PopupWindowGuid))
            {
                Model.PopupWindowGuid = Guid.Empty;
            }
        }
    }
}
