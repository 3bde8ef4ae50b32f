/*
 * Plain pair of a name and a LanguageInfo, with no behaviour.
 */
using FenviDor.HMI;

namespace FenviDor.Components.Parts.SwitchPart
{
    public class BindingLanguageInfo
    {
        public string Name { get; set; }

        public LanguageInfo LanguageInfo { get; set; }
    }
}
