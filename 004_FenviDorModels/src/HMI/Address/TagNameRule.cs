/*
 * Checks a tag name against the current project's tag libraries and against the address type it
 * will be used with. The effective properties are positional: index 0 must be DeviceId, index 1
 * AddressType, and an optional index 2 UseByteReference. Execute stops early when there is no
 * project, no DeviceId, or the openProgramFirst setting is "0". Otherwise a PLC in the variable
 * tag library is checked by tag name and DeviceId; failing that, a PLC in the device tag library
 * is checked by tag name and PLC id. Each path first requires the name to exist, then compares the
 * tag's width with the address type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Services;
using ICSharpCode.Core;

namespace FenviDor.Models.HMI.Address
{
    /// <summary>
    /// 标签名校验规则，需要联动检查 TagName 和 IndexPosition
    /// </summary>
    public class TagNameRule : CommonBusinessRule
    {
        private readonly IPropertyInfo _effectiveProperty;
        /// <summary>
        /// Kept in the caller's order, because Execute finds DeviceId, AddressType and
        /// UseByteReference by position.
        /// </summary>
        private readonly IList<IPropertyInfo> _effectiveProperties;
        /// <summary>
        /// A key read from ICSharpCode.Core.PropertyService; a stored value of exactly "0" turns
        /// off all tag-name checks.
        /// </summary>
        private const string OPEN_PROGRAM_FIRST = "openProgramFirst";
        public TagNameRule(
            [NotNull] IPropertyInfo primaryProperty,
            [NotNull] IEnumerable<IPropertyInfo> effectiveProperties)
            : base(primaryProperty)
        {
            if (primaryProperty == null)
            {
                throw new ArgumentNullException(nameof(primaryProperty));
            }

            if (InputProperties == null)
            {
                InputProperties = new List<IPropertyInfo>();
            }
            // The sequence is turned into an array once, which fixes its order for indexing. A
            // null sequence makes ToArray throw ArgumentNullException.
            var tmpProperties = effectiveProperties as IPropertyInfo[] ?? effectiveProperties.ToArray();
            _effectiveProperties = tmpProperties;
            InputProperties.Add(primaryProperty);
            InputProperties.AddRange(tmpProperties);
        }

        protected override void Execute(RuleContext context)
        {
            var fs = HmiServices.ProjectService.CurrentProject?.Services;
            if (fs == null)
            {
                return;
            }

            var tagName = (string)context.InputPropertyValues[PrimaryProperty];
            // DeviceId一定要有
            var deviceIdProperty = _effectiveProperties[0];
            // AddressType一定有
            var addressTypeProperty = _effectiveProperties[1];
            Guid deviceId;
            // A null DeviceId ends the rule with no error.
            if (context.InputPropertyValues[deviceIdProperty] != null)
            {
                deviceId = (Guid)context.InputPropertyValues[deviceIdProperty];
            }
            else
            {
                return;
            }
            var addressType = (AddressType)context.InputPropertyValues[addressTypeProperty];
            // 驱动参数规则
            var plcId = fs.DeviceService.GetPLCIdByDeviceId(deviceId);
            // This is a plain string comparison, so only the exact text "0" disables the checks.
            // The PLC lookup above has already run either way.
            if (ICSharpCode.Core.PropertyService.Get(OPEN_PROGRAM_FIRST) == "0")
            {
                return;
            }
            // 变量标签规则
            if (plcId != null && fs.VariableTagLibraryService.IsVariableTagDevice(plcId.Value))
            {
                // 变量标签
                if (fs.VariableTagLibraryService.IsVariableTagNameExists(tagName, deviceId) == false)
                {
                    // A missing name returns at once, so no width check runs for it.
                    context.AddErrorResult(AddressChecker.GetTagNameNotExsitMessage());
                    return;
                }
                // Any exception from the width lookup or the casts below becomes the generic error
                // message instead of escaping the rule.
                try
                {
                    var tagAddressWidthType = fs.VariableTagLibraryService.GetAddressTypeByTagName(tagName, deviceId);
                    bool useByteReference = false;
                    bool hasUseBtRef = false;
                    // UseByteReference is read only when exactly three effective properties were
                    // given and its value is not null.
                    if (_effectiveProperties.Count == 3)
                    {
                        IPropertyInfo useByteReferenceProperty = _effectiveProperties[2];
                        if (context.InputPropertyValues[useByteReferenceProperty] != null)
                        {
                            hasUseBtRef = true;
                            useByteReference = (bool)context.InputPropertyValues[_effectiveProperties[2]];
                        }
                    }
                    // For a Number address with a byte-reference value, a byte reference rejects
                    // Bit tags, and no byte reference rejects any tag that is not Bit. Example:
                    // byte reference true with a Word tag passes, while false with a Word tag gets
                    // the word message from the first else-if.
                    if (hasUseBtRef && addressType == AddressType.Number)
                    {
                        if (useByteReference && tagAddressWidthType == AddressWidthType.Bit)
                        {
                            context.AddErrorResult(AddressChecker.GetBitTagInvalidMessage());
                        }
                        else if (!useByteReference && tagAddressWidthType == AddressWidthType.Word)
                        {
                            context.AddErrorResult(AddressChecker.GetWordTagInvalidMessage());
                        }
                        else if (!useByteReference && tagAddressWidthType != AddressWidthType.Bit)
                        {
                            context.AddErrorResult(AddressChecker.GetWordTagInvalidMessage());
                        }
                    }
                    else
                    {
                        // With no byte-reference value, the same pairing as the device tag path
                        // applies: a Number address needs a Bit tag, a Bit address rejects a Bit
                        // tag, and other address types pass.
                        if (addressType == AddressType.Number && tagAddressWidthType != AddressWidthType.Bit)
                        {
                            context.AddErrorResult(AddressChecker.GetWordTagInvalidMessage());
                        }
                        if (addressType == AddressType.Bit && tagAddressWidthType == AddressWidthType.Bit)
                        {
                            context.AddErrorResult(AddressChecker.GetBitTagInvalidMessage());
                        }
                    }
                }
                catch
                {
                    // The generic message replaces any width error the exception may have cut
                    // short.
                    context.AddErrorResult(AddressChecker.GetErrorMessage());
                }
            }
            //按plc标签规则校验
            else if (plcId != null && fs.DeviceTagLibraryService.IsTagDevice(plcId.Value))
            {
                // The device tag library is looked up by PLC id, whereas the variable tag library
                // above uses DeviceId.
                if (fs.DeviceTagLibraryService.IsTagNameExists(tagName, plcId.Value) == false)
                {
                    context.AddErrorResult(AddressChecker.GetTagNameNotExsitMessage());
                    return;
                }
                var addressWidthType = fs.DeviceTagLibraryService.GetAddressTypeByTagName(tagName, plcId.Value);
                if (addressType == AddressType.Number&& addressWidthType!=AddressWidthType.Bit)
                {
                    context.AddErrorResult(AddressChecker.GetWordTagInvalidMessage());
                }
                if (addressType == AddressType.Bit && addressWidthType == AddressWidthType.Bit)
                {
                    context.AddErrorResult(AddressChecker.GetBitTagInvalidMessage());
                }
            }
        }
    }
}
