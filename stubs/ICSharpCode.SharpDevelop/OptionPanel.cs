// Stand-in for the IDE host's ICSharpCode.SharpDevelop.Gui.OptionPanel: a page of the options dialog
// that loads its settings when shown and saves them when the dialog is confirmed.
using System.Windows.Controls;

namespace ICSharpCode.SharpDevelop.Gui
{
    public interface IOptionPanel
    {
        object Control { get; }

        void LoadOptions();

        bool SaveOptions();
    }

    public class OptionPanel : UserControl, IOptionPanel
    {
        public virtual object Control
        {
            get { return this; }
        }

        public virtual void LoadOptions()
        {
        }

        public virtual bool SaveOptions()
        {
            return true;
        }
    }
}
