/*
 * Turns recipe display models into build-time structures. BuildListItemInfo packs alignment, a
 * non-default marker, column spacing and an item-kind code into a list item's flag word, and also
 * sets its text, brush and array index. FillRecordComponentData looks up the record components
 * registered under the recipe model's key. It adds their event data to an offset table and writes
 * one title-setting entry per record into the model's operation message. The two button helpers
 * place a switch below the display area and pass it to the shared button builder. The remaining
 * methods are one-line typed accessors over object parameters.
 */
using Torvoto;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.DBModel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Common.GuiQuery;
using FenviDor.Hmi.Models.Components.Common.LocalizedLanguage;
using FenviDor.Hmi.Models.Components.Parts.RecipePart;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.Query;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.HMI.Formula;
using FenviDor.Models.HMI;
using FenviDor.Utility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
namespace ComponentAccessors
{
    static partial class BindingAccessors
    {
        /// <summary>
        /// Builds the flag word in layers, and later steps may overwrite earlier ones. Alignment
        /// goes into the low byte, with any overflow in the byte starting at bit 24. Bit 8 marks a
        /// non-default item, bit 9 is always set, and column spacing goes into the byte starting at
        /// bit 16. If the recipe display has a normal show-data configuration, the low byte is then
        /// replaced with an item-kind code chosen by the data item name.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static ListItmInf BuildListItemInfo(this object item, bool isMultiLanguage, int alignment, int index, object context, object recipeDisplay, bool isDefault = true)
        {
            var p = new ListItmInf();
            // The local device is only used to supply the colour-bit setting for the brush colours
            // below.
            var localDevice = (ILocalDevice)GetLocalDeviceFromService(InvokeSecondStep(GetServices(context)));

            string alignintString;
            // An alignment of 0 leaves the low byte at 0; any other value is stored offset by 100.
            if (alignment != 0)
            {
                // Example: alignment 200 gives 300, which is "100101100" in base 2 (nine
                // characters), so it takes the split path below.
                alignintString = (string)ConvertToStringRadix(alignment + 100, 2);
                if (GetStringLength(alignintString) > 8)
                {
                    var upperBits = (string)SubstringOf(alignintString, 0, GetStringLength(alignintString) - 8);
                    var lowerBits = (string)SubstringOf(alignintString, GetStringLength(alignintString) - 8, 8);
                    // Continuing the example, the last eight characters "00101100" give 44, which
                    // is ORed into the low byte.
                    p._flag |= ParseUInt16Radix(lowerBits, 2);
                    // The leading characters ("1" in the example) go into the eight-bit field
                    // starting at bit 24, so the value still fits when alignment + 100 exceeds
                    // 255.
                    BitHelper.SetBits(ref p._flag, 24, 8, (int)ParseUInt16Radix(upperBits, 2));
                }
                else
                {
                    // Eight or fewer base-2 digits means alignment + 100 is at most 255, so it
                    // fits directly in the low byte; for example, alignment 5 stores 105.
                    p._flag |= (uint)(alignment + 100);
                }
            }

            if (!isDefault)
            {
                BitHelper.SetBitOn(ref p._flag, 8);
            }
            // Bit 9 is set whatever the inputs are.
            BitHelper.SetBitOn(ref p._flag, 9);
            BitHelper.SetBits(ref p._flag, 16, 8, GetColumnSpacing(item));

            // Keys are language ids; Dictionary.Add throws if the item lists the same language id
            // twice.
            var languageTexts = new Dictionary<int, string>();
            if (isMultiLanguage)
            {
                foreach (LocalizedLanguageData language in (Collection<LocalizedLanguageData>)GetLocalizedLanguageList(item))
                {
                    languageTexts.Add(GetLanguageId(language), (string)GetLocalizedText(language));
                }
            }

            // Multi-language items pick a text from the per-language dictionary through the text
            // library. Otherwise the item's title description id is translated from the text
            // source.
            p._str = (FenviDor.Build.Common.Structs.TStr)(isMultiLanguage
                ? ((TextLibraries.TextLibrary2)ReadTextSource(GetServices(context))).GetTStr(LocalizationKeys.SelectText(languageTexts, ReadTextValue(GetServices(context)), GetWrappedValue(GetServices(context))))
                : GetTranslatedString(ReadTextSource(GetServices(context)), GetTitleDescriptionId(item)));
            // Both the background and the pattern colour come from the item's font colour,
            // converted with the device's colour bits.
            p._brh = new FenviDor.Build.Common.Structs.TBrush()
            {
                _flag = 1,
                _bk = ToColorValue(GetFontColor(item), GetLocalColorBits(localDevice), CheckBuildService(GetBuildServiceInstance())),
                _pat = ToColorValue(GetFontColor(item), GetLocalColorBits(localDevice), CheckBuildService(GetBuildServiceInstance()))
            };
            // The cast to uint reinterprets a negative index as a large unsigned value.
            p._arrayIndex = (uint)index;

            // Without a normal show-data configuration, the item-kind codes are skipped and the
            // alignment bits stay as set above.
            if (GetRecipeNormalShowDataConfig(recipeDisplay) == null)
            {
                return p;
            }

            // A non-zero display format recognises the group, data-count and data-value items.
            // Format 0 recognises the group and recipe-name items.
            if (GetShowModelDisplayFormat(GetRecipeNormalShowDataConfig(recipeDisplay)) != 0)
            {
                // グループ
                var groupItemName = (string)ParseStringTemplate("${res:Hmi.Main.RecipeDataSetting.GroupNumber}");
                // Each code is applied only when the item's display name matches the localised
                // resource text and the item is in use.
                if (StringsEqual(GetDataItemName(item), groupItemName) && GetIsUse(item))
                {
                    // Clears only bits 0–6, so bit 7 of any alignment value written earlier
                    // survives.
                    BitHelper.SetBits(ref p._flag, 0, 7, 0);
                }

                var dataCountName = (string)ParseStringTemplate("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.Recipe_Recipe_Item_Name}");
                if (StringsEqual(GetDataItemName(item), dataCountName) && GetIsUse(item))
                {
                    // Writes code 2 over the whole low byte, replacing the alignment bits.
                    BitHelper.SetBits(ref p._flag, 0, 8, 2);
                }

                // データ値
                var fixedType = (string)ParseStringTemplate("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.Recipe_Recipe_Item_Value}");
                // Writes code 3 over the whole low byte.
                if (StringsEqual(GetDataItemName(item), fixedType) && GetIsUse(item))
                {
                    BitHelper.SetBits(ref p._flag, 0, 8, 3);
                }
            }
            else
            {
                // グループ
                var groupItemName = (string)ParseStringTemplate("${res:Hmi.Main.RecipeDataSetting.GroupNumber}");
                if (StringsEqual(GetDataItemName(item), groupItemName) && GetIsUse(item))
                {
                    // Same group handling as the non-zero format: bits 0–6 cleared, bit 7 kept.
                    BitHelper.SetBits(ref p._flag, 0, 7, 0);
                }

                // レシピデータの名前
                var recipeName = (string)ParseStringTemplate("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Recipe.Name}");
                if (StringsEqual(GetDataItemName(item), recipeName) && GetIsUse(item))
                {
                    // Code 1 over the whole low byte marks the recipe-name item.
                    BitHelper.SetBits(ref p._flag, 0, 8, 1);
                }
            }

            return p;
        }

