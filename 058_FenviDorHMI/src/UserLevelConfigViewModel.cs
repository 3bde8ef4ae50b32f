using FenviDor.View;
using ICSharpCode.Core;

namespace FenviDor.HMI
{
    /// <summary>
    /// The settings page of the project's UserLevelConfigInfo: the view edits the model's list in place, and the
    /// settings dialog saves the whole configuration.
    /// </summary>
    public class UserLevelConfigViewModel : ScreenBase<UserLevelConfigInfo>
    {
        public UserLevelConfigViewModel(HMIConfigInfo model)
            : base(model.UserLevelConfigInfo)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.UserLevelConfig_Name}");
        }

        protected override object CreateView()
        {
            return new UserLevelConfigView();
        }
    }
}
