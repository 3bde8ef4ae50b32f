/*
 * Validates an address model against the project's devices, tag libraries, address labels and
 * formula registers. Each problem adds an error result at a location, and checking goes on rather
 * than stopping at the first error. Check takes one of three paths. A label address is resolved
 * through the label service, and the label's own address is checked. An address on a tag-library
 * or variable-tag device is checked by tag name and width. Any other device address is checked
 * against its formula register or its register limits. Station, sub-index and address references
 * are checked by new instances of this class, so their errors sit under locations appended to the
 * caller's parent location.
 */
using System;
using System.Data;
using System.Linq;

using Torvoto;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Services;
using FenviDor.Services.Fs;
using System.Configuration;

namespace FenviDor.Hmi.Models.Address
{
    /// <summary>
    /// 地址检查器。
    /// </summary>
    public class AddressChecker : IChecker
    {
        /// <summary>
        /// Address being validated; the methods here only read it.
        /// </summary>
        private readonly IAddress _addressModel;

        /// <summary>
        /// 地址检查器。
        /// </summary>
        public AddressChecker([NotNull] IAddress addressModel)
        {
            if (addressModel == null)
            {
                throw new ArgumentNullException("addressModel");
            }

            _addressModel = addressModel;
        }

        /// <summary>
        /// 对模型进行检查。
        /// </summary>
        /// <param name="ruleContext">检查的项目。</param>
        /// <param name="parentLocation">根节点的位置。</param>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            // Delegates with string mode off. The nested checkers for station, sub-index and
            // address references also use this overload, so only a top-level call can force the
            // string word count.
            Check(ruleContext, parentLocation, false);
        }

