/*
 * Dialog screen over a GraphInfo that passes three false flags to DialogScreenBase and supplies
 * SetGraphStatusSettingsView as its view.
 */
using Torvoto.Annotations;
using FenviDor.HMI.GraphLibModel;
using FenviDor.View;

namespace FenviDor.HMI
{
    public class SetGraphStatusSettingsViewModel : DialogScreenBase<GraphInfo>
    {
        public SetGraphStatusSettingsViewModel([NotNull] GraphInfo graphInfo) : base(graphInfo, false, false, false)
        {
            
        }

        protected override object CreateView()
        {
            return new SetGraphStatusSettingsView();
        }
    }
}
