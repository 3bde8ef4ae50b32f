/*
 * Registers the operation record settings page as an HMI configuration entry, setting in the
 * constructor its fixed identity, localized name, icon key, and the view-model and model types
 * that open it.
 */
using System;
using FenviDor.Models;
using FenviDor.Models.HMI;
using FenviDor;
using FenviDor.HMIConfiguration;

namespace FenviDor.HMI
{
    public class OperationRecordConfig : HMIConfigBase
    {
        public static readonly Guid Identity = new Guid("A1179FE9-2B70-4C6E-B8F9-D8B4232D5285");

        public OperationRecordConfig()
        {
            Id = Identity;
            Name = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.OperationRecord.Name}");
            IconKey = "Icon.FenviDor.OperateLog";
            ViewModelType = typeof(OperationRecordViewModel);
            ModelType = typeof(OperationRecordInfo);
        }
    }
}
