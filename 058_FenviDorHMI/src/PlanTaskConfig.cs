/*
 * Registers the plan-task configuration with a fixed identity, localized name, icon key, and its
 * view model and model types.
 */
using System;
using ICSharpCode.Core;

namespace FenviDor.HMI
{
    public class PlanTaskConfig:HMIConfigBase
    {
        /// <summary>
        /// The fixed id that each PlanTaskConfig instance assigns to Id.
        /// </summary>
        public static Guid Identity = new Guid("5861204C-88B1-4D74-9692-BC0295149B03");

        public PlanTaskConfig()
        {
            Id = Identity;
            Name = StringParser.Parse("${res:FenviDor.HMI.PlanTaskConfig_Name}");
            IconKey = "Icon.FenviDor.PlanTask";
            ViewModelType = typeof(PlanTaskConfigViewModel);
            ModelType = typeof(PlanTaskConfigInfo);
        }
    }
}
