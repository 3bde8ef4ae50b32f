/*
 * Validates an AddressInfo's IndexPosition. It runs only when UseAddressReference is set: it asks
 * the current project's variable tag library whether the position fits the tag named by TagName on
 * DeviceId, and adds the index-position error if it does not.
 */
using Csla.Core;
using Csla.Rules;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Services;

namespace FenviDor.Models.HMI.Address
{
    public class IndexPositionRule : PropertyRule
    {
        public IndexPositionRule(IPropertyInfo IndexPositionProperty) : base(IndexPositionProperty) { }

        protected override void Execute(RuleContext context)
        {
            // The hard cast throws InvalidCastException on any target that is not an AddressInfo.
            var addressInfo = (AddressInfo)context.Target;
            if (addressInfo.UseAddressReference)
            {
                if (!HmiServices.ProjectService.CurrentProject.Services.VariableTagLibraryService.IsIndexPositionValidForVariableTag(addressInfo.DeviceId, addressInfo.TagName, addressInfo.IndexPosition))
                {
                    context.AddErrorResult(AddressChecker.GetIndexPositionIncorrectMessage());
                }
            }
        }
    }
}
