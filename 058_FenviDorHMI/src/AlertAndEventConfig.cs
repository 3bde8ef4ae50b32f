/*
 * Registers the alert-and-event HMI entry: a fixed Guid identity, a display name resolved from a
 * resource key, an icon key, and its view-model and model types.
 */
using System;
using FenviDor.Models.HMI;

namespace FenviDor.HMI
{
    public class AlertAndEventConfig : HMIConfigBase
    {
        /// <summary>
        /// Shared by every instance; the constructor copies it into Id.
        /// </summary>
        public static Guid Identity = new Guid("8639D256-79E2-4C08-A1EE-B49858ECB583");

        public AlertAndEventConfig()
        {
            Id = Identity;
            Name = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.AlertAndEventConfig_AlertAndEventInfo}");
            IconKey = "Icon.FenviDor.AlertAndEvent";
            ViewModelType = typeof(AlertAndEventInfoViewModel);
            ModelType = typeof (AlertAndEventConfigInfo);
        }
    }
}
