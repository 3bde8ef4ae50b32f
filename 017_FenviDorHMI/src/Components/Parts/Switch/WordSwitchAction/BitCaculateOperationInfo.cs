/*
 * Editable CSLA model holding the bitwise mode and the unsigned bit digit of a bit-calculation
 * action. Load checks the data, records it as the model's source, copies both values with property
 * checks bypassed and returns the same instance.
 */
using System;
using Csla;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Model;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions;

namespace FenviDor.Hmi.Components.Parts.Switch.WordSwitchAction
{
    public class BitCaculateOperationInfo : DataModelBase<BitCaculateOperationInfo, BitCaculateOperationData>
    {
        private readonly IDependencyResolver _resolver;

        public static readonly PropertyInfo<SwitchBitwiseMode> BitwiseModeProperty
          = RegisterProperty<SwitchBitwiseMode>(c => c.BitwiseMode);

        public SwitchBitwiseMode BitwiseMode
        {
            get
            {
                return GetProperty(BitwiseModeProperty);
            }

            set
            {
                SetProperty(BitwiseModeProperty, value);
            }
        }

        /// <summary>
        /// Stored as uint, so the digit cannot be negative.
        /// </summary>
        public static readonly PropertyInfo<uint> BitwiseDigitProperty
          = RegisterProperty<uint>(c => c.BitwiseDigit);

        public uint BitwiseDigit
        {
            get
            {
                return GetProperty(BitwiseDigitProperty);
            }

            set
            {
                SetProperty(BitwiseDigitProperty, value);
            }
        }

        public BitCaculateOperationInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        public BitCaculateOperationInfo Load([NotNull] BitCaculateOperationData data)
        {
            // A null data argument throws before either property is touched.
            Data = data ?? throw new ArgumentNullException(nameof(data));

            // Bypassing property checks loads the stored values without running CSLA rules or
            // authorization on each setter.
            using (BypassPropertyChecks)
            {
                BitwiseMode = data.BitwiseMode;
                BitwiseDigit = data.BitwiseDigit;
            }
            return this;
        }

    }
}
