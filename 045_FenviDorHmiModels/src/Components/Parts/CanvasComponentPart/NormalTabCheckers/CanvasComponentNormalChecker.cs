/*
 * Validates the normal-info tab of a canvas in two steps. First it checks that the address range,
 * starting at the canvas address and running for AddressLength entries, stays within the
 * addressable limit. Then it checks every address that the normal-info address provider yields.
 * Range errors are reported at the AddressLength frame, and address errors at each address's own
 * location.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.CanvasComponentPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.CanvasComponentPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Components.Parts.CanvasComponentPart.NormalTabCheckers
{
    /// <summary>
    /// 正常信息标签检验器
    /// </summary>
    public class CanvasComponentNormalChecker : IChecker
    {
        private const uint MaxMainAddress = 799999;

        private const uint MaxBitReferenceCount = 12800000;

        private const uint BitsPerWord = 16;

        private readonly ICanvasComponentNormalModel _model;
        
        public CanvasComponentNormalChecker([NotNull] ICanvasComponentNormalModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            // Plain bit addresses and word addresses share one limit: the range may not run past
            // MaxMainAddress. For example, main address 799000 and length 1500 give 799999 - 1500
            // - 799000 + 1 = -500, so an error is added that reports 1000 as the room left.
            if (_model.Address.AddressType == AddressType.Bit && !_model.Address.UseAddressReference)
            {
                long bitResult = MaxMainAddress - _model.AddressLength - _model.Address.MainAddress + 1;
                if (bitResult < 0)
                {
                    ruleContext.AddErrorResult(
                        string.Format(GetAddressLengthOutOfRangeMessage(), (MaxMainAddress - _model.Address.MainAddress + 1)),
                        parentLocation.AppendNew(CanvasComponentLocationTable.AddressLength));
                }
            }
            else if (_model.Address.AddressType == AddressType.Bit && _model.Address.UseAddressReference)
            {
                // A bit address used by reference is counted in bits, as main address times 16
                // plus the sub address. For example, main 799000, sub 0 and length 20000 give
                // 12800000 - 20000 - 12784000 = -4000, so an error is added that reports 16000 as
                // the room left.
                if (MaxBitReferenceCount - _model.AddressLength - (_model.Address.MainAddress * BitsPerWord) - _model.Address.SubAddress < 0)
                {
                    ruleContext.AddErrorResult(
                        string.Format(GetAddressLengthOutOfRangeMessage(), (MaxBitReferenceCount - _model.Address.MainAddress * BitsPerWord - _model.Address.SubAddress)),
                        parentLocation.AppendNew(CanvasComponentLocationTable.AddressLength));
                }
            }
            else if (_model.Address.AddressType == AddressType.Word)
            {
                long wordResult = MaxMainAddress - _model.AddressLength - _model.Address.MainAddress + 1;
                if (wordResult < 0)
                {
                    ruleContext.AddErrorResult(
                       string.Format(GetAddressLengthOutOfRangeMessage(), (MaxMainAddress - _model.Address.MainAddress + 1)),
                        parentLocation.AppendNew(CanvasComponentLocationTable.AddressLength));
                }
            }

            // Address types other than Bit and Word skip the range check but still reach these
            // per-address checks.
            var results = new CanvasNormalInfoAddressProvider(_model).GetAddresses(parentLocation);
            foreach (var result in results)
            {
                AddressUtils.Check(result.Address, ruleContext, result.Location);
            }
        }

        /// <summary>
        /// Reads the localized message from its resource key. Callers use it as a format string
        /// whose one argument is the remaining room.
        /// </summary>
        public static string GetAddressLengthOutOfRangeMessage()
        {
            return StringParser.Parse("${res:CanvasAddressOutOfRange}");
        }
    }
}
