/*
 * Editable, serializable model of an output setting, made of a UseOutput flag plus an optional
 * usage child, loaded from and saved back to OutputSettingsDto. The usage child is created only
 * when the DTO has output enabled, and saving writes it only when output is on and the child is
 * present.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Common.OutputSettings;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Common.Variable;

namespace FenviDor.Hmi.Models.Components.Common.OutputSettings
{
    [Serializable]
    public class OutputSettingsData : ReversableBusinessBase<OutputSettingsData>, IOutputSettingsData
    {
        public static readonly PropertyInfo<bool> UseOutputProperty = RegisterProperty(c => c.UseOutput);

        public bool UseOutput
        {
            get { return GetProperty(UseOutputProperty); }
            set { SetProperty(UseOutputProperty, value); }
        }

        public static readonly PropertyInfo<OutputSettingsUsageData> UsageProperty = RegisterProperty(c => c.Usage, RelationshipTypes.Child);

        [CanBeNull]
        public OutputSettingsUsageData Usage
        {
            get { return GetProperty(UsageProperty); }
            set { SetProperty(UsageProperty, value); }
        }

        /// <summary>
        /// Readers through IOutputSettingsData get the same child typed as
        /// IOutputSettingsUsageData, and may get null.
        /// </summary>
        IOutputSettingsUsageData IOutputSettingsData.Usage
        {
            get { return Usage; }
        }

        public OutputSettingsData(OutputSettingsDto dto)
        {
            // Bypassing property checks keeps the load from running business rules or
            // authorization on each assignment.
            using (BypassPropertyChecks)
            {
                UseOutput = dto.UseOutput;

                if (dto.UseOutput)
                {
                    Usage = new OutputSettingsUsageData(dto.Usage);
                }
            }
        }

        public OutputSettingsDto SaveTo()
        {
            var result = new OutputSettingsDto
                         {
                             UseOutput = UseOutput
                         };

            // With UseOutput false, any usage data is left out of the DTO, so a save followed by a
            // reload drops it.
            if (UseOutput && Usage != null)
            {
                result.Usage = Usage.SaveTo();
            }

            return result;
        }
    }
}