        #region レシピパーツの格納物に関する構造体を作成します。
        /// <summary>
        /// Both outputs are assigned before any early return, so callers always receive false and
        /// an empty table when no record components are registered under the model's key. The first
        /// component in the list decides whether record operation is enabled and whether changes
        /// are reported. Every component in the list is still walked to build offsets and title
        /// entries. Any exception is logged and swallowed, so the outputs may be only partly
        /// filled.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void FillRecordComponentData(this object recipeModel, object context, out bool hasChanges, out TObjOffsTab offsetTable)
        {
            hasChanges = false;
            offsetTable = new TObjOffsTab();

            if (((DeviceHosting.StudioServiceContainer)GetServices(context)).GetRecordComponents() == null)
            {
                return;
            }
            // The lookup key is the string form of the recipe model's component key.
            if (!((DeviceHosting.StudioServiceContainer)GetServices(context)).GetRecordComponents().ContainsKey(GetComponentKey(recipeModel).ToString()))
            {
                return;
            }

            try
            {
                List<RecordComponentInfo> recordComponents = ((DeviceHosting.StudioServiceContainer)GetServices(context)).GetRecordComponents()[GetComponentKey(recipeModel).ToString()];
                // A null or empty list leaves the record-operation setting untouched.
                if (recordComponents != null && GetComponentInfoCount(recordComponents) > 0)
                {
                    var recordComponent = recordComponents[0];
                    // The record-operation setting is overwritten from the first component's
                    // enabled state before being read back.
                    SetIsRecordOperation(GetRecipeControlSettings(recipeModel), IsComponentEnabled(recordComponent));

                    if (GetIsRecordOperation(GetRecipeControlSettings(recipeModel)))
                    {
                        // hasChanges reflects only the first component and is passed into every
                        // ResolveRecordItem call below.
                        if (GetIsRecordChanges(recordComponent))
                        {
                            hasChanges = true;
                        }
                        var controlSettings = GetRecipeControlSettings(recipeModel);
                        // A new title model replaces the previous operation message, so entries
                        // from earlier calls are discarded.
                        var tr = new FenviDor.Hmi.Models.TitleSettingModel();
                        SetTitleSettingType(tr, FenviDor.Hmi.TitleSettingType.MultiItem);
                        tr.TitleSettingContentInfos =
                            new System.Collections.Generic.List<FenviDor.Hmi.Models.TitleSettingContentModel>
                            ();
                        SetOperationMessage(controlSettings, tr);
                        string recordName = string.Empty;

                        foreach (var recordComponentInfo in recordComponents)
                        {
                            // レコード名
                            recordName = (string)GetDescription(recordComponentInfo);
                            // A null or empty language serial number counts as length 1; otherwise
                            // the string is parsed, so "3" gives 3.
                            var itemLength = GetLanguageSerialNumber(recordComponentInfo) == null || StringEquals(
                                string.Empty, GetLanguageSerialNumber(recordComponentInfo)) ? 1 : ParseInt(GetLanguageSerialNumber(recordComponentInfo));
                            EvtDatInf ref_recordInfo;
                            // The window and component ids always come from the first component,
                            // while the description and length come from the current entry.
                            // recordName is overwritten by the resolver's output.
                            DataItemResolver.ResolveRecordItem(
                                hasChanges,
                                context,
                                GetDescription(recordComponentInfo),
                                GetWindowId(recordComponent),
                                GetComponentId(recordComponent),
                                itemLength,
                                out ref_recordInfo,
                                out recordName);
                            // Only records that resolved to at least one event data item are added
                            // to the offset table.
                            if (GetEventDataItemCount(
                                    ((ReferenceList<EvtDatItm>)ref_recordInfo._dats).References) > 0)
                            {
                                ((ReferenceList<EvtDatInf>)offsetTable).References.Add(ref_recordInfo);
                            }

                            // Reads back the list attached to the operation message above, so each
                            // entry is appended to that same model.
                            var tsc = ((FenviDor.Hmi.Models.TitleSettingModel)GetOperationMessage(GetRecipeControlSettings(recipeModel)))
                                .TitleSettingContentInfos;
                            var titleSettingItemModel =
                                new FenviDor.Hmi.Models.TitleSettingContentModel();

                            // Uses the same serial-number-to-length rule as itemLength above.
                            SetLanguageSerialNumber(titleSettingItemModel, GetLanguageSerialNumber(recordComponentInfo) == null || StringEquals(
                                string.Empty, GetLanguageSerialNumber(recordComponentInfo)) ? 1 : ParseInt(GetLanguageSerialNumber(recordComponentInfo)));
                            SetLabelContent(titleSettingItemModel, recordName);
                            SetFontInfo(titleSettingItemModel, CreateDefaultFont());
                            tsc.Add(titleSettingItemModel);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged through the context's provided value and not rethrown.
                LogError(ReadProvidedValue(context), GetExceptionMessage(ex), ex);
            }
        }
        #endregion

        #region 格納物の配置情報を受け取り、TCmpButtonを構築し返します。
        /// <summary>
        /// The x offset is relative to the display's X position. The y offset is relative to its
        /// bottom edge (Y plus height), so the button sits below the display. Example: X 10, Y 20
        /// and height 100 with offsets (5, 0) give (15, 120).
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static TCmpButton CreateButtonWithOffset(object obj, [NotNull] BuildContexts.BuildContext buildContext, Vector vector, double x, double y, object formula, object refert, SwitchFormulaTransferTypeDto transferType, Guid id, FenviDor.Hmi.Address.AddressDto statusAddress = null)
        {
            double convertedX =
                GetX(GetPosition(GetDisplaySettings(obj))) + x;
            double convertedY =
                GetHeight(GetPosition(GetDisplaySettings(obj))) +
                GetY(GetPosition(GetDisplaySettings(obj))) + y;
            // When no address is entered, an empty AddressDto is passed rather than null.
            FenviDor.Hmi.Address.AddressDto targetAddress = new FenviDor.Hmi.Address.AddressDto();
            if (GetIsEnterAddress(GetRecipeNormalSetting(obj)))
            {
                targetAddress = (FenviDor.Hmi.Address.AddressDto)SaveAddressData(GetDataSourceAddress(GetRecipeNormalSetting(obj)));
            }

            // The entered-address flag is passed along with the address, so the switch model can
            // tell a real address from the empty default.
            return
                WindowBuildFlags.ButtonBuilder.Build(
                    CreateSwitchModel(buildContext,
                        obj,
                        formula,
                        convertedX,
                        convertedY,
                        refert,
                        transferType,
                        id,
                        statusAddress,
                        GetIsEnterAddress(GetRecipeNormalSetting(obj)),
                        targetAddress),
                    buildContext,
                    vector);
        }
        #endregion

        #region 格納物の配置情報を受け取り、TCmpButtonを構築し返します。
        /// <summary>
        /// レシピパーツの格納物で使われるビルダー構築メソッド 
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static TCmpButton CreateButtonAtPosition(object obj, [NotNull] BuildContexts.BuildContext buildContext, Vector vector, double x, double y, object formula, object refert)
        {
            // Uses the same below-the-display coordinate rule as CreateButtonWithOffset, but
            // builds the switch model through ForwardCall without a transfer type, id or
            // addresses.
            double convertedX = GetX(GetPosition(GetDisplaySettings(obj))) + x;
            double convertedY = GetHeight(GetPosition(GetDisplaySettings(obj))) + GetY(GetPosition(GetDisplaySettings(obj))) + y;

            return
                WindowBuildFlags.ButtonBuilder.Build(
                    ForwardCall(obj, formula, convertedX, convertedY, refert),
                    buildContext,
                    vector);
        }
        #endregion

        /// <summary>
        /// The name argument must be a string or null; any other type fails the cast.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void StartPerfLogging(object name, int level)
        {
            PerfLog.StartPerfLog((string)name, level);
        }

        /// <summary>
        /// Each accessor below casts its object argument to the expected model type and throws
        /// InvalidCastException when given a different type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetRecipeSetting(object recipeDisplay)
        {
            return ((RecipeDisplayModel)recipeDisplay).RecipeSetting;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateAddressInfoChild()
        {
            return AddressInfo.CreateAsChild();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetProjectService()
        {
            // Reads the static project service rather than one reached through a context.
            return HmiServices.ProjectService;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCurrentProject(object projectService)
        {
            return ((IHmiProjectService)projectService).CurrentProject;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServices2(object project)
        {
            return ((IHmiProject)project).Services;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFormulaService(object services)
        {
            return ((FsServiceContainer)services).FormulaService;
        }

        /// <summary>
        /// Guid.Parse throws ArgumentNullException for null and FormatException for text that is
        /// not a GUID.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Guid ParseGuid(object text)
        {
            return Guid.Parse((string)text);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFormulaByGuid(object formulaService, Guid formulaId)
        {
            return ((IFormulaService)formulaService).GetFormula(formulaId);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFormulaNormalInfo(object formula)
        {
            return ((FormulaInfo)formula).NormalInfo;
        }

        /// <summary>
        /// Tells callers whether the formula's status address applies; GetStatusAddress reads that
        /// address.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsStatusAddressUsed(object normalInfo)
        {
            return ((FormulaNormalInfo)normalInfo).IsUseStatusAddress;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetStatusAddress(object normalInfo)
        {
            return ((FormulaNormalInfo)normalInfo).StatusAddress;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetRecipeQuery(object recipeDisplay)
        {
            return ((RecipeDisplayModel)recipeDisplay).RecipeQuery;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetGuiQuery(object recipeQuery)
        {
            return ((RecipeQueryData)recipeQuery).GuiQuery;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsQueryUsed(object guiQuery)
        {
            return ((GuiQueryData)guiQuery).UseQuery;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetRecipeFunctionButton(object recipeDisplay)
        {
            return ((RecipeDisplayModel)recipeDisplay).RecipeFunctionButton;
        }

        /// <summary>
        /// Reads one flag of the recipe function-button settings; the accessors that follow read
        /// the other button and prompt flags the same way.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsAddButtonEnabled(object functionButton)
        {
            return ((RecipeFunctionButtonData)functionButton).ButtonAdd;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsDeleteButtonEnabled(object functionButton)
        {
            return ((RecipeFunctionButtonData)functionButton).ButtonDelete;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsCopyButtonEnabled(object functionButton)
        {
            return ((RecipeFunctionButtonData)functionButton).ButtonCopy;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsSaveButtonEnabled(object functionButton)
        {
            return ((RecipeFunctionButtonData)functionButton).ButtonSave;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsDownloadButtonEnabled(object functionButton)
        {
            return ((RecipeFunctionButtonData)functionButton).ButtonDownload;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsUploadButtonEnabled(object functionButton)
        {
            return ((RecipeFunctionButtonData)functionButton).ButtonUpload;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsStatusPromptEnabled(object functionButton)
        {
            return ((RecipeFunctionButtonData)functionButton).StatusPrompt;
        }

        /// <summary>
        /// Returns the result of AddressInfo.Save for the given DTO; the second argument must be an
        /// AddressInfoDto.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object SaveAddressInfo(object addressInfo, object addressInfoDto)
        {
            return ((AddressInfo)addressInfo).Save((AddressInfoDto)addressInfoDto);
        }

        /// <summary>
        /// Returns the display settings whose position the button helpers above read for X, Y and
        /// height.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDisplaySettings(object recipeDisplay)
        {
            return ((RecipeDisplayModel)recipeDisplay).DisplaySettings;
        }
    }
}
