/*
 * Registers the payment settings page as an HMI configuration entry with a fixed Identity, a
 * localized name, an icon key, and the view-model and model types used to build it.
 */
using System;
using Csla;
using FenviDor.Hmi;
using FenviDor.Project;
using ICSharpCode.Core;

namespace FenviDor.HMI
{
    public class PaymentConfig: HMIConfigBase
    {
        public static readonly Guid Identity = new Guid("F5DED772-227D-8D14-B860-4AFCC347EC31");

        public PaymentConfig()
        {
            Id = Identity;
            Name = StringParser.Parse("${res:FenviDor.Build.Payment}");
            IconKey = "Icon.FenviDor.PLCControl";
            ViewModelType = typeof(PaymentConfigViewModel);
            ModelType = typeof(PaymentConfigInfo);
        }
    }
}
