/*
 * Turns recipe item build info into runtime list item records, fills operation-message title data
 * from recorded components, builds recipe and formula switch buttons, and provides small typed
 * accessors. BuildRecipeListItem packs the item group, display options and column spacing into one
 * uint flag, then picks text, brush and index, and finally overwrites the low flag bits with a
 * role code when the item name matches a localized recipe column name. FillRecipeTitleData looks
 * up the item's records by unique id and, when recording is enabled, rebuilds the operation
 * message. It fills one title entry per record and collects status address references. The two
 * button builders compute a position from the display settings and then apply the scrolling
 * offset. The remaining accessors each cast an object argument to a concrete model or service type
 * and return a single member.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows;
using BuildContexts;
using BuildServices;
using Torvoto;
using Torvoto.Annotations;
using FenviDor.Bindings;
using FenviDor.Build.Common.Structs;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.DBModel;
using FenviDor.HMI.Formula;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Common.GuiQuery;
using FenviDor.Hmi.Models.Components.Common.LocalizedLanguage;
using FenviDor.Hmi.Models.Components.Parts.RecipePart;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.Query;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using FenviDor.Utility;
using LocalizationTables;
using PlaceholderBinding;
using TextLibrary;

namespace Accessors
{
    internal static partial class ModelAccessors
    {
        /// <summary>
        /// Convert item build info to a list item info
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ListItmInf BuildRecipeListItem(this object itemBuildInfo, bool calculateString, int itemGroup, int index,
            object context, object displaySetting, bool setLabelProperty = true)
        {
            // The flag starts at zero and is built up only through the OR and bit-field writes
            // below, so the order of the steps decides which bits survive.
            var item = new ListItmInf();
            // The device is used only to supply the color bit depth when the brush colors are
            // converted.
            var device = (ILocalDevice)GetLocalDevice9(InvokeOperationB(GetServices(context)));

            // item group is stored as binary, the upper bits go to the highest flag byte
            if (itemGroup != 0)
            {
                // The group is offset by 100 and written out in base 2. For itemGroup 5 this gives
                // 105, which is "1101001": seven digits, so the else branch ORs 105 straight into
                // the flag.
                var groupBits = (string)ToRadixString(itemGroup + 100, 2);
                // More than eight binary digits means the offset group no longer fits in one byte.
                // For itemGroup 200 the value 300 is "100101100", which has nine digits.
                if (GetStringLength(groupBits) > 8)
                {
                    // The leading digits beyond the last eight form the high part; for 300 this is
                    // "1".
                    var highBits = (string)SubstringOf(groupBits, 0, GetStringLength(groupBits) - 8);
                    // The last eight digits form the low part; for 300 this is "00101100", which
                    // is 44.
                    var lowBits = (string)SubstringOf(groupBits, GetStringLength(groupBits) - 8, 8);
                    // The low part is ORed into bits 0 to 7, so for 300 the flag gets 44 there.
                    item._flag |= ParseUInt16WithBase(lowBits, 2);
                    // The high part is written into the 8-bit field at bit 24; for 300 that field
                    // becomes 1, because 300 is 256 plus 44.
                    BitHelper.SetBits(ref item._flag, 24, 8, ParseUInt16WithBase(highBits, 2));
                }
                else
                {
                    // Eight or fewer digits means the offset value is at most 255, so it fits
                    // entirely in the low byte.
                    item._flag |= (uint)(itemGroup + 100);
                }
            }

            // Bit 8 records that the label property should not be set by the consumer of this
            // item.
            if (!setLabelProperty)
            {
                // set flag
                BitHelper.SetBitOn(ref item._flag, 8);
            }

            // Bit 9 is set for every item this method builds.
            BitHelper.SetBitOn(ref item._flag, 9);
            // Column spacing occupies bits 16 to 23, between the label flags and the high group
            // byte.
            BitHelper.SetBits(ref item._flag, 16, 8, GetColumnSpacing(itemBuildInfo));

            // Stays empty when calculateString is false, because the text is then looked up by the
            // item's guid instead of being built from per-language texts.
            var languageDictionary = new Dictionary<int, string>();

            // With calculateString, the text comes from the text library, built from this
            // language-to-text map; otherwise it comes from the localized string stored for the
            // item's guid.
            if (calculateString)
            {
                // fill dictionary content
                foreach (var language in (Collection<LocalizedLanguageData>)GetLocalizedLanguageList(itemBuildInfo))
                {
                    // Dictionary.Add throws on a repeated key, so two entries with the same
                    // language id end the build with an exception.
                    languageDictionary.Add(GetLanguageId(language), (string)GetLanguageText(language));
                }
            }

            // so GUI can know it should calculate result by it's self or write to string
            item._str = (TStr)(calculateString
                ? ((ITextLibraryAccess)GetWrappedValue2(GetServices(context))).GetTStr(LocalizationTableBuilder.ToTextLibItem(languageDictionary,
                    GetWrappedKey(GetServices(context)), ReadSource(GetServices(context))))
                : GetLocalizedString(GetWrappedValue2(GetServices(context)), GetItemGuid(itemBuildInfo)));

            // Background and pattern are both taken from the item's font color, converted at the
            // device's color depth.
            item._brh = new TBrush
            {
                _flag = 1u,
                _bk = ToColorValue(GetFontColor(itemBuildInfo), GetColorBits(device), IsBuildReady(GetBuildServiceInstance())),
                _pat = ToColorValue(GetFontColor(itemBuildInfo), GetColorBits(device), IsBuildReady(GetBuildServiceInstance())),
            };

            // result list item info contains attribute which is index
            item._arrayIndex = (uint)index;

            // Without a show-data config, the item keeps its group and option bits, and no role
            // code is written into the low byte.
            if (GetRecipeNormalDataShowDataConfig(displaySetting) == null)
            {
                return item;
            }

            // A non-zero display format matches against the group-number, item-name and item-value
            // column names. Format zero matches only the group-number and recipe-name names.
            if (GetShowModelDataDisplayFormat(GetRecipeNormalDataShowDataConfig(displaySetting)) != 0)
            {
                // recipe setting group number
                var groupNumberValue = (string)ParseStringTemplate("${res:Hmi.Main.RecipeDataSetting.GroupNumber}");
                // Names are compared with localized resource texts, and only items marked as in
                // use are considered.
                if (StringEquals(GetDataItemName(itemBuildInfo), groupNumberValue) && GetItemIsUse(itemBuildInfo))
                {
                    // Clears bits 0 to 6 but keeps bit 7. For itemGroup 50, the low byte 150
                    // (10010110) becomes 128.
                    BitHelper.SetBits(ref item._flag, 0, 7, 0);
                }

                var itemName = (string)ParseStringTemplate("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.Recipe_Recipe_Item_Name}");
                if (StringEquals(GetDataItemName(itemBuildInfo), itemName) && GetItemIsUse(itemBuildInfo))
                {
                    // Replaces the whole low byte with 2, discarding any group value that was
                    // stored there.
                    BitHelper.SetBits(ref item._flag, 0, 8, 2);
                }

                // recipe data value
                var displayValue = (string)ParseStringTemplate("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.Recipe_Recipe_Item_Value}");
                if (StringEquals(GetDataItemName(itemBuildInfo), displayValue) && GetItemIsUse(itemBuildInfo))
                {
                    // Replaces the whole low byte with 3 for the value column. If an item matched
                    // more than one name, the last assignment made is the one that remains.
                    BitHelper.SetBits(ref item._flag, 0, 8, 3);
                }
            }
            else
            {
                // recipe setting group number
                var groupNumberValue = (string)ParseStringTemplate("${res:Hmi.Main.RecipeDataSetting.GroupNumber}");
                if (StringEquals(GetDataItemName(itemBuildInfo), groupNumberValue) && GetItemIsUse(itemBuildInfo))
                {
                    BitHelper.SetBits(ref item._flag, 0, 7, 0);
                }

                // recipe setting name
                var nameText = (string)ParseStringTemplate("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Recipe.Name}");
                if (StringEquals(GetDataItemName(itemBuildInfo), nameText) && GetItemIsUse(itemBuildInfo))
                {
                    // Replaces the whole low byte with 1 for the recipe-name column.
                    BitHelper.SetBits(ref item._flag, 0, 8, 1);
                }
            }

            return item;
        }

        /// <summary>
        /// Fills the operation message of a recorded component and collects its records
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void FillRecipeTitleData(this object itemBuildInfo, object context, out bool containStatusAddress, out TObjOffsTab statusAddress)
        {
            // Both outputs are set before the early returns, so callers always get false and an
            // empty table when there are no records.
            containStatusAddress = false;
            statusAddress = new TObjOffsTab();

            if (((HmiServiceContainer)GetServices(context)).RecordComponents() == null)
            {
                return;
            }

            // Records are keyed by the item's unique id rendered as a string.
            if (!((HmiServiceContainer)GetServices(context)).RecordComponents().ContainsKey(GetUniqueId(itemBuildInfo).ToString()))
            {
                return;
            }

            // Any exception is logged and swallowed. The outputs then keep whatever they held at
            // that point, which can be a true flag or a partly filled table.
            try
            {
                List<RecordComponentInfo> info = ((HmiServiceContainer)GetServices(context)).RecordComponents()[GetUniqueId(itemBuildInfo).ToString()];

                if (info != null && GetRecordCount(info) > 0)
                {
                    // The first record alone supplies the enabled state, the change flag, and the
                    // window and component ids used for every record.
                    var statusInfo = info[0];

                    // The enabled state is written into the control settings and then read back on
                    // the next check.
                    SetIsRecordOperation(GetControlSettings(itemBuildInfo), IsEnabled(statusInfo));

                    if (GetIsRecordOperation(GetControlSettings(itemBuildInfo)))
                    {
                        if (GetIsRecordChanges(statusInfo))
                        {
                            // The flag is set before the loop because BuildOperationRecords
                            // receives it for every record.
                            containStatusAddress = true;
                        }

                        var controlSettings = GetControlSettings(itemBuildInfo);
                        // A fresh label-type title model replaces any previous operation message,
                        // so calling this again does not pile up entries.
                        var titleSettingModel = new TitleSettingModel();
                        SetTitleType(titleSettingModel, TitleSettingType.Label);
                        titleSettingModel.TitleSettingContentInfos = new List<TitleSettingContentModel>();
                        SetOperationMsg(controlSettings, titleSettingModel);

                        var asciiCode = string.Empty;

                        foreach (RecordComponentInfo data in info)
                        {
                            asciiCode = (string)GetDescription(data);

                            // A missing or empty language serial number defaults to 1; any other
                            // value is parsed as an integer.
                            var languageSN = GetLanguageSN(data) == null || TextEquals(string.Empty, GetLanguageSN(data))
                                ? 1
                                : ParseInt(GetLanguageSN(data));

                            EvtDatInf records;
                            // Resolves the record description into event data records and the
                            // final text. That text overwrites asciiCode before it is stored.
                            PlaceholderResolver.BuildOperationRecords(containStatusAddress, context, GetDescription(data),
                                GetWindowId(statusInfo), GetComponentId(statusInfo), languageSN, out records, out asciiCode);

                            // Only records that produced at least one reference are added to the
                            // status address table.
                            if (GetReferenceCount(records._dats.References) > 0)
                            {
                                statusAddress.References.Add(records);
                            }

                            // The model assigned above is read back, and each record appends one
                            // entry with its language number, text and default font.
                            var contentInfos = ((TitleSettingModel)GetOperationMsg(GetControlSettings(itemBuildInfo))).TitleSettingContentInfos;
                            var titleSettingContentModel = new TitleSettingContentModel();
                            SetLanguageSN(titleSettingContentModel, languageSN);
                            SetLabelContent(titleSettingContentModel, asciiCode);
                            SetFontInfo(titleSettingContentModel, CreateDefaultFont());
                            contentInfos.Add(titleSettingContentModel);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged through the context and not rethrown.
                LogError(GetWrappedItem(context), GetExceptionMessage(ex), ex);
            }
        }

        /// <summary>
        /// This method construct hmi build info for hmi formula switch part
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static TCmpButton CreateSwitchFormulaButton(object itemBuildInfo, [NotNull] IBuildContext buildContext, Vector scrollingOffset,
            double offsetX, double offsetY, object part, object settings, SwitchFormulaTransferTypeDto transferType, Guid id, AddressDto itemAddress = null)
        {
            // This value is the item's X position plus offsetX. For example, X 10 with offsetX 5
            // gives 15.
            var width = GetX(GetPosition(GetDisplaySettings(itemBuildInfo))) + offsetX;
            // This value is the bottom edge: Y plus height plus offsetY. For example, Y 20, height
            // 30 and offsetY 4 give 54.
            var height = GetHeight(GetPosition(GetDisplaySettings(itemBuildInfo))) + GetY(GetPosition(GetDisplaySettings(itemBuildInfo))) + offsetY;

            // A blank address is passed when the item does not use an entered address.
            var address = new AddressDto();
            if (GetIsEnterAddress(GetRecipeDisplayNormalSetting(itemBuildInfo)))
            {
                // When an address is entered, the saved form of the data source address is used
                // instead.
                address = (AddressDto)SaveAddress(GetDataSourceAddress(GetRecipeDisplayNormalSetting(itemBuildInfo)));
            }

            // The scrolling offset is applied after the switch model is built, so the computed
            // position is shifted by the scroll amount.
            return ModelAccessHelper.ApplyScrollingOffset(
                BuildSwitchModel(buildContext, itemBuildInfo, part, width, height, settings, transferType, id, itemAddress,
                    GetIsEnterAddress(GetRecipeDisplayNormalSetting(itemBuildInfo)), address),
                buildContext, scrollingOffset);
        }

        /// <summary>
        /// This method construct hmi build info for hmi recipe part
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static TCmpButton CreateRecipeButton(object itemBuildInfo, [NotNull] IBuildContext buildContext, Vector scrollingOffset,
            double offsetX, double offsetY, object part, object settings)
        {
            var width = GetX(GetPosition(GetDisplaySettings(itemBuildInfo))) + offsetX;
            var height = GetHeight(GetPosition(GetDisplaySettings(itemBuildInfo))) + GetY(GetPosition(GetDisplaySettings(itemBuildInfo))) + offsetY;
            // Uses the same position arithmetic as the switch button, but builds the part through
            // the helper, with no transfer type or address.
            return ModelAccessHelper.ApplyScrollingOffset(ForwardToHelper(itemBuildInfo, part, width, height, settings), buildContext, scrollingOffset);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void StartPerformanceLog(object name, int level)
        {
            // The name argument must be a string, or the cast throws.
            PerfLog.StartPerfLog((string)name, level);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRecipeSetting(object recipe)
        {
            // Like the accessors below, this throws InvalidCastException if the argument is not of
            // the expected model type.
            return ((RecipeDisplayModel)recipe).RecipeSetting;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateAddressInfoChild()
        {
            return AddressInfo.CreateAsChild();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetProjectService()
        {
            // This begins the chain project service, current project, project services, formula
            // service, formula, normal info, which ends at the status-address settings.
            return HmiServices.ProjectService;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrentProject(object projectService)
        {
            return ((IHmiProjectService)projectService).CurrentProject;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetProjectServices(object project)
        {
            return ((IHmiProject)project).Services;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFormulaService(object services)
        {
            return ((FsServiceContainer)services).FormulaService;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid ParseGuid(object text)
        {
            // Guid.Parse throws on null or on text that is not a valid guid.
            return Guid.Parse((string)text);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFormula2(object formulaService, Guid id)
        {
            // The id usually comes from ParseGuid.
            return ((IFormulaService)formulaService).GetFormula(id);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFormulaNormalInfo(object formula)
        {
            return ((FormulaInfo)formula).NormalInfo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetUseStatusAddress(object normalInfo)
        {
            // Together with GetStatusAddress, this reports whether a formula uses a status address
            // and which one.
            return ((FormulaNormalInfo)normalInfo).IsUseStatusAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetStatusAddress(object normalInfo)
        {
            return ((FormulaNormalInfo)normalInfo).StatusAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRecipeQuery(object recipe)
        {
            return ((RecipeDisplayModel)recipe).RecipeQuery;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGuiQuery(object recipeQuery)
        {
            // Part of the chain recipe, query data, GUI query, which ends at the UseQuery switch.
            return ((RecipeQueryData)recipeQuery).GuiQuery;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetUseQuery(object guiQuery)
        {
            return ((GuiQueryData)guiQuery).UseQuery;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRecipeFunctionButton(object recipe)
        {
            return ((RecipeDisplayModel)recipe).RecipeFunctionButton;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetButtonAdd(object functionButton)
        {
            // These button accessors each return one on/off option of the recipe's function button
            // settings.
            return ((RecipeFunctionButtonData)functionButton).ButtonAdd;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetButtonDelete(object functionButton)
        {
            return ((RecipeFunctionButtonData)functionButton).ButtonDelete;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetButtonCopy(object functionButton)
        {
            return ((RecipeFunctionButtonData)functionButton).ButtonCopy;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetButtonSave(object functionButton)
        {
            return ((RecipeFunctionButtonData)functionButton).ButtonSave;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetButtonDownload(object functionButton)
        {
            return ((RecipeFunctionButtonData)functionButton).ButtonDownload;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetButtonUpload(object functionButton)
        {
            return ((RecipeFunctionButtonData)functionButton).ButtonUpload;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetStatusPrompt(object functionButton)
        {
            // Unlike the other options, this one is the status prompt switch rather than a button.
            return ((RecipeFunctionButtonData)functionButton).StatusPrompt;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object SaveAddressInfo(object addressInfo, object dto)
        {
            // The dto must be an AddressInfoDto; whatever Save returns is passed back unchanged.
            return ((AddressInfo)addressInfo).Save((AddressInfoDto)dto);
        }
    }
}
