/*
 * Editable, serializable usage block of an output setting, holding two flags and a child output
 * address, loaded from and saved to OutputSettingsUsageDto. OutputSettingsData creates it only
 * when output is used. The address provider and location manager reach the address through the
 * INewAddress view exposed by IOutputSettingsUsageData.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Common.OutputSettings;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Common.Variable;

namespace FenviDor.Hmi.Models.Components.Common.OutputSettings
{
    [Serializable]
    public class OutputSettingsUsageData : ReversableBusinessBase<OutputSettingsUsageData>, IOutputSettingsUsageData
    {
        public static readonly PropertyInfo<bool> OutputPositionProperty = RegisterProperty(c => c.OutputPosition);

        public bool OutputPosition
        {
            get { return GetProperty(OutputPositionProperty); }
            set { SetProperty(OutputPositionProperty, value); }
        }

        public static readonly PropertyInfo<bool> OutputSizeProperty = RegisterProperty(c => c.OutputSize);

        public bool OutputSize
        {
            get { return GetProperty(OutputSizeProperty); }
            set { SetProperty(OutputSizeProperty, value); }
        }

        public static readonly PropertyInfo<AddressData> OutputAddressProperty = RegisterProperty(c => c.OutputAddress, RelationshipTypes.Child);

        [NotNull]
        public AddressData OutputAddress
        {
            get { return GetProperty(OutputAddressProperty); }
            set { SetProperty(OutputAddressProperty, value); }
        }

        INewAddress IOutputSettingsUsageData.OutputAddress
        {
            get { return OutputAddress; }
        }

        /// <summary>
        /// Leaves OutputAddress unset, so it must be assigned before SaveTo, which dereferences it.
        /// </summary>
        public OutputSettingsUsageData()
        {
        }

        public OutputSettingsUsageData(OutputSettingsUsageDto dto)
        {
            // Property checks are bypassed so that loading from the DTO runs no business rules or
            // authorization per assignment.
            using (BypassPropertyChecks)
            {
                OutputPosition = dto.OutputPosition;
                OutputSize = dto.OutputSize;
                // The address is rebuilt as an AddressData from its DTO form, and SaveTo turns it
                // back through AddressData.SaveTo.
                OutputAddress = new AddressData(dto.OutputAddress);
            }
        }

        public OutputSettingsUsageDto SaveTo()
        {
            // All three values are always written; no flag decides what is kept.
            return new OutputSettingsUsageDto
                   {
                       OutputPosition = OutputPosition,
                       OutputSize = OutputSize,
                       OutputAddress = OutputAddress.SaveTo()
                   };
        }
    }
}
