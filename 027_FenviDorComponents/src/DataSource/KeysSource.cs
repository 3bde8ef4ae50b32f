using System.Collections.ObjectModel;
using System.Linq;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Project;

namespace FenviDor.Components.DataSource
{
    /// <summary>
    /// Looks up the key definitions of the HMI model the current project targets.
    /// </summary>
    public class KeysSource
    {
        public static Collection<KeyInfo> Keys
        {
            get
            {
                // The keys of the keyboard the project chose (HMIConfig has no key list); null when
                // no keyboard configuration matches its KeyboardID.
                var keyboardInfo = FsProjectService.CurrentProject.HMIInfo.KeyboardInfo;
                var keyboardConfig = keyboardInfo.KeyboardConfigs.FirstOrDefault(t => t.ID == keyboardInfo.KeyboardID);
                return keyboardConfig == null ? null : new Collection<KeyInfo>(keyboardConfig.GetKeyConfigSettings());
            }
        }
    }
}
