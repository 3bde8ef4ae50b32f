/*
 * Caliburn screen that shows the license text passed in, takes its title from a string resource,
 * and closes itself when Btn_OK is invoked.
 */
using Caliburn.Micro;
using ICSharpCode.Core;

namespace FenviDor.Project
{
    public class LicenseAgreementViewModel : Screen
    {
        public LicenseAgreementViewModel(string showStr)
        {
            ShowLicense = showStr;

            DisplayName = StringParser.Parse("${res:XML.MainMenu.StudioHelp.License.Agreement}");
        }

        public string ShowLicense { get; set; }

        public void Btn_OK()
        {
            TryClose();
        }
    }
}
