/*
 * Top-level conductor for the data-transmission component. It holds one child, the list view model
 * over the model's DataTransmissionListInfo, and takes its title from resources.
 */
using ICSharpCode.Core;
using FenviDor.Components;

namespace FenviDor.Components.Parts.DataTransmissionPart
{
    public class DataTransmissionViewModel : ComponentConductorBase<DataTransmissionInfo>
    {
        public DataTransmissionViewModel(DataTransmissionInfo item)
            : base(item)
        {
            Items.Add(new DataTransmissionMainViewModel(Model.DataTransmissionListInfo));
        }

        protected override string GetTitleName()
        {
            return StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.DataTransmission.PartName}");
        }
    }
}
