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
                // Returns null when no configuration matches the project's HMI ID.
                return (from i in HMIConfigCollection.Instance
                    where i.ID == FsProjectService.CurrentProject.HMIInfo.ID
                    select i.Keys).FirstOrDefault();
            }
        }
    }
}
