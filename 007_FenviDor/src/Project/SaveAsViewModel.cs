using Caliburn.Micro;
using FenviDor.Wizard;

namespace FenviDor.Project
{
    /// <summary>
    /// Asks for the name and the parent folder that the current project is saved as; OK closes with
    /// true once both are given.
    /// </summary>
    public class SaveAsViewModel : Screen
    {
        public SaveAsViewModel()
        {
            Model = new ProjectCreateResult();
            DisplayName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Project.SaveAsView.DisplayName}");
        }

        /// <summary>The new project's name and the folder it is saved in.</summary>
        public ProjectCreateResult Model { get; private set; }

        public override object GetView(object context = null)
        {
            return base.GetView(context) ?? new SaveAsView();
        }

        public void OK()
        {
            if (!string.IsNullOrWhiteSpace(Model.Name) && !string.IsNullOrWhiteSpace(Model.Location))
            {
                TryClose(true);
            }
        }

        public void Cancel()
        {
            TryClose(false);
        }
    }
}
