/*
 * Dialog screen holding a path and hint text. Ok opens the path's folder in Explorer before
 * closing, Cancel just closes, and both pass true to TryClose.
 */
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Project.Commands;

namespace FenviDor.Hmi.Controls.OpenFileFoder
{
    public sealed class OpenFileFoderViewModel : Caliburn.Micro.Screen
    {
        public string FilePath { get; private set; }
        public string HintText { get; private set; }

        public OpenFileFoderViewModel(string filePath, string hintText)
        {
            this.DisplayName = StringParser.Parse("${res:FenviDor.Pacakage.Finish.Tips}");
            FilePath = filePath;
            HintText = hintText;
        }

        public override object GetView(object context = null)
        {
            // Returns a new view instance on every call, overriding the base lookup.
            return new OpenFileFoderView();
        }

        public void Ok()
        {
            OpenFolder.OpenFolderInExplorer(FilePath);
            TryClose(true);
        }

        public void Cancel()
        {
            TryClose(true);
        }
    }
}
