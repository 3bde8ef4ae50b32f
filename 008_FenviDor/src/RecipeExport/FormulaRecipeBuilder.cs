/*
 * Turns one formula (recipe) model into the `RcpPrm` record the build emits, and writes two side
 * files for it. `ToRcpPrm` works in stages. It takes the header flags from `GetRecipeFlags` and
 * compiles the optional control addresses. It then builds one `ItemPrm` per plain data item or
 * group member and adds the operation bits, CSV import/export settings and status address. It
 * writes an initial-data CSV through `BuildRecipeDataTable` and `SaveToCsv`, and finally a JSON
 * description of every item. The current project's services are read through `HmiServices`, and
 * the static `VariableTagService` field is overwritten while group member addresses are resolved.
 * Any exception is reported as a build error for the formula, and `ToRcpPrm` then returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.IO;

using Torvoto;
using Torvoto.Encoding.Conversion;
using Torvoto.Obdetor.Commons;
using FenviDor.Build;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Components.Common;
using FenviDor.Components.Common.NumericLimit;
using FenviDor.DBModel;
using FenviDor.HMI.Formula;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.Formula;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.NumericLimit;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Models.Formula;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using AddressCompiler;
using IAddressInfo = AddressInfos.IAddressInfo;
using AlarmLimits;
using BuildContexts;
using Db2CsvExportSettings;
using ImportBinding;
using LocalizationTables;
using PathUtilities;
using TextLibrary;

#pragma warning disable
namespace RecipeExport
{
    /// <summary>
    /// Static host for the `ToRcpPrm` extension and its helpers. The only state kept between calls
    /// is the `VariableTagService` field; everything else is built per call from the arguments and
    /// from the current project's services.
    /// </summary>
    static class FormulaRecipeBuilder
    {
        /// <summary>
        /// Filled from the current project's variable tag library service each time a group
        /// member's tag is found, and read straight away as `IReadonlyVariableTagService` to get
        /// the tag's register. Because the field is static, its value stays after the call and is
        /// shared by every caller.
        /// </summary>
        public static object VariableTagService;
        /// <summary>
        /// Builds the recipe record from `a`, which every step casts to `FormulaModel`. `b`, `c`,
        /// `f`, `g` and `i` are passed unchanged to every `RegisterCompiler.CreateVarFromAddress`
        /// call, and `c` is also cast to `IReadonlyDeviceService`. `p` is cast to
        /// `ITextLibraryAccess` and `w` to `IReadonlyLanguageConfigService`; `t` and `w` go to
        /// `LocalizationTableBuilder`. `x` is the build context used for paths, string indexes and
        /// alarm ranges. `y` is written into the JSON as the item index, names the JSON file, and
        /// `y - 1` names its folder. The method also writes back into the model it reads.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static RcpPrm ToRcpPrm(this object a, Func<IAddressInfo, int> b, object c, object f, object g, object i, object o, object p, object t, object w, object x, int y)
        {
            // Everything below runs inside one try block. A failure anywhere, from an address
            // compile to a file write, drops to the catch, which reports the formula and returns
            // null. Files already written and model fields already changed stay as they are.
            try
            {
                RcpPrm rcpPrm = new RcpPrm();
                // Starts the flag word with the bits `GetRecipeFlags` derives from the normal
                // settings. Bits 16, 19, 20, 21 and 22 are added further down, each under its own
                // condition.
                rcpPrm._flag = GetRecipeFlags((a as FormulaModel).NormalInfo);

                rcpPrm._nWords = (uint)(a as FormulaModel).NormalInfo.FormulaLength;
                rcpPrm.Name = (a as FormulaModel).NormalInfo.Name;

                // Each of these three addresses is compiled only when its switch is on; otherwise
                // the field is left null. They are compiled with a final argument of false, while
                // the operation and status addresses further down use true.
                rcpPrm._index = (a as FormulaModel).NormalInfo.IsUseExternalAddress ? RegisterCompiler.CreateVarFromAddress((a as FormulaModel).NormalInfo.ExternalAddress, b, c, f, g, i, false) : null;

                rcpPrm._clrNow = (a as FormulaModel).NormalInfo.IsClearCurrentFormulaAddress ? RegisterCompiler.CreateVarFromAddress((a as FormulaModel).NormalInfo.CurrentFormulaAddress, b, c, f, g, i, false) : null;

                rcpPrm._clrAll = (a as FormulaModel).NormalInfo.IsClearAllFormulaAddress ? RegisterCompiler.CreateVarFromAddress((a as FormulaModel).NormalInfo.AllFormulaAddress, b, c, f, g, i, false) : null;

                // Bit 16 is set for every recipe, whatever the settings, on top of the fixed
                // 0x40000 bit from `GetRecipeFlags`.
                BitHelper.SetBitOn(ref rcpPrm._flag, 16);
                rcpPrm._itms = new DataItemSet();

                // Set here to the number of top-level entries and overwritten after the loop with
                // the number of items actually emitted. Example: two plain items plus a group of
                // three members give 3 here and 5 at the end.
                rcpPrm._itms._nItms = (a as FormulaModel).FormulaDataInfo.FormulaDataInfos.Count;

                // Counts one per emitted `ItemPrm`: one per plain item and one per group member. A
                // group entry itself adds nothing.
                int formulaDataItemCount = 0;
                foreach (var formulaDataInfo in (a as FormulaModel).FormulaDataInfo.FormulaDataInfos)
                {
                    // A group entry emits one `ItemPrm` per member and no item of its own. Each
                    // member takes its type, format and name from the member, but its offset and
                    // device address from the group entry.
                    if (formulaDataInfo.IsDataGroup)
                    {
                        int j = 0;
                        // Byte offset of the first member: the group's `AdressNum` doubled.
                        // `AdressNum` is treated as a word number, and two bytes make one word.
                        var nAdr = formulaDataInfo.AdressNum * 2;
                        foreach (var formulaData in formulaDataInfo.GroupFormulaData)
                        {
                            formulaDataItemCount += 1;

                            var oneGroupWc = formulaDataInfo.DataType.GetWordCount();
                            // From the second member on, the offset grows by twice the group
                            // type's word count on each pass. The steps add up across passes.
                            // Example: `AdressNum` 3 and a type whose `GetWordCount` is 2 give
                            // offsets 6, 10 and 14.
                            if (j != 0)
                            {
                                nAdr = nAdr + oneGroupWc * 2;
                            }
                            // Default item: length 1, no flags, an empty name, and an integer zero
                            // as `_var`. The zero stays when no device address is resolved below.
                            var ip = new ItemPrm()
                            {
                                _len = 1,
                                _flag = 0,
                                _offset = nAdr,
                                chnPrm = new LstChnPrm(),
                                _name = new TStr(),
                                _var = VarFactory.IntToVar(0)
                            };
                            // Low bits of the item flag hold a type code from 0 to 11. Types not
                            // listed here (SByte, Byte, DWord, UInt32) keep code 0, the same as
                            // BIT.
                            switch (formulaData.DataType.FromDto())
                            {
                                case DataType.Bit:
                                    ip._flag |= 0;
                                    break;
                                case DataType.Int16:
                                    ip._flag |= 1;
                                    break;
                                case DataType.Int32:
                                    ip._flag |= 2;
                                    break;
                                case DataType.Int64:
                                    ip._flag |= 3;
                                    break;
                                case DataType.USINT:
                                    ip._flag |= 4;
                                    break;
                                case DataType.UInt16:
                                    ip._flag |= 5;
                                    break;
                                case DataType.UDINT:
                                    ip._flag |= 6;
                                    break;
                                case DataType.String:
                                    ip._flag |= 7;
                                    // A string member in a group always gets length 2, whatever
                                    // its string length. A plain string item instead gets twice
                                    // its `StringLength`.
                                    ip._len = 2;
                                    break;
                                case DataType.LWord:
                                    ip._flag |= 8;
                                    break;
                                case DataType.Bool:
                                    ip._flag |= 9;
                                    break;
                                case DataType.Real:
                                    ip._flag |= 10;
                                    break;
                                case DataType.LReal:
                                    ip._flag |= 11;
                                    break;
                            }
                            ip.chnPrm = new LstChnPrm();
                            // Display format and limits apply only to non-string types; string
                            // members keep an empty `LstChnPrm`.
                            if (formulaData.DataType.FromDto() != DataType.String)
                            {
                                // Bool members are forced to no leading zeros, one integer digit,
                                // no decimals and limits 0..1. These values are written back into
                                // the member model, so the JSON written later shows them too.
                                if (formulaData.DataType.FromDto() == DataType.Bool)
                                {
                                    formulaData.IsLeadZero = false;
                                    formulaData.IntergerPlace = 1;
                                    formulaData.DecimalPlace = 0;
                                    formulaData.MinLimit.Constant = 0;
                                    formulaData.MaxLimit.Constant = 1;
                                }
                                // Passing 16 sets bit 4 of the format flags for leading zeros.
                                if (formulaData.IsLeadZero)
                                {
                                    ip.chnPrm._flag |= 16;
                                }
                                ip.chnPrm._nInts = Convert.ToUInt32(formulaData.IntergerPlace);
                                // For these five types the integer digit count is one more than
                                // configured. Example: an Int16 with 5 integer places gets
                                // `_nInts` 6, while an Int32 with 5 gets 5.
                                if (formulaData.DataType.FromDto() == DataType.Int16 ||
                                    formulaData.DataType.FromDto() == DataType.Int64 ||
                                    formulaData.DataType.FromDto() == DataType.UDINT ||
                                    formulaData.DataType.FromDto() == DataType.LWord ||
                                    formulaData.DataType.FromDto() == DataType.LReal)
                                {
                                    ip.chnPrm._nInts = (uint)(formulaData.IntergerPlace + 1);
                                }
                                else
                                {
                                    // Other types need at least one integer digit. A configured 0
                                    // becomes 1 and is also stored back into the member model.
                                    if (formulaData.IntergerPlace == 0)
                                    {
                                        formulaData.IntergerPlace = 1;
                                    }
                                    ip.chnPrm._nInts = (uint)formulaData.IntergerPlace;
                                }

                                ip.chnPrm._nDecs = Convert.ToUInt32(formulaData.DecimalPlace);

                                ip.chnPrm._alm = new AlarmRange();
                                ip.chnPrm._alm._flag |= 2;
                                ip.chnPrm._alm._flag |= 3;
                                ip.chnPrm._alm._lower = new Var();

                                var limitData = new NumericLimitData(new NumericLimitDto())
                                {

                                };
                                // With explicit limits, the member's min and max are copied as
                                // they are, constant or variable, into the limit data with
                                // `UseLimit` on.
                                if (formulaData.IsNumericalLimit)
                                {
                                    limitData.UseLimit = true;
                                    var minVar = new VariableDto()
                                    {
                                        VariableType = formulaData.MinLimit.VariableType,
                                        Constant = formulaData.MinLimit.Constant,
                                        Variable = formulaData.MinLimit.Variable,
                                    };

                                    var maxVar = new VariableDto()
                                    {
                                        VariableType = formulaData.MaxLimit.VariableType,
                                        Constant = formulaData.MaxLimit.Constant,
                                        Variable = formulaData.MaxLimit.Variable,
                                    };
                                    limitData.MinLimit = new VariableData(minVar);
                                    limitData.MaxLimit = new VariableData(maxVar);
                                    BitHelper.SetBitOn(ref ip.chnPrm._flag, 13);
                                }
                                else
                                {

                                    // Without explicit limits, `DataTypeHelper` derives a constant
                                    // min and max from the digit counts and the type. The result
                                    // goes in with `UseLimit` off.
                                    DataTypeHelper.GetMinMaxValue(out var min, out var max, formulaData.IntergerPlace, formulaData.DecimalPlace, formulaData.DataType.FromDto());
                                    limitData.UseLimit = false;
                                    var minLimitData = new VariableData(new VariableDto()
                                    {
                                        VariableType = VariableTypeDto.Constant,
                                        Constant = min
                                    });
                                    var maxLimitData = new VariableData(new VariableDto()
                                    {
                                        VariableType = VariableTypeDto.Constant,
                                        Constant = max
                                    });
                                    limitData.MinLimit = minLimitData;
                                    limitData.MaxLimit = maxLimitData;
                                }

                                BitHelper.SetBitOn(ref ip.chnPrm._flag, 13);
                                // The final alarm range comes from `AlarmRangeFactory`, using the
                                // limit data, the build context `x` and the member's type. Bit 13
                                // of the format flags is set for every non-string member, with or
                                // without explicit limits.
                                ip.chnPrm._alm = AlarmRangeFactory.BuildAlarmRange(limitData, x, formulaData.DataType.FromDto());
                            }
                            // The same name is stored under every configured language Id, so the
                            // name is not translated. `Dictionary.Add` throws if two languages
                            // share an Id, which would end in the catch.
                            var dir = new Dictionary<int, string>();
                            foreach (IReadonlyLanguageConfigItem item in (w as IReadonlyLanguageConfigService).Languages)
                            {
                                dir.Add(item.Id, formulaData.Name);
                            }
                            // The text library turns the per-language names into the `TStr` stored
                            // on the item.
                            ip._name = (p as ITextLibraryAccess).GetTStr(LocalizationTableBuilder.ToTextLibItem(dir, t, w));
                            if (ip.chnPrm != null && ip._name != null)
                            {
                                // Bit 5 of the item flags marks that a name is present. The type
                                // codes in the low bits stop at 11, so they fit in bits 0 to 3 and
                                // never touch bits 5 or 6.
                                BitHelper.SetBitOn(ref ip._flag, 5);
                            }
                            #region set address

                            // A device address is resolved only when the model's `DisContinNumber`
                            // is 0 and the project's stored copy of the formula also has 0. The
                            // stored copy is found through the project's `FormulaService` by this
                            // model's Id.
                            if ((a as FormulaModel).FormulaDataInfo.DisContinNumber == 0)
                            {
                                IFormulaService readonlyFormulaService = HmiServices.ProjectService.CurrentProject.Services.FormulaService;
                                Guid id = (a as FormulaModel).Id;
                                // Converting the Guid to text and parsing it back gives the same
                                // Guid value.
                                IFormulaInfo formulaInfo = readonlyFormulaService.GetFormula(Guid.Parse(id.ToString()));
                                if (formulaInfo != null)
                                {

                                    var formula = formulaInfo.DataProperty as FormulaDataPropertyInfo;
                                    if (formula != null && formula.DisContinNumber == 0)
                                    {
                                        // The stored entry is matched by the group entry's Id, not
                                        // the member's. Every member is therefore placed relative
                                        // to the group's stored address.
                                        var storedDataInfo = formula.FormulaDataInfos.FirstOrDefault(info => info.Id == formulaDataInfo.Id);

                                        if (storedDataInfo != null)
                                        {
                                            // An address needs a stored address with a non-empty
                                            // device Id, and below also `IsEnterAddress`.
                                            // Otherwise `_var` stays the integer zero and bit 6
                                            // stays clear.
                                            if (storedDataInfo.Address != null && storedDataInfo.Address.DeviceId != Guid.Empty)
                                            {
                                                int nOneWords = 0;
                                                //获取单个数据类型字节
                                                if (storedDataInfo.IsDataGroup)
                                                {
                                                    nOneWords += storedDataInfo.StringLength * storedDataInfo.GroupLength;
                                                }
                                                else
                                                {
                                                    nOneWords += storedDataInfo.StringLength;
                                                }
                                                nOneWords = 1;
                                                if (storedDataInfo.IsEnterAddress)
                                                {
                                                    // The stored address is cloned so that the
                                                    // per-member shift below does not change the
                                                    // project's stored formula.
                                                    var address = storedDataInfo.Address.Clone();

                                                    #region 设置选择的数据源

                                                    address.DataType = storedDataInfo.DataType;

                                                    #endregion
                                                    #region 判断位置
                                                    // When the address names a known variable tag on its
                                                    // device, the step size comes from the tag's
                                                    // register width. Otherwise the simpler word-count
                                                    // step in the else branch is used.
                                                    if (HmiServices.ProjectService.CurrentProject?.Services.VariableTagLibraryService.IsVariableTagNameExists(address.TagName, address.DeviceId) == true)
                                                    {
                                                        VariableTagItemData varTagData;
                                                        // Devices on the newer variable tag driver are
                                                        // looked up through `VariableTagManagerV2`, and all
                                                        // others through `VariableTagManager`.
                                                        if (VariableTagManagerV2.Instance.IsNewVariableTagDriver(address.DeviceId))
                                                        {
                                                            varTagData = VariableTagManagerV2.Instance.GetVariableTagDataByTagName(address.DeviceId, address.TagName);
                                                        }
                                                        else
                                                        {
                                                            varTagData = VariableTagManager.Instance.GetVariableTagDataByTagName(address.DeviceId, address.TagName);
                                                        }

                                                        if (varTagData != null)
                                                        {
                                                            VariableTagService = HmiServices.ProjectService.CurrentProject?.Services.VariableTagLibraryService;
                                                            // `nT` is how many words one address step of this
                                                            // register covers: 1 for Byte or Word, 2 for DWord
                                                            // and 4 for QWord. Any other width keeps 1.
                                                            IRegisterInfo register = (VariableTagService as IReadonlyVariableTagService).GetRegisterByVariableTagItemDataType(address.DeviceId, varTagData.DataType);
                                                            int nT = 1;
                                                            switch (register.AddressWidth)
                                                            {
                                                                case AddressWidthType.Byte:
                                                                    nT = 1;
                                                                    break;
                                                                case AddressWidthType.Word:
                                                                    nT = 1;
                                                                    break;
                                                                case AddressWidthType.DWord:
                                                                    nT = 2;
                                                                    break;
                                                                case AddressWidthType.QWord:
                                                                    nT = 4;
                                                                    break;
                                                            }
                                                            // `nUseDataCount` is the number of words one element
                                                            // of the address's type takes. A string takes its
                                                            // stored `StringLength`.
                                                            int nUseDataCount = 0;
                                                            switch (address.DataType)
                                                            {
                                                                case DataType.Bit:
                                                                    nUseDataCount = 1;
                                                                    break;
                                                                case DataType.Int16:
                                                                    nUseDataCount = 1;
                                                                    break;
                                                                case DataType.Int32:
                                                                    nUseDataCount = 2;
                                                                    break;
                                                                case DataType.Int64:
                                                                    nUseDataCount = 2;
                                                                    break;
                                                                case DataType.USINT:
                                                                    nUseDataCount = 1;
                                                                    break;
                                                                case DataType.UInt16:
                                                                    nUseDataCount = 2;
                                                                    break;
                                                                case DataType.UDINT:
                                                                    nUseDataCount = 2;
                                                                    break;
                                                                case DataType.LWord:
                                                                    nUseDataCount = 4;
                                                                    break;
                                                                case DataType.String:
                                                                    nUseDataCount = storedDataInfo.StringLength;
                                                                    break;
                                                                case DataType.SByte:
                                                                    nUseDataCount = 1;
                                                                    break;
                                                                case DataType.UInt32:
                                                                    nUseDataCount = 2;
                                                                    break;
                                                                case DataType.Byte:
                                                                    nUseDataCount = 1;
                                                                    break;
                                                                case DataType.DWord:
                                                                    nUseDataCount = 2;
                                                                    break;
                                                                case DataType.Real:
                                                                    nUseDataCount = 4;
                                                                    break;
                                                                case DataType.LReal:
                                                                    nUseDataCount = 4;
                                                                    break;
                                                                case DataType.Bool:
                                                                    nUseDataCount = 1;
                                                                    break;
                                                            }
                                                            // The member's shift is ceil(words per element /
                                                            // words per step) times the member index j. Example:
                                                            // LWord (4 words) on a DWord register (`nT` 2) with
                                                            // j = 3 gives 2 × 3 = 6. A 5-word string on that
                                                            // register gives 3 per member.
                                                            uint nu = Convert.ToUInt32(((nUseDataCount % nT == 0 ? (nUseDataCount / nT) : (nUseDataCount / nT + 1)) * j));
                                                            address.MainAddress = address.MainAddress + nu;
                                                            // The shifted address is clamped to the tag's `End`,
                                                            // so members past the tag's range all point at its
                                                            // last address.
                                                            if (address.MainAddress > varTagData.End)
                                                            {
                                                                address.MainAddress = Convert.ToUInt32(varTagData.End);
                                                            }
                                                            if (formulaData.DataType.FromDto() == DataType.String)
                                                            {
                                                                address.SetWordCount(nOneWords);
                                                            }
                                                            // Bit 6 of the item flags marks that `_var` holds a
                                                            // compiled device address rather than the default
                                                            // zero.
                                                            ip._var = RegisterCompiler.CreateVarFromAddress(address, b, c, f, g, i, false);
                                                            BitHelper.SetBitOn(ref ip._flag, 6);
                                                        }
                                                    }
                                                    #endregion
                                                    else
                                                    {
                                                        #region 2020/01/05  如果在变量标签中没找到 , 地址已断开,错误信息修正
                                                        // When no tag is found, each member shifts by the
                                                        // group type's word count times j. For a type whose
                                                        // `GetWordCount` is 2, members 0, 1 and 2 sit at +0,
                                                        // +2 and +4.
                                                        address.DataType = storedDataInfo.DataType;
                                                        uint nu = Convert.ToUInt32(formulaDataInfo.DataType.GetWordCount() * j);
                                                        address.MainAddress = address.MainAddress + nu;

                                                        if (formulaData.DataType.FromDto() == DataType.String)
                                                        {
                                                            address.SetWordCount(nOneWords);
                                                        }
                                                        ip._var = RegisterCompiler.CreateVarFromAddress(address, b, c, f, g, i, false);
                                                        BitHelper.SetBitOn(ref ip._flag, 6);

                                                        #endregion
                                                    }
                                                }
                                            }
                                        }
                                    }

                                }
                            }

                            #endregion
                            rcpPrm._itms._items.Add(ip);
                            // `j` is the member index that drives both the offset step and the
                            // address shift above. It must go up only after the item is added.
                            j++;
                        }
                        // Skips the plain-item code below; the group's members have already been
                        // emitted.
                        continue;
                    }
                    formulaDataItemCount += 1;
                    // Plain item: byte offset is `AdressNum` × 2, and the length is 1 unless the
                    // type switch below changes it.
                    var itemPrm = new ItemPrm()
                    {
                        _len = formulaDataInfo.IsDataGroup ? formulaDataInfo.GroupLength : 1,
                        _flag = 0,
                        _offset = formulaDataInfo.AdressNum * 2,
                        chnPrm = new LstChnPrm(),
                        _name = new TStr(),
                        _var = VarFactory.IntToVar(0)
                    };

                    // Uses the same type code table as group members, but reads the type directly
                    // instead of through `FromDto`. SByte, Byte, DWord and UInt32 fall through and
                    // keep code 0.
                    switch (formulaDataInfo.DataType)
                    {
                        case DataType.Bit:
                            itemPrm._flag |= 0;
                            break;
                        case DataType.Int16:
                            itemPrm._flag |= 1;
                            break;
                        case DataType.Int32:
                            itemPrm._flag |= 2;
                            break;
                        case DataType.Int64:
                            itemPrm._flag |= 3;
                            break;
                        case DataType.USINT:
                            itemPrm._flag |= 4;
                            break;
                        case DataType.UInt16:
                            itemPrm._flag |= 5;
                            break;
                        case DataType.UDINT:
                            itemPrm._flag |= 6;
                            break;
                        case DataType.String:
                            itemPrm._flag |= 7;
                            // A plain string's length is twice its `StringLength`. Example:
                            // `StringLength` 10 gives `_len` 20.
                            itemPrm._len = formulaDataInfo.StringLength * 2;
                            break;
                        case DataType.LWord:
                            itemPrm._flag |= 8;
                            break;
                        case DataType.Bool:
                            itemPrm._flag |= 9;
                            break;
                        case DataType.Real:
                            itemPrm._flag |= 10;
                            break;
                        case DataType.LReal:
                            itemPrm._flag |= 11;
                            break;
                    }
                    itemPrm.chnPrm = new LstChnPrm();
                    // Formatting follows the same rules as for group members: Bool values are
                    // forced and written back, five types get one extra integer digit, and a zero
                    // digit count becomes 1.
                    if (formulaDataInfo.DataType != DataType.String)
                    {
                        if (formulaDataInfo.DataType == DataType.Bool)
                        {
                            formulaDataInfo.IsLeadZero = false;
                            formulaDataInfo.IntergerPlace = 1;
                            formulaDataInfo.DecimalPlace = 0;
                            formulaDataInfo.MinLimit.Constant = 0;
                            formulaDataInfo.MaxLimit.Constant = 1;
                        }
                        if (formulaDataInfo.IsLeadZero)
                        {
                            itemPrm.chnPrm._flag |= 16;
                        }
                        itemPrm.chnPrm._nInts = Convert.ToUInt32(formulaDataInfo.IntergerPlace);
                        if (formulaDataInfo.DataType == DataType.Int16 ||
                            formulaDataInfo.DataType == DataType.Int64 ||
                            formulaDataInfo.DataType == DataType.UDINT ||
                            formulaDataInfo.DataType == DataType.LWord ||
                            formulaDataInfo.DataType == DataType.LReal)
                        {
                            itemPrm.chnPrm._nInts = (uint)(formulaDataInfo.IntergerPlace + 1);
                        }
                        else
                        {

                            if (formulaDataInfo.IntergerPlace == 0)
                            {
                                formulaDataInfo.IntergerPlace = 1;
                            }
                            itemPrm.chnPrm._nInts = (uint)formulaDataInfo.IntergerPlace;
                        }
                        itemPrm.chnPrm._nDecs = Convert.ToUInt32(formulaDataInfo.DecimalPlace);

                        itemPrm.chnPrm._alm = new AlarmRange();
                        itemPrm.chnPrm._alm._flag |= 2;
                        itemPrm.chnPrm._alm._flag |= 3;
                        itemPrm.chnPrm._alm._lower = new Var();

                        var limitData = new NumericLimitData(new NumericLimitDto())
                        {

                        };
                        // Explicit limits are rebuilt per kind. A constant keeps its value, and a
                        // variable is stored through `SaveTo`. Any other `VariableType` leaves
                        // that `VariableDto` at its defaults.
                        if (formulaDataInfo.IsNumericalLimit)
                        {
                            limitData.UseLimit = true;
                            VariableDto min = new VariableDto();
                            switch (formulaDataInfo.MinLimit.VariableType)
                            {
                                case VariableType.Constant:
                                    min.VariableType = VariableTypeDto.Constant;
                                    min.Constant = formulaDataInfo.MinLimit.Constant;
                                    break;
                                case VariableType.Variable:
                                    min.VariableType = VariableTypeDto.Variable;
                                    min.Variable = formulaDataInfo.MinLimit.Variable.SaveTo();
                                    break;
                            }

                            VariableDto max = new VariableDto();
                            switch (formulaDataInfo.MaxLimit.VariableType)
                            {
                                case VariableType.Constant:
                                    max.VariableType = VariableTypeDto.Constant;
                                    max.Constant = formulaDataInfo.MaxLimit.Constant;
                                    break;
                                case VariableType.Variable:
                                    max.VariableType = VariableTypeDto.Variable;
                                    max.Variable = formulaDataInfo.MaxLimit.Variable.SaveTo();
                                    break;
                            }

                            limitData.MinLimit = new VariableData(min);
                            limitData.MaxLimit = new VariableData(max);
                        }
                        else
                        {
                            // Without explicit limits, the range again comes from `DataTypeHelper`
                            // as constants, with `UseLimit` off.
                            DataTypeHelper.GetMinMaxValue(out var min, out var max, formulaDataInfo.IntergerPlace, formulaDataInfo.DecimalPlace, formulaDataInfo.DataType);
                            limitData.UseLimit = false;
                            var minLimitData = new VariableData(new VariableDto()
                            {
                                VariableType = VariableTypeDto.Constant,
                                Constant = min
                            });
                            var maxLimitData = new VariableData(new VariableDto()
                            {
                                VariableType = VariableTypeDto.Constant,
                                Constant = max
                            });
                            limitData.MinLimit = minLimitData;
                            limitData.MaxLimit = maxLimitData;
                        }

                        // Bit 13 is set for every non-string plain item before its alarm range is
                        // built.
                        BitHelper.SetBitOn(ref itemPrm.chnPrm._flag, 13);
                        itemPrm.chnPrm._alm = AlarmRangeFactory.BuildAlarmRange(limitData, x, formulaDataInfo.DataType);
                    }
                    // String encoding options map to three independent format bits: 32 for swapped
                    // high and low bytes, 64 for Unicode and 128 for GB with swapped bytes.
                    // Example: Unicode plus swapped bytes gives 96. Group members never get these
                    // bits.
                    if (formulaDataInfo.DataType == DataType.String && formulaDataInfo.Encoding != null)
                    {
                        if (formulaDataInfo.Encoding.IsExchangedHighAndLowBit)
                        {
                            itemPrm.chnPrm._flag |= 32;
                        }
                        
                        if (formulaDataInfo.Encoding.IsUnicode)
                        {
                            itemPrm.chnPrm._flag |= 64;
                        }
                        
                        if (formulaDataInfo.Encoding.IsGbExchangedHighAndLowBit)
                        {
                            itemPrm.chnPrm._flag |= 128;
                        }
                    }
                    // As for members, the item name is stored unchanged under every language Id.
                    var names = new Dictionary<int, string>();
                    foreach (IReadonlyLanguageConfigItem item in (w as IReadonlyLanguageConfigService).Languages)
                    {
                        names.Add(item.Id, formulaDataInfo.Name);
                    }
                    itemPrm._name = (p as ITextLibraryAccess).GetTStr(LocalizationTableBuilder.ToTextLibItem(names, t, w));
                    if (itemPrm.chnPrm != null && itemPrm._name != null)
                    {
                        BitHelper.SetBitOn(ref itemPrm._flag, 5);
                    }
                    #region set address
                    // Plain items use the same stored-formula lookup as members, but take the
                    // stored address as it is, with no tag lookup and no shift.
                    if ((a as FormulaModel).FormulaDataInfo.DisContinNumber == 0)
                    {
                        IFormulaService readonlyFormulaService = HmiServices.ProjectService.CurrentProject.Services.FormulaService;
                        Guid id = (a as FormulaModel).Id;
                        IFormulaInfo formulaInfo = readonlyFormulaService.GetFormula(Guid.Parse(id.ToString()));
                        if (formulaInfo != null)
                        {
                            var formula = formulaInfo.DataProperty as FormulaDataPropertyInfo;
                            if (formula != null && formula.DisContinNumber == 0)
                            {
                                var storedDataInfo = formula.FormulaDataInfos.FirstOrDefault(info => info.Id == formulaDataInfo.Id);

                                if (storedDataInfo != null)
                                {
                                    if (storedDataInfo.Address != null && storedDataInfo.Address.DeviceId != Guid.Empty)
                                    {
                                        // For a string, the word count applied to the address is
                                        // the stored `StringLength` (times `GroupLength` if the
                                        // stored entry is a group). Example: a 16-word string sets
                                        // 16.
                                        int nOneWords = 0;
                                        //获取单个数据类型字节
                                        if (storedDataInfo.IsDataGroup)
                                        {
                                            nOneWords += storedDataInfo.StringLength * storedDataInfo.GroupLength;
                                        }
                                        else
                                        {
                                            nOneWords += storedDataInfo.StringLength;
                                        }
                                        if (storedDataInfo.IsEnterAddress)
                                        {
                                            var address = storedDataInfo.Address.Clone();

                                            #region 设置选择的数据源

                                            address.DataType = storedDataInfo.DataType;

                                            #endregion
                                            if (formulaDataInfo.DataType == DataType.String)
                                            {
                                                address.SetWordCount(nOneWords);
                                            }
                                            // Compiled with a final argument of false like the
                                            // header addresses. Bit 6 then marks that a device
                                            // address is present.
                                            itemPrm._var = RegisterCompiler.CreateVarFromAddress(address, b, c, f, g, i, false);
                                            BitHelper.SetBitOn(ref itemPrm._flag, 6);
                                        }
                                    }
                                }
                            }

                        }
                    }
                    #endregion
                    rcpPrm._itms._items.Add(itemPrm);
                }

                // Replaces the top-level count set before the loop with the number of emitted
                // items, which equals the number of entries in `_items`.
                rcpPrm._itms._nItms = formulaDataItemCount;

                // The operation address is expanded into 13 consecutive bit addresses: offsets 0
                // to 9 fill `_oper[0..9]` and offsets 10 to 12 fill `_oper2[0..2]`.
                if ((a as FormulaModel).NormalInfo.IsUseOperationAddress)
                {
                    bool result = false;

                    // The address is saved once in bit form; each offset starts from a fresh copy
                    // loaded from it, so no offset affects another.
                    var opAdd = (a as FormulaModel).NormalInfo.OperationAddress.Save(AddressInfoDto.GetBitAddress());
                    var mainAddress = opAdd.MainAddress;
                    var subAddress = opAdd.SubAddress;

                    // The register and its largest sub-address decide how a bit offset carries
                    // into the main address.
                    var reg = AddressHelper.GetRegister((a as FormulaModel).NormalInfo.OperationAddress, c as IReadonlyDeviceService);
                    var maxSubAddress = AddressHelper.GetMaxSubAddress((a as FormulaModel).NormalInfo.OperationAddress.AddressType, (a as FormulaModel).NormalInfo.OperationAddress.UseByteReference, reg.AddressWidth, reg.SubAddrLen);
                    List<int> vals = new List<int>();
                    vals.Add(0);
                    vals.Add(1);
                    vals.Add(2);
                    vals.Add(3);
                    vals.Add(4);
                    vals.Add(5);
                    vals.Add(6);
                    vals.Add(7);
                    vals.Add(8);
                    vals.Add(9);

                    for (int k = 0; k < vals.Count; k++)
                    {
                        var val = vals[k];
                        var add = AddressModel.Load(opAdd);
                        // With byte reference, the sub-address gets the offset, and a value above
                        // the maximum wraps once. Example: max 7, sub 5, offset 4 gives 9, so sub
                        // becomes 1 and main goes up by 1. Both values are passed through
                        // `GetAddressHexValue` with the register's main type and parsed back.
                        if ((a as FormulaModel).NormalInfo.OperationAddress.UseByteReference)
                        {
                            add.SubAddress = subAddress + (uint)val;
                            if (add.SubAddress > maxSubAddress)
                            {
                                add.SubAddress = uint.Parse(AddressHelper.GetAddressHexValue(add.SubAddress - maxSubAddress - 1, reg.MainType));
                                add.MainAddress = uint.Parse(AddressHelper.GetAddressHexValue(add.MainAddress + 1, reg.MainType));
                            }
                        }
                        else
                        {
                            // With a sub-address field, the carry is worked out by division.
                            // Example: max 15, sub 14, offset 3 gives 17, so main goes up by 17 /
                            // 16 = 1 and sub becomes 17 % 16 = 1.
                            if (reg.HasSubAddr && maxSubAddress > 0)
                            {
                                add.SubAddress = subAddress + (uint)val;
                                add.MainAddress = mainAddress + (uint)add.SubAddress / (maxSubAddress + 1);
                                add.SubAddress = (add.SubAddress) % (maxSubAddress + 1);
                            }
                            else
                            {
                                // A register without sub-addresses adds the offset to the main
                                // address itself.
                                add.MainAddress = uint.Parse(AddressHelper.GetAddressHexValue(mainAddress + (uint)val, reg.MainType));
                            }
                        }
                        // Each expanded address gets a new Id before it is compiled, so no two of
                        // the thirteen share one.
                        add.Id = Guid.NewGuid();
                        rcpPrm._oper[k] = RegisterCompiler.CreateVarFromAddress(add, b, c, f, g, i, true);
                    }

                    // The second list works the same way as the first, for offsets 10 to 12, and
                    // fills `_oper2`.
                    vals = new List<int>();
                    vals.Add(10);
                    vals.Add(11);
                    vals.Add(12);
                    for (int k = 0; k < vals.Count; k++)
                    {
                        var val = vals[k];

                        var add = AddressModel.Load(opAdd);
                        if ((a as FormulaModel).NormalInfo.OperationAddress.UseByteReference)
                        {
                            add.SubAddress = subAddress + (uint)val;
                            if (add.SubAddress > maxSubAddress)
                            {
                                add.SubAddress = uint.Parse(AddressHelper.GetAddressHexValue(add.SubAddress - maxSubAddress - 1, reg.MainType));
                                add.MainAddress = uint.Parse(AddressHelper.GetAddressHexValue(add.MainAddress + 1, reg.MainType));
                            }
                        }
                        else
                        {
                            if (reg.HasSubAddr && maxSubAddress > 0)
                            {
                                add.SubAddress = subAddress + (uint)val;
                                add.MainAddress = mainAddress + (uint)add.SubAddress / (maxSubAddress + 1);
                                add.SubAddress = (add.SubAddress) % (maxSubAddress + 1);
                            }
                            else
                            {
                                add.MainAddress = uint.Parse(AddressHelper.GetAddressHexValue(mainAddress + (uint)val, reg.MainType));
                            }
                        }
                        add.Id = Guid.NewGuid();
                        rcpPrm._oper2[k] = RegisterCompiler.CreateVarFromAddress(add, b, c, f, g, i, true);
                        // Because this list always holds three values, `result` is true, and bit
                        // 21 is set, whenever the operation address is in use.
                        result = true;
                    }

                    if (result)
                    {
                        BitHelper.SetBitOn(ref rcpPrm._flag, 21);
                    }
                }

                // `_nRows` is copied from the group count of the normal settings.
                rcpPrm._nRows = (uint)(a as FormulaModel).NormalInfo.GroupCount;

                // With CSV enabled, import and export settings are built through the build context
                // and `b`. The export's save method is first set to Overwrite, and that change is
                // written into the model.
                if ((a as FormulaModel).NormalInfo.IsEnableCsv)
                {
                    rcpPrm._import = ImportFileBuilder.BuildImportFileWithSelector((a as FormulaModel).NormalInfo.GuiImport, x, b);
                    (a as FormulaModel).NormalInfo.GuiExport.SaveMethod = HistoryDataSaveMethod.Overwrite;
                    rcpPrm._export = ExportSettingsBuilder.BuildCsvExportWithResolver((a as FormulaModel).NormalInfo.GuiExport, x, b);
                }
                // The status address needs both its switch and a non-null address. It is compiled
                // with a final argument of true like the operation bits.
                if ((a as FormulaModel).NormalInfo.IsUseStatusAddress && (a as FormulaModel).NormalInfo.StatusAddress != null)
                {
                    rcpPrm._status = RegisterCompiler.CreateVarFromAddress((a as FormulaModel).NormalInfo.StatusAddress, b, c, f, g, i, true);
                }

                // The initial-data CSV is named from the formula name and Id. Example: name "Mix"
                // gives "Mix_<id>.csv".
                var fileName = (a as FormulaModel).Normal.Name + "_" + (a as FormulaModel).Id.ToString() + ".csv";

                var formulaId = (a as FormulaModel).Id;
                // The table holds the saved recipe values for this formula. Its first column is
                // the serial number and its second is the recipe name.
                var dt = BuildRecipeDataTable(formulaId.ToString(), (a as FormulaModel).FormulaDataInfo.FormulaDataInfos);
                IFormulaService nameFormulaService = HmiServices.ProjectService.CurrentProject.Services.FormulaService;
                Guid nameFormulaId = (a as FormulaModel).Id;
                IFormulaInfo nameFormulaInfo = nameFormulaService.GetFormula(Guid.Parse(nameFormulaId.ToString()));

                int isSetRecipeName = 0;
                // `isSetRecipeName` is 1 only when the project's formula is a `FormulaInfo` with
                // recipe names enabled. It goes into the JSON descriptors and the JSON file name.
                if (nameFormulaInfo is FormulaInfo recipeFormula)
                {
                    var isSet = recipeFormula.FormulaDataInfo.IsSetRecipeName;
                    if (isSet)
                    {
                        isSetRecipeName = 1;
                    }
                    // Without recipe names, the column at index 1, which is the recipe-name
                    // column, is removed. The test is `k == 1`, so only that one column goes even
                    // though the rest shift left. If the project formula is not found, the column
                    // stays.
                    if (isSet == false)
                    {
                        //未设置配方组名称 移除配方组名称
                        for (int k = 0; k < dt.Columns.Count; k++)
                        {
                            if (k == 1)
                            {
                                dt.Columns.Remove(dt.Columns[k]);
                            }
                        }
                    }
                }

                // The CSV is written and `_initDataFileName` set only when saved rows exist;
                // otherwise the field keeps its default.
                if (dt != null && dt.Rows.Count > 0)
                {
                    // The CSV goes into a "Files" folder under the project's bin directory, which
                    // is created if missing.
                    string fileExportDir = Path.Combine((string)(PathName)PathProvider.BinDirectory((string)(PathName)(x as IBuildContext).ProjectDirectory), "Files");
                    string exportFileDir = Path.Combine(fileExportDir, fileName);
                    if (!Directory.Exists(fileExportDir))
                    {
                        Directory.CreateDirectory(fileExportDir);
                    }

                    // An existing file of the same name is deleted first so that each build writes
                    // it fresh.
                    if (File.Exists(exportFileDir))
                    {
                        File.Delete(exportFileDir);
                    }

                    SaveToCsv(dt, exportFileDir);
                    // The file name is registered with the build's string table, and its index is
                    // stored in the record.
                    rcpPrm._initDataFileName = String.IsNullOrEmpty(fileName) ? 1 : (x as IBuildContext).Services.ShutdownService().GetStringIndex(fileName);
                }

                // `_vars` starts empty. It ends up with one reference when `DisContinNumber` is 1,
                // null for any other value, and stays empty if the project formula cannot be
                // found.
                rcpPrm._vars = new VarOffsTab();

                IFormulaService varFormulaService = HmiServices.ProjectService.CurrentProject.Services.FormulaService;
                Guid varFormulaId = (a as FormulaModel).Id;
                IFormulaInfo varFormulaInfo = varFormulaService.GetFormula(Guid.Parse(varFormulaId.ToString()));
                if (varFormulaInfo != null)
                {
                    var formula = varFormulaInfo.DataProperty as FormulaDataPropertyInfo;
                    if (formula != null)
                    {
                        if (formula.DisContinNumber == 1)
                        {
                            var formulaCommandAddressInfo = AddressInfo.CreateAsChild();
                            formulaCommandAddressInfo.AddressType = AddressType.Local;
                            // This clone replaces the object created two lines up, so the
                            // Local setting has no effect.
                            formulaCommandAddressInfo = formula.CommandOperationAddress.Clone();
                            // The command block's word count is the sum of every item's
                            // `StringLength`, multiplied by `GroupLength` for groups. Example:
                            // plain items of 2 and 3 plus a group of 1 × 4 give 9.
                            int nWords = 0;
                            foreach (var item in formula.FormulaDataInfos)
                            {
                                int nLength = item.StringLength;
                                int nGroupLoop = item.GroupLength;
                                if (item.IsDataGroup)
                                {
                                    nWords += nLength * nGroupLoop;
                                }
                                else
                                {
                                    nWords += nLength;
                                }
                            }

                            formulaCommandAddressInfo.SetWordCount(nWords);
                            if (formulaCommandAddressInfo != null)
                            {
                                // The block is compiled with type Bit and the computed word count,
                                // and added as the only reference.
                                formulaCommandAddressInfo.DataType = DataType.Bit;
                                var addPrm = RegisterCompiler.CreateVarFromAddress(formulaCommandAddressInfo, b, c, f, g, i, true);
                                rcpPrm._vars.References.Add(addPrm);
                            }
                        }
                        else
                        {
                            rcpPrm._vars = null;
                        }

                        //设置配方名称
                        if (formula.IsSetRecipeName)
                        {
                            // Bit 20 follows the recipe-name setting of the stored formula data.
                            BitHelper.SetBitOn(ref rcpPrm._flag, 20);
                        }
                    }
                }

                // Bit 19 is set when `_vars` is null and any of CSV, a file name or a status
                // address applies. When `_vars` is not null, a non-empty reference list also sets
                // it.
                if (rcpPrm._vars == null)
                {
                    if ((a as FormulaModel).NormalInfo.IsEnableCsv || !String.IsNullOrEmpty(fileName) || ((a as FormulaModel).NormalInfo.IsUseStatusAddress))
                    {
                        BitHelper.SetBitOn(ref rcpPrm._flag, 19);
                    }
                }
                else if ((rcpPrm._vars.References.Count == 0) == false || (a as FormulaModel).NormalInfo.IsEnableCsv || !String.IsNullOrEmpty(fileName) || ((a as FormulaModel).NormalInfo.IsUseStatusAddress))
                {
                    BitHelper.SetBitOn(ref rcpPrm._flag, 19);
                }

                // The serial-number column title is a fixed literal, registered with the build's
                // string table.
                var titleSeqNo = "组号";
                var titleGroupName = string.Empty;
                rcpPrm._titleSeqNo = String.IsNullOrEmpty(titleSeqNo) ? 1 : (x as IBuildContext).Services.ShutdownService().GetStringIndex(titleSeqNo);
                // A group-name title is registered only when recipe names are enabled; otherwise
                // `_titleGroupName` keeps its default.
                if (nameFormulaInfo is FormulaInfo titleFormula && titleFormula.FormulaDataInfo.IsSetRecipeName)
                {
                    titleGroupName = "配方组名称";
                    rcpPrm._titleGroupName = String.IsNullOrEmpty(titleGroupName) ? 1 : (x as IBuildContext).Services.ShutdownService().GetStringIndex(titleGroupName);
                }
                if ((String.IsNullOrEmpty(titleSeqNo) == false) || (String.IsNullOrEmpty(titleGroupName) == false))
                {
                    // Bit 22 is set when either title string is non-empty.
                    BitHelper.SetBitOn(ref rcpPrm._flag, 22);
                }

                // One JSON descriptor is written per emitted item, in the same order as the items:
                // each member for groups, each plain item otherwise.
                var formulaDataInfos = new List<RecipeDataTypeInfo>();
                foreach (var item in (a as FormulaModel).FormulaDataInfo.FormulaDataInfos)
                {
                    if (item.IsDataGroup)
                    {
                        // Members take their type and string length from the group, and their
                        // name, digit counts and limit switch from themselves. Any Bool changes
                        // made above already appear here.
                        foreach (var member in item.GroupFormulaData)
                        {
                            var name = member.Name.TrimEnd(new char[] { }) ?? "";
                            var dataTypeInfo = new RecipeDataTypeInfo()
                            {
                                Index = y.ToString(),
                                DataId = member.Id.ToString(),
                                Name = name,
                                DataType = item.DataType,
                                IsSetRecipeName = (isSetRecipeName == 1),
                                StringLength = item.StringLength,
                                IsDataGroup = true,
                                IntergerPlace = member.IntergerPlace,
                                DecimalPlace = member.DecimalPlace,
                                IsNumericalLimit = member.IsNumericalLimit,
                            };
                            if (dataTypeInfo.IsNumericalLimit)
                            {
                                // Member limits are kept as DTO types, so the constant kind is
                                // converted to its DTO form before comparing. Only constant limits
                                // are written, as text; variable limits leave the fields at their
                                // defaults.
                                if (member.MaxLimit.VariableType == VariableTypeExtension.ToDto(VariableType.Constant))
                                {
                                    dataTypeInfo.MaxIsConstant = true;
                                    dataTypeInfo.MaxLimit = member.MaxLimit.Constant.ToString();
                                }
                                if (member.MinLimit.VariableType == VariableTypeExtension.ToDto(VariableType.Constant))
                                {
                                    dataTypeInfo.MinIsConstant = true;
                                    dataTypeInfo.MinLimit = member.MinLimit.Constant.ToString();
                                }
                            }
                            formulaDataInfos.Add(dataTypeInfo);
                        }
                        continue;
                    }
                    var info = new RecipeDataTypeInfo()
                    {
                        Index = y.ToString(),
                        DataId = item.Id.ToString(),
                        Name = item.Name,
                        DataType = item.DataType,
                        IsSetRecipeName = (isSetRecipeName == 1),
                    };
                    // Only plain string items carry the Unicode marker.
                    if (info.DataType == DataType.String && item.Encoding != null && item.Encoding.IsUnicode)
                    {
                        info.IsUnicode = true;
                    }

                    info.IsDataGroup = false;
                    info.StringLength = item.StringLength;
                    info.IntergerPlace = item.IntergerPlace;
                    info.DecimalPlace = item.DecimalPlace;
                    info.IsNumericalLimit = item.IsNumericalLimit;
                    // Plain item limits are compared with `VariableType` directly and, as for
                    // members, only constant values are written.
                    if (info.IsNumericalLimit)
                    {
                        if (item.MaxLimit.VariableType == VariableType.Constant)
                        {
                            info.MaxIsConstant = true;
                            info.MaxLimit = item.MaxLimit.Constant.ToString();
                        }
                        if (item.MinLimit.VariableType == VariableType.Constant)
                        {
                            info.MinIsConstant = true;
                            info.MinLimit = item.MinLimit.Constant.ToString();
                        }
                    }
                    formulaDataInfos.Add(info);

                }

                // `HttpUtility.UrlEncode` escapes the name, turning spaces into '+'. Example: y =
                // 3, name "Mix A" and recipe names on give "3_0_Mix+A_1.json".
                string file_name = System.Web.HttpUtility.UrlEncode($"{y}_0_{(a as FormulaModel).NormalInfo.Name}_{isSetRecipeName}.json");
                // The JSON folder is named after `y - 1` under "Rcpg" in the project's bin
                // directory. Example: y = 3 writes into "Rcpg/2".
                string dataFileDir = Path.Combine((string)(PathName)PathProvider.BinDirectory((string)(PathName)(x as IBuildContext).ProjectDirectory), "Rcpg", (y - 1).ToString());
                string dataPath = Path.Combine(dataFileDir, file_name);
                if (!Directory.Exists(dataFileDir))
                {
                    Directory.CreateDirectory(dataFileDir);
                }
                // `FileMode.Create` replaces any earlier file of that name, and the text is
                // written as indented UTF-8 JSON.
                using (var fs = new FileStream(dataPath, FileMode.Create, FileAccess.Write))
                {
                    using (StreamWriter sw = new StreamWriter(fs, Encoding.UTF8))
                    {
                        var str = Newtonsoft.Json.JsonConvert.SerializeObject(formulaDataInfos, Newtonsoft.Json.Formatting.Indented);
                        sw.WriteLine(str);
                    }
                }

                return rcpPrm;
            }
            catch (Exception)
            {
                // The error points at the formula's Normal › Initialization page, and its message
                // is a resource text formatted with the formula name.
                var formulaLocation = new Location().AppendNew(RootLocationTable.Formula).AppendNew(new FormulaLocationFrame((a as FormulaModel).Id, (a as FormulaModel).Normal.Name)).AppendNew(FormulaLocationTable.Normal).AppendNew(FormulaNormalLocationTable.Initialization);
                var errMsg = String.Format(ICSharpCode.Core.StringParser.Parse("${res:Formula.has.abnormalities.please.check}"), (a as FormulaModel).Normal.Name);
                BuildService.Instance.GetModuleErrors().AddErrorResult(errMsg, formulaLocation);
                BuildService.Instance.GetModuleErrors().RefreshError();
                // A null return is the only failure signal to the caller; the details go to the
                // module error list refreshed above.
                return null;
            }
        }

        /// <summary>
        /// Builds the header flag word from the normal settings: 0x100 (bit 8) for the external
        /// address, 0x200 (bit 9) to clear the current formula, 0x400 (bit 10) to clear all, and
        /// 0x20000 (bit 17) for the operation address. Bit 18 (0x40000) is always set. Example:
        /// only an external address gives 0x40100.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static uint GetRecipeFlags(FormulaNormalModel a)
        {
            uint na = 0;
            if (a.IsUseExternalAddress)
            {
                na |= 0x100;
            }
            if (a.IsClearCurrentFormulaAddress)
            {
                na |= 0x200;
            }
            if (a.IsClearAllFormulaAddress)
            {
                na |= 0x400;
            }
            if (a.IsUseOperationAddress)
            {
                na |= 0x20000;
            }
            na |= 0x40000;

            return na;
        }

        /// <summary>
        /// Builds the table of saved values for formula `a` from the data items `b`. The columns
        /// are serial number, recipe name, then one per plain item or group member. There is one
        /// row per distinct `AdressNum` among the saved records.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static DataTable BuildRecipeDataTable(string a, List<FormulaDataModel> b)
        {
            List<RecipeDataModel> list = new List<RecipeDataModel>();
            // Both fixed column titles are localized resource strings. They serve as column names
            // and, for the serial number, as the cell key.
            var serialNo = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Serial.No}");
            var recName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Recipe.Name}");

            #region set DataTable

            list = FenviDor.DAL.RecipeFunctionDAL.GetListRecipeDataById((string)a);
            System.Data.DataTable dt = new System.Data.DataTable();
            dt.Columns.Add(serialNo, typeof(Object));
            dt.Columns.Add(recName, typeof(Object));
            // `useCols` maps each trimmed column name to a marker type; bool marks a Bool column.
            // When a name repeats, the first entry wins.
            Dictionary<string, Type> useCols = new Dictionary<string, Type>();

            // `cols` lists the columns in the order they are added to `dt`, with the Id used to
            // match saved records to each one.
            List<FenviDor.DBModel.RecipeDataItemModel> cols = new List<FenviDor.DBModel.RecipeDataItemModel>();

            var col = new FenviDor.DBModel.RecipeDataItemModel();
            // The Id "serialNo" marks the column that is filled from the row's `AdressNum` instead
            // of from a record.
            col.Id = "serialNo";
            col.Name = serialNo;
            col.IsDataGroup = false;
            col.FID = "";
            cols.Add(col);

            col = new FenviDor.DBModel.RecipeDataItemModel();
            // The recipe-name column has a fixed Id, so it is filled only if a saved record's
            // `RecipeId` text equals it. Otherwise it gets its type's default.
            col.Id = "xxxxx-00-xx";
            col.Name = recName;
            col.IsDataGroup = false;
            col.FID = "";
            cols.Add(col);

            foreach (var item in b)
            {
                if (item.IsDataGroup)
                {
                    foreach (var member in item.GroupFormulaData)
                    {
                        System.Type type = null, useColType = null;
                        string name = member.Name.TrimEnd(new char[] { }) ?? "";
                        // Every numeric type becomes a string column and strings become object
                        // columns. Bool becomes an int column marked bool, so its cells hold 1 or
                        // 0.
                        switch (member.DataType.FromDto())
                        {
                            case DataType.Bit:
                                type = typeof(string);
                                useColType = typeof(string);
                                break;
                            case DataType.Int16:
                                type = typeof(string);
                                useColType = typeof(string);
                                break;
                            case DataType.Int32:
                                type = typeof(string);
                                useColType = typeof(string);
                                break;
                            case DataType.Int64:
                                type = typeof(string);
                                useColType = typeof(string);
                                break;
                            case DataType.USINT:
                                type = typeof(string);
                                useColType = typeof(string);
                                break;
                            case DataType.UInt16:
                                type = typeof(string);
                                useColType = typeof(string);
                                break;
                            case DataType.UDINT:
                                type = typeof(string);
                                useColType = typeof(string);
                                break;
                            case DataType.String:
                                type = typeof(Object);
                                useColType = typeof(Object);
                                break;
                            case DataType.LWord:
                                type = typeof(string);
                                useColType = typeof(string);
                                break;
                            case DataType.SByte:
                                type = typeof(string);
                                useColType = typeof(string);
                                break;
                            case DataType.Real:
                                type = typeof(string);
                                useColType = typeof(string);
                                break;
                            case DataType.LReal:
                                type = typeof(string);
                                useColType = typeof(string);
                                break;
                            case DataType.UInt32:
                                type = typeof(string);
                                useColType = typeof(string);
                                break;
                            case DataType.DWord:
                                type = typeof(string);
                                useColType = typeof(string);
                                break;
                            case DataType.Byte:
                                type = typeof(string);
                                useColType = typeof(string);
                                break;
                            case DataType.Bool:
                                type = typeof(int);
                                useColType = typeof(bool);
                                break;
                        }
                        // `DataColumnCollection.Add` throws on a name already present, so two
                        // items or members whose trimmed names match make this method throw. That
                        // ends in the catch of `ToRcpPrm`.
                        dt.Columns.Add(name, type);

                        col = new FenviDor.DBModel.RecipeDataItemModel();
                        // Group member columns carry the member's Id for record matching, and the
                        // group's Id as `FID`.
                        col.Id = member.Id.ToString();
                        col.Name = member.Name;
                        col.IsDataGroup = true;
                        col.FID = item.Id.ToString();
                        cols.Add(col);
                        if (useCols.ContainsKey(name) == false)
                        {
                            useCols.Add(name, useColType);
                        }
                    }
                    continue;
                }

                System.Type ytype = null;
                System.Type tctype = null;
                // Plain items use the same mapping as members: Bool becomes an int column marked
                // bool, String an object column, and everything else a string column.
                switch (item.DataType)
                {
                    case DataType.Bit:
                        ytype = typeof(string);
                        tctype = typeof(string);
                        break;
                    case DataType.Int16:
                        ytype = typeof(string);
                        tctype = typeof(string);
                        break;
                    case DataType.Int32:
                        ytype = typeof(string);
                        tctype = typeof(string);
                        break;
                    case DataType.Int64:
                        ytype = typeof(string);
                        tctype = typeof(string);
                        break;
                    case DataType.USINT:
                        ytype = typeof(string);
                        tctype = typeof(string);
                        break;
                    case DataType.UInt16:
                        ytype = typeof(string);
                        tctype = typeof(string);
                        break;
                    case DataType.UDINT:
                        ytype = typeof(string);
                        tctype = typeof(string);
                        break;
                    case DataType.String:
                        ytype = typeof(Object);
                        tctype = typeof(Object);
                        break;
                    case DataType.LWord:
                        ytype = typeof(string);
                        tctype = typeof(string);
                        break;
                    case DataType.SByte:
                        ytype = typeof(string);
                        tctype = typeof(string);
                        break;
                    case DataType.Real:
                        ytype = typeof(string);
                        tctype = typeof(string);
                        break;
                    case DataType.LReal:
                        ytype = typeof(string);
                        tctype = typeof(string);
                        break;
                    case DataType.UInt32:
                        ytype = typeof(string);
                        tctype = typeof(string);
                        break;
                    case DataType.DWord:
                        ytype = typeof(string);
                        tctype = typeof(string);
                        break;
                    case DataType.Byte:
                        ytype = typeof(string);
                        tctype = typeof(string);
                        break;
                    case DataType.Bool:
                        ytype = typeof(int);
                        tctype = typeof(bool);
                        break;
                }
                // The column name is trimmed of trailing white space, because `TrimEnd` with an
                // empty array trims white space. The `cols` entry keeps the untrimmed name.
                dt.Columns.Add(item.Name.TrimEnd(new char[] { }), ytype);
                if (useCols.ContainsKey(item.Name.TrimEnd(new char[] { })) == false)
                {
                    useCols.Add(item.Name.TrimEnd(new char[] { }), tctype);
                }

                col = new FenviDor.DBModel.RecipeDataItemModel();
                col.Id = item.Id.ToString();
                col.Name = item.Name;
                col.IsDataGroup = false;
                col.FID = "";
                cols.Add(col);
            }

            // With no saved records, the table has all its columns but no rows, and the caller
            // then writes no CSV.
            if (list != null)
            {
                if (list.Count > 0)
                {
                    // Records are grouped by `AdressNum`, one row per group. Example: records with
                    // `AdressNum` 0, 0, 1 give two rows, with serial numbers 0 and 1.
                    var serialList = list.GroupBy(x => new { x.AdressNum });
                    foreach (var serial in serialList)
                    {
                        var ch = serial;
                        var dataRow = dt.NewRow();
                        foreach (var column in cols)
                        {
                            // colName is the item Name trimmed the same way as the column names,
                            // so cells are looked up under the name the column was added with.
                            var colName = column.Name.TrimEnd(new char[] { });

                            if (column.Id == "serialNo")
                            {
                                dataRow[serialNo] = serial.Key.AdressNum;
                                continue;
                            }

                            // Each cell takes the first record in the row's group whose `RecipeId`
                            // text matches the column's Id.
                            var recipeData = ch.FirstOrDefault(x => x.RecipeId.ToString() == column.Id.ToString());
                            if (recipeData != null)
                            {
                                try
                                {
                                    if (useCols.ContainsKey(colName) == true)
                                    {
                                        //变量同时为 bool   
                                        if (useCols[colName] == typeof(bool))
                                        {
                                            // A Bool cell stores 1 for true and 0 for false,
                                            // matching the int column type.
                                            dataRow[colName] = Convert.ToBoolean(recipeData.Value) == true? 1 : 0;
                                        }
                                        else
                                        {
                                            dataRow[colName] = recipeData.Value;
                                        }

                                    }
                                    else
                                    {
                                        dataRow[colName] = recipeData.Value;
                                    }
                                }
                                catch (Exception)
                                {
                                    // A value that cannot be converted or stored falls back to the
                                    // column type's default. A column with no matching record gets
                                    // the same default below.
                                    dataRow[colName] = dt.Columns[colName].DataType.DefaultValue();
                                }
                            }
                            else
                            {
                                dataRow[colName] = dt.Columns[colName].DataType.DefaultValue();
                            }
                        }

                        dt.Rows.Add(dataRow);
                    }
                }
            }
            #endregion

            // Column names in the returned table are still untrimmed bracket forms; `SaveToCsv`
            // rewrites them when writing the header.
            return dt;
        }

        /// <summary>
        /// Writes table `a` to path `b` as UTF-8 CSV: a header of column names, then one line per
        /// row with each cell's text. Cells are joined by commas and never quoted. Any exception is
        /// swallowed, so a failed write leaves a partial or missing file with no error.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static void SaveToCsv(object a, object b)
        {
            // Both start as null so that the finally block closes only what was actually opened.
            FileStream file = null;
            StreamWriter sw = null;
            try
            {
                // 输出每一列结果
                file = new FileStream((string)b, FileMode.Create, FileAccess.Write);
                sw = new StreamWriter(file, Encoding.UTF8);
                var templine = string.Empty;
                for (var i = 0; i < (a as DataTable).Columns.Count; i++)
                {
                    // Full-width brackets in a column name become ASCII brackets, but only when
                    // the name has both kinds. The table's own column is renamed, not just the
                    // header text.
                    if ((a as DataTable).Columns[i].ColumnName.Contains("【")
                        && (a as DataTable).Columns[i].ColumnName.Contains("】"))
                    {
                        (a as DataTable).Columns[i].ColumnName = (a as DataTable).Columns[i].ColumnName.Replace("【", "[").Replace("】", "]");
                    }

                    templine = templine + (a as DataTable).Columns[i].ColumnName;
                    if (i < (a as DataTable).Columns.Count - 1)
                    {
                        templine = templine + ",";
                    }
                }
                sw.WriteLine(templine);

                // 输出每一行数据
                for (var i = 0; i < (a as DataTable).Rows.Count; i++)
                {
                    templine = string.Empty;
                    for (var j = 0; j < (a as DataTable).Columns.Count; j++)
                    {
                        // Cells are written with `ToString()`, so a DBNull cell becomes an empty
                        // field.
                        templine = templine + (a as DataTable).Rows[i][j].ToString();
                        if (j < (a as DataTable).Columns.Count - 1)
                        {
                            templine = templine + ",";
                        }
                    }

                    sw.WriteLine(templine);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Closing the writer flushes it and closes the stream under it; the later
                // `file.Close()` then has no further effect.
                if (sw != null)
                {
                    sw.Close();
                }

                if (file != null)
                {
                    file.Close();
                }
            }
        }
    }
}
