/*
 * Copies three sections of project settings into a configuration model. The first is the watch
 * address table, written as rows and cells. The second is the extended properties: a title,
 * optional user prompt texts and an optional control address. The third is the Modbus
 * communication parameters. Each fill method first sets its own bit in model.Flags (23, 25 or 24)
 * and then writes its section. Services are reached through the shared contextObject or the passed
 * BuildContext, and the Modbus parameters come from the shared dataSource field.
 */
using Torvoto;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
using FenviDor.Hmi.WatchAddressTable;
using ListSerializers;
using Records.AddressValues;
using Records.Sequence;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Configuration.Sync
{
    internal partial class ConfigSyncer
    {
        /// <summary>
        /// Turns every watch address item into a row holding its name, format, swap flags and
        /// length, plus a cell holding the address value. It adds each cell to model.WatchAddresses
        /// keyed by its 1-based position, so the third item is stored under index 3.
        /// </summary>
        void FillWatchAddressEntries(SegmentTypes.ConfigurationModel model, BuildContext context)
        {
            BitHelper.SetBitOn(ref model.Flags, 23);
            // ToList takes a snapshot so items can be read by index. If the returned service does
            // not implement IWatchAddressTableBuildService, the cast throws InvalidCastException.
            var list = ((IWatchAddressTableBuildService)GetWatchAddressTableService(GetServices(context))).WatchAddressItems.ToList();

            for (int i = 0; i < list.Count; i++)
            {
                var row = new WatchAddressRow { Name = list[i].Name };
                row.FormatType = GetFormatSpecifier(list[i].WatchAddressDataType, list[i].IsAscii);

                // String items get no swap flags and no explicit Length; the row keeps its default
                // length.
                if (list[i].WatchAddressDataType != WatchAddressDataType.String)
                {
                    // Byte swap sets bit 2 and word swap sets bit 3. The two are checked on their
                    // own, so both bits may be on.
                    if (list[i].IsByteSwapped)
                    {
                        BitHelper.SetBitOn(ref row.Flags, 2);
                    }
                    if (list[i].IsWordSwapped)
                    {
                        BitHelper.SetBitOn(ref row.Flags, 3);
                    }

                    var dataType = list[i].WatchAddressDataType;
                    // Int16, Int32 and Float32 get one more than the display length, so
                    // DisplayLength 5 gives Length 6. All other non-string types, Float64 among
                    // them, keep DisplayLength unchanged.
                    if (dataType == WatchAddressDataType.Int16 || dataType == WatchAddressDataType.Int32 || dataType == WatchAddressDataType.Float32)
                    {
                        row.Length = list[i].DisplayLength + 1u;
                    }
                    else
                    {
                        row.Length = list[i].DisplayLength;
                    }
                }

                // The address value joins the item's address with the backlit, display, command
                // and option settings. The cast to AddressModel throws if the item holds another
                // address type.
                var cell = new WatchAddressCell
                {
                    AddressValue = CreateAddressValue((AddressModel)list[i].Address,
                        GetBacklitSetting(GetServices(contextObject)),
                        GetDisplayModel(GetServices(contextObject)),
                        GetCommandSetting(GetServices(contextObject)),
                        GetOptionSetting(GetServices(context))),
                    Row = row
                };

                if (list[i].WatchAddressDataType == WatchAddressDataType.String)
                {
                    // Only string entries get this SetBits call on the address word, with
                    // arguments 12, 4 and 0. The control address in ApplyExtendedProperties gets
                    // the same call.
                    BitHelper.SetBits(ref ((AddressValueRecord)cell.AddressValue).Address, 12, 4, 0);
                }

                ((EntryCollection<WatchAddressCell>)model.WatchAddresses).GetEntries().Add(new IndexedCell<WatchAddressCell>((uint)(i + 1), cell));
            }
        }

        /// <summary>
        /// Maps a data type to a printf-style specifier, and several types share one: signed types
        /// give %d, unsigned and BCD give %u, hex gives %x, binary gives %b, and both float sizes
        /// give %f.
        /// </summary>
        string GetFormatSpecifier(WatchAddressDataType dataType, bool isAscii)
        {
            switch (dataType)
            {
                case WatchAddressDataType.Int16:
                    return "%d";
                case WatchAddressDataType.UInt16:
                    return "%u";
                case WatchAddressDataType.Int32:
                    return "%d";
                case WatchAddressDataType.UInt32:
                    return "%u";
                case WatchAddressDataType.Bcd16:
                    return "%u";
                case WatchAddressDataType.Bcd32:
                    return "%u";
                case WatchAddressDataType.Hex16:
                    return "%x";
                case WatchAddressDataType.Hex32:
                    return "%x";
                case WatchAddressDataType.Binary16:
                    return "%b";
                case WatchAddressDataType.Binary32:
                    return "%b";
                case WatchAddressDataType.Float32:
                    return "%f";
                case WatchAddressDataType.Float64:
                    return "%f";
                case WatchAddressDataType.String:
                    // For strings only, the ASCII flag chooses uppercase %S; otherwise the result
                    // is %s.
                    if (isAscii)
                    {
                        return "%S";
                    }
                    return "%s";
                default:
                    // Any value not listed throws, with the offending type appended to the
                    // message.
                    throw new InvalidOperationException("WatchAddressDataType数据异常" + dataType);
            }
        }

        /// <summary>
        /// Builds a PropertyFlags record for the model, sets its flag bits from the extended
        /// property model and, where enabled, fills in texts and a control address.
        /// </summary>
        void ApplyExtendedProperties(SegmentTypes.ConfigurationModel model)
        {
            BitHelper.SetBitOn(ref model.Flags, 25);
            // The cast throws InvalidCastException if the returned object is not an
            // ExtendedPropertyModel.
            var extended = (ExtendedPropertyModel)GetPortName(GetTimeSetting(GetServices(contextObject)));

            var properties = new PropertyFlags();
            properties.Title = TextResolver.Resolve(extended.Title, contextObject, false);
            model.ExtendedProperties = properties;

            // Bit 31 follows IsEnabled and is set apart from the prompt and control address groups
            // below.
            if (extended.IsEnabled)
            {
                BitHelper.SetBitOn(ref properties.Flags, 31);
            }

            // Bit 0 marks prompts as enabled. Bits 1 to 5 and their texts are set only inside this
            // block, each guarded by its own Show flag; a text whose flag is off stays unassigned.
            if (extended.IsUserPromptEnabled)
            {
                BitHelper.SetBitOn(ref properties.Flags, 0);

                if (extended.ShowUserLevelSuccessText)
                {
                    BitHelper.SetBitOn(ref properties.Flags, 1);
                    // With UseTextLibrary on, the text is looked up by its id. Otherwise the
                    // per-project dictionary is turned into a translation set and then converted
                    // through GetTStr. The same choice repeats for each of the five texts.
                    properties.UserLevelSuccessText = extended.UseTextLibrary
                        ? GetLibraryText(GetLocalization(GetServices(contextObject)), extended.UserLevelSuccessTextId)
                        : ((LocalizationService)GetLocalization(GetServices(contextObject))).GetTStr(CreateLocalizedTextSet(extended.UserLevelSuccessText, (ExtendedPropertyService)GetExtendedPropertyService(GetServices(contextObject))));
                }

                if (extended.ShowUserLevelFailedText)
                {
                    BitHelper.SetBitOn(ref properties.Flags, 2);
                    properties.UserLevelFailedText = extended.UseTextLibrary
                        ? GetLibraryText(GetLocalization(GetServices(contextObject)), extended.UserLevelFailedTextId)
                        : ((LocalizationService)GetLocalization(GetServices(contextObject))).GetTStr(CreateLocalizedTextSet(extended.UserLevelFailedText, (ExtendedPropertyService)GetExtendedPropertyService(GetServices(contextObject))));
                }

                if (extended.ShowUserLoginSuccessText)
                {
                    BitHelper.SetBitOn(ref properties.Flags, 3);
                    properties.UserLoginSuccessText = extended.UseTextLibrary
                        ? GetLibraryText(GetLocalization(GetServices(contextObject)), extended.UserLoginSuccessTextId)
                        : ((LocalizationService)GetLocalization(GetServices(contextObject))).GetTStr(CreateLocalizedTextSet(extended.UserLoginSuccessText, (ExtendedPropertyService)GetExtendedPropertyService(GetServices(contextObject))));
                }

                if (extended.ShowUserLoginFailedText)
                {
                    BitHelper.SetBitOn(ref properties.Flags, 4);
                    properties.UserLoginFailedText = extended.UseTextLibrary
                        ? GetLibraryText(GetLocalization(GetServices(contextObject)), extended.UserLoginFailedTextId)
                        : ((LocalizationService)GetLocalization(GetServices(contextObject))).GetTStr(CreateLocalizedTextSet(extended.UserLoginFailedText, (ExtendedPropertyService)GetExtendedPropertyService(GetServices(contextObject))));
                }

                if (extended.ShowUserLogoutText)
                {
                    BitHelper.SetBitOn(ref properties.Flags, 5);
                    properties.UserLogoutText = extended.UseTextLibrary
                        ? GetLibraryText(GetLocalization(GetServices(contextObject)), extended.UserLogoutTextId)
                        : ((LocalizationService)GetLocalization(GetServices(contextObject))).GetTStr(CreateLocalizedTextSet(extended.UserLogoutText, (ExtendedPropertyService)GetExtendedPropertyService(GetServices(contextObject))));
                }
            }

            // Bits 27, 28 and 29 follow the read, write and notify switches. Bit 30 is always set
            // once the control address is enabled, even if all three switches are off.
            if (extended.IsControlAddressEnabled)
            {
                if (extended.ControlAddress.IsReadEnabled)
                {
                    BitHelper.SetBitOn(ref properties.Flags, 27);
                }
                if (extended.ControlAddress.IsWriteEnabled)
                {
                    BitHelper.SetBitOn(ref properties.Flags, 28);
                }
                if (extended.ControlAddress.IsNotifyEnabled)
                {
                    BitHelper.SetBitOn(ref properties.Flags, 29);
                }
                BitHelper.SetBitOn(ref properties.Flags, 30);

                properties.AddressValue = CreateAddressValue(extended.ControlAddress.Address,
                    GetBacklitSetting(GetServices(contextObject)),
                    GetDisplayModel(GetServices(contextObject)),
                    GetCommandSetting(GetServices(contextObject)),
                    GetOptionSetting(GetServices(contextObject)));
                // This gives the control address the same SetBits call that string watch entries
                // receive.
                BitHelper.SetBits(ref ((AddressValueRecord)properties.AddressValue).Address, 12, 4, 0);
            }
        }

        /// <summary>
        /// 构建字符串翻译
        /// </summary>
        SequenceRecord CreateLocalizedTextSet(Dictionary</*ProjectNumber*/int, string> dictionary, ExtendedPropertyService binder)
        {
            // Adds one language entry per dictionary value, in the dictionary's enumeration order;
            // the keys are not used. An empty dictionary yields a record with an empty payload.
            var textSet = new SequenceRecord { Payload = new ContentList() };
            foreach (var item in dictionary)
            {
                ((ListSerializer<LanguageEntry>)textSet.Payload).GetItems().Add(TextEntryFactory.Create(item.Value, binder));
            }
            return textSet;
        }

        /// <summary>
        /// Sets bit 24 and stores the Modbus parameters, derived from the shared dataSource, its
        /// communication type and contextObject.
        /// </summary>
        void UpdateStatusFlags(SegmentTypes.ConfigurationModel a)
        {
            BitHelper.SetBitOn(ref a.Flags, 24);
            a.ModbusCms = GetModbusCommunicateParameter(dataSource, GetCommType(dataSource), contextObject);
        }
    }
}