        /// <summary>
        /// 对模型进行检查。
        /// </summary>
        /// <param name="ruleContext">检查的项目。</param>
        /// <param name="parentLocation">根节点的位置。</param>
        /// <param name="isStringAddress">是否为字符串地址。</param>
        public void Check(IRuleContext ruleContext, Location parentLocation, bool isStringAddress)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }

            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            // A label address takes its register from the label. The device is checked only when
            // one is set, and a failed device check does not stop the label checks below.
            if (_addressModel.IsLabelAddress)
            {
                if (_addressModel.DeviceId != Guid.Empty)
                {
                    CheckDevice(ruleContext, parentLocation);
                }
                // A missing label and an unknown label are both reported at the AddressLabel
                // location. Only a label that resolves has its own address checked, with string
                // mode off.
                if (_addressModel.AddressLabelId.IsEmpty())
                {
                    ruleContext.AddErrorResult(GetAddressLabelIsRequiredMessage(), parentLocation.AppendNew(AddressLocationTable.AddressLabel));
                }
                else if (!ruleContext.Services.AddressLabelService.Labels.Contains(_addressModel.AddressLabelId))
                {
                    ruleContext.AddErrorResult(GetAddressLabelNotExistsMessage(), parentLocation.AppendNew(AddressLocationTable.AddressLabel));
                }
                else
                {
                    var addressLabel = ruleContext.Services.AddressLabelService.Labels.TryGetValue(_addressModel.AddressLabelId);
                    if (addressLabel != null)
                    {
                        AddressUtils.Check(addressLabel.Address, ruleContext, parentLocation, false);
                    }
                }
            }
            else if (CheckDevice(ruleContext, parentLocation))
            {
                // CheckDevice returned true only if Devices contains this id, so the lookup refers
                // to an existing device.
                var device = ruleContext.Services.DeviceService.Devices.GetValue(_addressModel.DeviceId);
                // With a PLC id, tag-library and variable-tag devices are validated by tag name
                // and return early. A null id, or a PLC of neither kind, falls through to the
                // recipe and register checks below.
                var plcId = ruleContext.Services.DeviceService.GetPLCIdByDeviceId(_addressModel.DeviceId);
                if (null != plcId)
                {
                    // Every branch of this block ends in return, so for these devices the
                    // address-reference check at the end of the method does not run.
                    if (ruleContext.Services.DeviceTagLibraryService.IsTagDevice(plcId.Value))
                    {
                        if (null == _addressModel.TagName)
                        {
                            ruleContext.AddErrorResult(GetTagNameNotExsitMessage(),
                                parentLocation.AppendNew(AddressLocationTable.DeviceTag));
                            return;
                        }
                        else if (!ruleContext.Services.DeviceTagLibraryService.IsTagNameExists(_addressModel.TagName, plcId.Value))
                        {
                            ruleContext.AddErrorResult(GetTagNameNotExsitMessage(),
                                parentLocation.AppendNew(AddressLocationTable.DeviceTag));
                            return;
                        }
                        else
                        {
                            // The tag's own width decides compatibility: a bit address needs a bit
                            // tag, and a word address must not point to a bit tag.
                            AddressWidthType tagAddressType = ruleContext.Services.DeviceTagLibraryService.GetAddressTypeByTagName(_addressModel.TagName, plcId.Value);

                            #region 校验tag与地址类型

                            if (_addressModel.AddressType == AddressType.Bit && tagAddressType != AddressWidthType.Bit)
                            {
                                ruleContext.AddErrorResult(GetWordTagInvalidMessage(),
                                    parentLocation.AppendNew(AddressLocationTable.DeviceTag));
                            }
                            if (_addressModel.AddressType == AddressType.Word && tagAddressType == AddressWidthType.Bit)
                            {
                                ruleContext.AddErrorResult(GetBitTagInvalidMessage(),
                                    parentLocation.AppendNew(AddressLocationTable.DeviceTag));
                            }

                            #endregion

                            // The word-count check uses the tag's width in place of a register
                            // width and reports under DeviceTag.
                            CheckWordCount(ruleContext,
                                parentLocation.AppendNew(AddressLocationTable.DeviceTag), tagAddressType, isStringAddress);
                            return;
                        }
                    }
                    else if(ruleContext.Services.VariableTagLibraryService.IsVariableTagDevice(plcId.Value))
                    {
                        // On this path the tag name is looked up by device id rather than by PLC
                        // id. A null name and an unknown name give the same error.
                        if (null == _addressModel.TagName)
                        {
                            ruleContext.AddErrorResult(GetTagNameNotExsitMessage(),
                                parentLocation.AppendNew(AddressLocationTable.DeviceTag));
                            return;
                        }
                        else if (!ruleContext.Services.VariableTagLibraryService.IsVariableTagNameExists(_addressModel.TagName, device.Id))
                        {
                            ruleContext.AddErrorResult(GetTagNameNotExsitMessage(),
                                parentLocation.AppendNew(AddressLocationTable.DeviceTag));
                            return;
                        }
                        else
                        {
                            var variableTagByName = ruleContext.Services.VariableTagLibraryService.GetVariableTagByName(_addressModel.TagName, _addressModel.DeviceId);
                            // For an array tag the main address is the element index and must lie
                            // within Start..End inclusive. For example, Start 0 and End 9 accept 0
                            // to 9 and report 10. Non-array tags skip this test.
                            if (null != variableTagByName && variableTagByName.IsArray)
                            {
                                if (_addressModel.MainAddress < variableTagByName.Start ||
                                    _addressModel.MainAddress > variableTagByName.End)
                                {
                                    ruleContext.AddErrorResult(
                                        GetTagIndexOutOfRangMessage(variableTagByName.Start, variableTagByName.End),
                                        parentLocation.AppendNew(AddressLocationTable.DeviceTag));    
                                }
                             
                            }
                        
                            AddressWidthType tagAddressType = ruleContext.Services.VariableTagLibraryService.GetAddressTypeByTagName(_addressModel.TagName, device.Id);

                            #region 校验tag与地址类型

                            // Same width rules as the tag-library path, except that a bit address
                            // may point at a non-bit tag when UseTagByteReference is set.
                            if (_addressModel.AddressType == AddressType.Bit && tagAddressType != AddressWidthType.Bit && !_addressModel.UseTagByteReference)
                            {
                                ruleContext.AddErrorResult(GetWordTagInvalidMessage(),
                                    parentLocation.AppendNew(AddressLocationTable.DeviceTag));
                            }
                            if (_addressModel.AddressType == AddressType.Word && tagAddressType == AddressWidthType.Bit)
                            {
                                ruleContext.AddErrorResult(GetBitTagInvalidMessage(),
                                    parentLocation.AppendNew(AddressLocationTable.DeviceTag));
                            }

                            #endregion

                            CheckWordCount(ruleContext,
                                parentLocation.AppendNew(AddressLocationTable.DeviceTag), tagAddressType, isStringAddress);


                            // Only variable-tag addresses get the index-position check.
                            CheckIndexPosition(ruleContext, parentLocation);
                            return;
                        }
                    }
                }

                // A recipe device is not checked against a register table. The address must name a
                // formula register that FormulaService reports as existing, and an empty id is
                // reported the same way.
                if (device.DeviceType == DeviceType.Recipe)
                {
                    if (_addressModel.FormulaRegisterId.Id.IsEmpty() ||
                        !ruleContext.Services.FormulaService.Exists(_addressModel.FormulaRegisterId.Id))
                    {
                        ruleContext.AddErrorResult(GetFormulaNotExistsMessage(),
                            parentLocation.AppendNew(AddressLocationTable.Register));
                    }
                }
                else
                {
                    // A null register means the address cannot be resolved to a register on this
                    // device. The error goes to the Device location, and every register-dependent
                    // check is skipped.
                    var register = AddressHelper.TryGetRegister(_addressModel, ruleContext.Services.DeviceService);

                    if (register == null)
                    {
                        ruleContext.AddErrorResult(GetRegisterInvalidMessage(),
                            parentLocation.AppendNew(AddressLocationTable.Device));
                    }
                    else
                    {
                        // A bit taken from inside a register by byte reference is accepted only on
                        // Word or DWord registers.
                        if (_addressModel.AddressType == AddressType.Bit && _addressModel.UseByteReference)
                        {
                            if (register.AddressWidth != AddressWidthType.Word &&
                                register.AddressWidth != AddressWidthType.DWord)
                            {
                                ruleContext.AddErrorResult(GetUseWordRegisterAsBitInvalidMessage(),
                                    parentLocation.AppendNew(AddressLocationTable.MainAddress));
                            }
                        }

                        // Word count, main address, sub address and then the nested references are
                        // checked in turn, each adding its own errors, so one address can collect
                        // several.
                        CheckWordCount(ruleContext,
                            parentLocation.AppendNew(AddressLocationTable.Device), register.AddressWidth, isStringAddress);

                        CheckMainAddress(ruleContext, parentLocation, register);

                        CheckSubAddress(ruleContext, parentLocation, register);

                        // The station address is itself an address. It is validated recursively,
                        // with its errors located under StationReference.
                        if (_addressModel.UseStationReference)
                        {
                            if (_addressModel.StationAddress == null)
                            {
                                ruleContext.AddErrorResult(GetAddressReferenceIsRequired(),
                                    parentLocation.AppendNew(AddressLocationTable.StationReference));
                            }
                            else
                            {
                                var checker = new AddressChecker(_addressModel.StationAddress);
                                checker.Check(ruleContext, parentLocation.AppendNew(AddressLocationTable.StationReference));
                            }
                        }

                        // On a register with a sub-index, a constant index is range-checked
                        // against the register. A variable index must be an address, which is then
                        // checked recursively.
                        if (register.HasSubIndex)
                        {
                            if (_addressModel.NewSubAddressIndexType == NumberType.Constant)
                            {
                                CheckSubAddressIndex(ruleContext, parentLocation, register);
                            }
                            else
                            {
                                if (_addressModel.NewSubAddressIndex == null)
                                {
                                    ruleContext.AddErrorResult(GetAddressReferenceIsRequired(),
                                        parentLocation.AppendNew(AddressLocationTable.NewSubAddressIndex));
                                }
                                else
                                {
                                    var checker = new AddressChecker(_addressModel.NewSubAddressIndex);
                                    checker.Check(ruleContext, parentLocation.AppendNew(AddressLocationTable.NewSubAddressIndex));
                                }
                            }
                        }
                    }
                }
            }

            // Reached on the label and register paths, and also when CheckDevice failed; the
            // tag-device paths return before this point.
            if (_addressModel.UseAddressReference)
            {
                if (_addressModel.AddressReference == null)
                {
                    ruleContext.AddErrorResult(GetAddressReferenceIsRequired(),
                        parentLocation.AppendNew(AddressLocationTable.AddressReference));
                    return;
                }

                var checker = new AddressChecker(_addressModel.AddressReference);
                checker.Check(ruleContext, parentLocation.AppendNew(AddressLocationTable.AddressReference));
            }
        }

        /// <summary>
        /// Only bit addresses that use a byte reference, or whose register has a sub-address, are
        /// checked. The upper limit comes from AddressHelper, based on the address type, the
        /// register width and SubAddrLen.
        /// </summary>
        private void CheckSubAddress(IRuleContext ruleContext, Location parentLocation, IRegister register)
        {
            if (_addressModel.AddressType != AddressType.Bit ||
                (!_addressModel.UseByteReference && !register.HasSubAddr))
            {
                return;
            }

            // Check the sub address.
            uint maxSubAddress;
            try
            {
                maxSubAddress = AddressHelper.GetMaxSubAddress(_addressModel.AddressType,
                    _addressModel.UseByteReference,
                    register.AddressWidth,
                    register.SubAddrLen);
            }
            catch (InvalidOperationException)
            {
                // An InvalidOperationException from GetMaxSubAddress is reported as an unsupported
                // width for this register instead of reaching the caller.
                ruleContext.AddErrorResult(GetUnvalidAddressWidthTypeMessage(register.AddressWidth.ToString()),
                    parentLocation.AppendNew(AddressLocationTable.SubAddress));
                return;
            }

            // The accepted range is 0..max inclusive. For example, a maximum of 15 accepts 15 and
            // reports 16 with the range 0..15.
            if (_addressModel.SubAddress > maxSubAddress)
            {
                ruleContext.AddErrorResult(GetInvalidSubAddressMessage(0, maxSubAddress),
                    parentLocation.AppendNew(AddressLocationTable.SubAddress));
            }
        }

        /// <summary>
        /// Both bounds are inclusive. The HasSubIndex guard makes the method a no-op for registers
        /// without a sub-index, even though the caller already tests this.
        /// </summary>
        private void CheckSubAddressIndex(IRuleContext ruleContext, Location parentLocation, IRegister register)
        {
            if (!register.HasSubIndex)
            {
                return;
            }

            // Check the sub address index.
            if (_addressModel.SubAddressIndex < register.SubIndexMin ||
                _addressModel.SubAddressIndex > register.SubIndexMax)
            {
                ruleContext.AddErrorResult(GetInvalidSubAddressIndexMessage(register.SubIndexMin, register.SubIndexMax),
                    parentLocation.AppendNew(AddressLocationTable.SubAddressIndex));
            }
        }

        /// <summary>
        /// On a device with shifted addresses, the entered main address is relative to the device
        /// base address. It is moved by MinAddress minus base before the range test, and the error
        /// shows the range shifted back. For example, MinAddress 1000, MaxAddress 1999 and base 1
        /// give a shift of 999. Entering 1 becomes 1000 and passes, while 1001 becomes 2000 and is
        /// reported with the range 1..1000.
        /// </summary>
        private void CheckMainAddress(IRuleContext ruleContext, Location parentLocation, IRegister register)
        {
            // Check the main address
            bool isDeviceTagMode = ruleContext.Services.DeviceService.HasShiftAddress(_addressModel.DeviceId);
            var baseAddress = ruleContext.Services.DeviceService.GetBaseAddressByDeviceId(_addressModel.DeviceId);
            var deviceBaseAddressDValue = register.MinAddress - baseAddress;

            var mainAddress = isDeviceTagMode
                ? _addressModel.MainAddress + deviceBaseAddressDValue
                : _addressModel.MainAddress;

            if (mainAddress < register.MinAddress || mainAddress > register.MaxAddress)
            {
                if (isDeviceTagMode)
                {
                    ruleContext.AddErrorResult(
                        GetInvalidMainAddressMessage(register.MinAddress - (uint) deviceBaseAddressDValue,
                            register.MaxAddress - (uint) deviceBaseAddressDValue),
                        parentLocation.AppendNew(AddressLocationTable.MainAddress));
                }
                else
                {
                    ruleContext.AddErrorResult(GetInvalidMainAddressMessage(register.MinAddress, register.MaxAddress),
                        parentLocation.AppendNew(AddressLocationTable.MainAddress));
                }
            }
        }

        /// <summary>
        /// Returns true only when the id is non-empty and present in DeviceService.Devices. Each
        /// failure adds one error at the Device location and returns false.
        /// </summary>
        private bool CheckDevice(
            IRuleContext ruleContext,
            Location parentLocation)
        {
            if (_addressModel.DeviceId.IsEmpty())
            {
                ruleContext.AddErrorResult(GetDeviceCanNotEmptyMessage(),
                    parentLocation.AppendNew(AddressLocationTable.Device));
                return false;
            }

            if (!ruleContext.Services.DeviceService.Devices.Contains(_addressModel.DeviceId))
            {
                ruleContext.AddErrorResult(GetDeviceNotExistsMessage(),
                    parentLocation.AppendNew(AddressLocationTable.Device));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Applies only to NewAddressToWriteableAddressAdapter models that do not set
        /// IgnoreAddressLengthCheck; other address models are not checked.
        /// </summary>
        private void CheckWordCount(IRuleContext ruleContext,
            Location parentLocation,
            AddressWidthType addressWidthType, bool isStringAddress)
        {
            var entity = _addressModel as NewAddressToWriteableAddressAdapter;
            if (entity != null && !entity.IgnoreAddressLengthCheck)
            {
                int registerWordCount;
                // Strings use the word count the new address occupies, and other types use their
                // data type's word count. String mode comes from the caller's flag or from the
                // model's DataType.
                if (isStringAddress || _addressModel.DataType == DataType.String)
                {
                    registerWordCount = entity.NewAddress.OccupiedWord;
                }
                else
                {
                    registerWordCount = entity.DataType.GetWordCount();
                }

                var referenceWordCount = addressWidthType.GetWordCount();
                // The value must cover a whole number of the width's words. For example, 3 words
                // against a 2-word width gives 3 % 2 = 1 and is reported, while 4 words gives 0
                // and passes. The error uses the location the caller already built.
                if (registerWordCount % referenceWordCount != 0)
                {
                    ruleContext.AddErrorResult(GetRegisterLengthIncorrectMessage(), parentLocation);
                }
            }
        }


        /// <summary>
        /// Asks VariableTagLibraryService whether the index position suits the variable tag. The
        /// position comes from the adapter's NewAddress or from an AddressModel; any other model
        /// type is not checked.
        /// </summary>
        private void CheckIndexPosition(IRuleContext ruleContext, Location parentLocation)
        {
            //校验下标位置
            if (_addressModel != null)
            {
                var entity = _addressModel as NewAddressToWriteableAddressAdapter;
                if (entity != null)
                {
                    bool supportMultiArray = false;
                    // && binds tighter than ||. The check therefore runs when the app setting
                    // parses as true and UseIndex is set, or whenever IndexPosition is above 0,
                    // whatever the setting. A missing or non-boolean setting parses as false.
                    if ((Boolean.TryParse(ConfigurationManager.AppSettings["VariableTagSupportMultiArray"], out supportMultiArray) && supportMultiArray)
                        && entity.NewAddress.UseIndex || entity.NewAddress.IndexPosition > 0)
                    {
                        //校验下标位置是否能够被tag使用
                        if (!ruleContext.Services.VariableTagLibraryService.IsIndexPositionValidForVariableTag(_addressModel.DeviceId, _addressModel.TagName, entity.NewAddress.IndexPosition))
                        {
                            ruleContext.AddErrorResult(
                                    GetIndexPositionIncorrectMessage(),
                                    parentLocation.AppendNew(AddressLocationTable.DeviceTag));
                        }
                    }
                }
                else
                {
                    var addressModel = _addressModel as AddressModel;
                    if (addressModel != null)
                    {
                        bool supportMultiArray = false;
                        // Same precedence as above, with UseAddressReference in place of UseIndex.
                        if ((Boolean.TryParse(ConfigurationManager.AppSettings["VariableTagSupportMultiArray"], out supportMultiArray) && supportMultiArray)
                            && addressModel.UseAddressReference || addressModel.IndexPosition > 0)
                        {
                            //校验下标位置是否能够被tag使用
                            if (!ruleContext.Services.VariableTagLibraryService.IsIndexPositionValidForVariableTag(_addressModel.DeviceId, _addressModel.TagName, addressModel.IndexPosition))
                            {
                                ruleContext.AddErrorResult(
                                        GetIndexPositionIncorrectMessage(),
                                        parentLocation.AppendNew(AddressLocationTable.DeviceTag));
                            }
                        }
                    }
                }
            }
        }
        #region 消息

        /// <summary>
        /// 获取TAG索引超出范围消息
        /// </summary>
        public static string GetTagIndexOutOfRangMessage(int start, int end)
        {
            // These message helpers resolve resource keys through StringParser; the Format
            // variants insert the given bounds or width name into the resource text.
            return StringParser.Format("${res:StructTag_InvalidTagIndex}", start, end);
        }

        /// <summary>
        /// 获取“设备不能为空”消息字符串。
        /// </summary>
        public static string GetDeviceCanNotEmptyMessage()
        {
            return StringParser.Parse("${res:Address_DeviceCanNotEmptyMessage}");
        }

        /// <summary>
        /// 获取设备不存在。
        /// </summary>
        public static string GetDeviceNotExistsMessage()
        {
            return StringParser.Parse("${res:引用的设备不存在}");
        }

        /// <summary>
        /// 获取“地址引用不能为空”消息字符串。
        /// </summary>
        public static string GetAddressReferenceIsRequired()
        {
            return
                StringParser.Parse("${res:FenviDor.Models.HMI.AddressInfo_AddressReferenceIsRequired}");
        }

        /// <summary>
        /// 获取“地址标签不能为空”消息字符串。
        /// </summary>
        public static string GetAddressLabelIsRequiredMessage()
        {
            return StringParser.Parse("${res:FenviDor.Models.HMI.AddressInfo_AddressLabelIsRequired}");
        }

        /// <summary>
        /// 引用的地址标签不存在。
        /// </summary>
        public static string GetAddressLabelNotExistsMessage()
        {
            return StringParser.Parse("${res:引用的地址标签不存在。}");
        }

        /// <summary>
        /// 获取“无效的主地址。”消息字符串。
        /// </summary>
        /// <param name="minAddress">地址的下限。</param>
        /// <param name="maxAddress">地址的上限。</param>
        public static string GetInvalidMainAddressMessage(uint minAddress, uint maxAddress)
        {
            return StringParser.Format("${res:Address_UnvalidMainAddress}", minAddress, maxAddress);
        }

        /// <summary>
        /// 获取“无效的子地址。”消息字符串。
        /// </summary>
        /// <param name="minAddress">地址的下限。</param>
        /// <param name="maxAddress">地址的上限。</param>
        public static string GetInvalidSubAddressMessage(uint minAddress, uint maxAddress)
        {
            return StringParser.Format("${res:Address_UnvalidSubAddress}", minAddress, maxAddress);
        }

        /// <summary>
        /// 获取“无效的子地址索引。”消息字符串。
        /// </summary>
        /// <param name="subIndexMin">地址索引的下限。</param>
        /// <param name="subIndexMax">地址索引的上限。</param>
        public static string GetInvalidSubAddressIndexMessage(uint subIndexMin, uint subIndexMax)
        {
            return StringParser.Format("${res:Address_UnvalidSubAddressIndex}", subIndexMin, subIndexMax);
        }

        /// <summary>
        /// 获取“寄存器不能为空。”消息字符串
        /// </summary>
        public static string GetRegisterCanNotEmptyMessage()
        {
            return StringParser.Parse("${res:Address_RegisterCanNotEmpty}");
        }

        /// <summary>
        /// 获取公式寄存器不存在。
        /// </summary>
        public static string GetFormulaNotExistsMessage()
        {
            return StringParser.Parse("${res:Address.FormulaAddressIsNotExsitsMessage}");
        }

        /// <summary>
        /// 获取“寄存器无效。”消息字符串
        /// </summary>
        public static string GetRegisterInvalidMessage()
        {
            return StringParser.Parse("${res:Address_RegisterInvalid}");
        }

        /// <summary>
        /// 获取“标签与类型不匹配。”消息字符串
        /// </summary>
        public static string GetWordTagInvalidMessage()
        {
            // Used when a bit address refers to a tag whose width is not Bit.
            return StringParser.Parse("${res:WordTagInvalid}");
        }

        /// <summary>
        /// 获取“标签与类型不匹配。”消息字符串
        /// </summary>
        public static string GetBitTagInvalidMessage()
        {
            // Used when a word address refers to a bit tag.
            return StringParser.Parse("${res:BitTagInvalid}");
        }

        /// <summary>
        /// 获取“当前标签暂时不支持。”消息字符串。
        /// </summary>
        public static string GetErrorMessage()
        {
            return StringParser.Parse("${res:FenviDor.The.current.label.is.not.currently.supported}");
        }

        /// <summary>
        /// 获取“标签名不存在”
        /// </summary>
        public static string GetTagNameNotExsitMessage()
        {
            // Used by both tag paths, both for a missing tag name and for a name the library does
            // not know.
            return StringParser.Parse("${res:TagNameNotExsit}");
        }

        /// <summary>
        /// 获取 “标签名与ID不匹配”
        /// </summary>
        public static string GetTagNameAndIdNotMatchMessage()
        {
            return StringParser.Parse("${res:TagNameAndIdNotMatch}");
        }

        /// <summary>
        /// 获取 “寄存器长度与点位类型不匹配”
        /// </summary>
        public static string GetRegisterLengthIncorrectMessage()
        {
            // Reported by CheckWordCount when the word count is not a whole multiple of the
            // width's word count.
            return StringParser.Parse("${res:RegisterLengthIncorrect}");
        }

        /// <summary>
        /// 获取 “下标索引变量格式不正确”
        /// </summary>
        public static string GetIndexPositionIncorrectMessage()
        {
            return StringParser.Parse("${res:IndexPositionIncorrect}");
        }

        /// <summary>
        /// 获取 “无效的地址类型”
        /// </summary>
        public static string GetUnvalidAddressWidthTypeMessage(string addressWidthType)
        {
            // Takes the width name as text; CheckSubAddress uses it when no maximum sub-address
            // can be computed.
            return StringParser.Format("${res:Address_UnvalidAddressWidthType}", addressWidthType);
        }

        /// <summary>
        /// 获取 “寄存器类型与偏移量不匹配”
        /// </summary>
        public static string GetUseWordRegisterAsBitInvalidMessage()
        {
            // Reported when a byte-referenced bit address sits on a register that is neither Word
            // nor DWord.
            return StringParser.Parse("${res:UseWordRegisterAsBitInvalid}");
        }

        /// <summary>
        /// 获取 “无效的位偏移量”
        /// </summary>
        public static string GetWordOffsetInvalidMessage()
        {
            return StringParser.Parse("${res:HMI_COMP_BitCondition_InvalidBitOffset}");
        }

        #endregion
    }
}
