using System;
using System.Windows;
using BuildContexts;
using BuildServices;
using Torvoto;
using Torvoto.Annotations;
using FenviDor.Build.Common.Structs;
using FenviDor.Build.ModelExtensions;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Components.Parts.RecipePart;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.NormaData;
using Rect = FenviDor.Build.Common.Structs.Rect;

namespace Accessors
{
    /// <summary>
    /// The recipe table of the recipe group (BuildRecipeGroup's first item) and its list. They take the
    /// steps of the recipe builder kept out of the build (ComponentAccessors.BindingAccessors.ToCompiledRecipe/
    /// ToCompiledList) one by one, on this class's helpers and the IBuildContext builders the parts beside it call.
    /// </summary>
    internal static partial class ModelAccessors
    {
        [NotNull]
        private static TCmpRcpLst BuildRecipeComponent([NotNull] this RecipeDisplayModel obj, [NotNull] IBuildContext buildContext, Vector vector)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");
            if (buildContext == null)
                throw new ArgumentNullException("buildContext");
            var rcp = new TCmpRcpLst();
            var dev = (ILocalDevice)GetLocalDevice9(InvokeOperationB(GetServices(buildContext)));

            var recipeId = ((RecipeSettingData)GetRecipeSetting(obj)).RecipeId;
            if (recipeId.HasValue)
            {
                rcp._id = GetFormulaIdByGuid(GetSourceValue(GetServices(buildContext)), recipeId.Value);
            }

            rcp._lst = BuildRecipeList(obj, buildContext, vector);
            rcp._brh = new TBrush
            {
                _flag = 1u,
                _bk = ToColorValue(GetSelectedColor(GetRecipeCommonSetting(GetRecipeSetting(obj))), GetColorBits(dev), IsBuildReady(GetBuildServiceInstance())),
                _pat = ToColorValue(GetSelectedColor(GetRecipeCommonSetting(GetRecipeSetting(obj))), GetColorBits(dev), IsBuildReady(GetBuildServiceInstance()))
            };
            rcp._title = BuildFormulaReferences(GetRecipeSetting(obj), buildContext);

            // Slot 0 holds the numeric keyboard and slot 1 the character keyboard.
            if (GetUsePopKeyBoard(GetKeyBoardConfig(GetRecipeNormalSetting(obj))) == SettingPopKey.Yes)
            {
                rcp._key[0] = KeyboardInterop.KeyboardStateMapper.BuildKeyboardContext(GetKeyBoardConfig(GetRecipeNormalSetting(obj)), buildContext,
                    GetNumberKeyBoardId(GetKeyBoardSetting(GetKeyBoardConfig(GetRecipeNormalSetting(obj)))));
                rcp._key[1] = KeyboardInterop.KeyboardStateMapper.BuildKeyboardContext(GetKeyBoardConfig(GetRecipeNormalSetting(obj)), buildContext,
                    GetCharKeyBoardId(GetKeyBoardSetting(GetKeyBoardConfig(GetRecipeNormalSetting(obj)))));
            }

            if (GetShowModelDataDisplayFormat(GetRecipeNormalDataShowDataConfig(GetRecipeNormalSetting(obj))) == 0)
                rcp._csvFile = ImportBinding.ImportFileBuilder.BuildImportFile(GetGuiImport(GetRecipeQuery(obj)), buildContext);

            bool compress = false;
            TObjOffsTab dataTable = new TObjOffsTab();
            // With project-wide operation recording off, the record flag is cleared before the
            // operation parameters are built.
            if (((HmiServiceContainer)GetServices(buildContext)).ConfigurationStore().ExtendedPropertyConfig.IsOperationRecordDisable)
                SetIsRecordOperation(GetControlSettings(obj), false);
            else
                FillRecipeTitleData(obj, buildContext, out compress, out dataTable);

            rcp._operPrm = ComputeHelpers.ControlSettingsBuilder.BuildOperParam(
                GetControlSettings(obj),
                buildContext,
                OperationRecordInfoUtil.GetRecipeDisplayInfoWidgeName(obj.ComponentId),
                OperationRecordInfoUtil.GetRecipeDisplayInfoAddressName(),
                null,
                OperationRecordInfoUtil.GetRecipeDisplayInfoInfoName());
            rcp._notify[0] = ComputeHelpers.ControlSettingsBuilder.BuildBeforeOperGroup(GetControlSettings(obj), buildContext);
            rcp._notify[1] = ComputeHelpers.ControlSettingsBuilder.BuildAfterOperGroup(GetControlSettings(obj), buildContext);
            rcp._enbCtrl = (CondCtrl)ForwardCall(
                GetControlSettings(obj),
                InvokeOperationA(GetServices(buildContext)),
                InvokeOperationB(GetServices(buildContext)),
                InvokeOperationC(GetServices(buildContext)),
                InvokeOperationD(GetServices(buildContext)),
                InvokeOperationE(GetServices(buildContext)));

            // These bits go onto _operPrm only after it is built.
            if (compress)
                BitHelper.SetBitOn(ref rcp._operPrm._flag, 10);
            if (GetEvtDatCount(dataTable.References) > 0)
            {
                rcp._operPrm._datInf = dataTable;
                BitHelper.SetBitOn(ref rcp._operPrm._flag, 9);
            }

            if (GetRecipeNormalDataShowDataConfig(GetRecipeNormalSetting(obj)) == null)
                return rcp;
            // Bit 0 carries the display format, bit 3 click-to-edit.
            BitHelper.SetBit(ref rcp._rcpFlg, 0, Convert.ToUInt32(GetShowModelDataDisplayFormat(GetRecipeNormalDataShowDataConfig(GetRecipeNormalSetting(obj)))));
            if (GetClickEdit(GetRecipeNormalDataShowDataConfig(GetRecipeNormalSetting(obj))))
                BitHelper.SetBitOn(ref rcp._rcpFlg, 3);
            if (GetShowModelDataDisplayFormat(GetRecipeNormalDataShowDataConfig(GetRecipeNormalSetting(obj))) != 1)
                return rcp;
            if (GetDataSourceAddress(GetRecipeNormalSetting(obj)) == null)
                return rcp;

            if (GetIsFormula(GetDataSourceAddress(GetRecipeNormalSetting(obj))))
            {
                GetFormula2(GetFormulaService(GetProjectServices(GetCurrentProject(GetProjectService()))),
                    ParseGuid(GetRecipeId(GetDataSourceAddress(GetRecipeNormalSetting(obj))).ToString()));
                return rcp;
            }

            // An entered address is built into a register variable, else the variable at index 0;
            // bit 4 marks _idVar as present.
            if (GetIsEnterAddress(GetRecipeNormalSetting(obj)))
                rcp._idVar = AddressCompiler.RegisterCompiler.BuildAddressValue(
                    GetDataSourceAddress(GetRecipeNormalSetting(obj)),
                    InvokeOperationA(GetServices(buildContext)),
                    InvokeOperationB(GetServices(buildContext)),
                    InvokeOperationC(GetServices(buildContext)),
                    InvokeOperationD(GetServices(buildContext)),
                    InvokeOperationE(GetServices(buildContext)),
                    false);
            else
                rcp._idVar = (Var)ResolveByIndex(0);
            BitHelper.SetBitOn(ref rcp._rcpFlg, 4);

            return rcp;
        }

        /// <summary>
        /// The list part of the recipe table: rectangle, spacing, fonts, titles, table drawing,
        /// display condition, selection colours, and search, export and print where they apply.
        /// </summary>
        private static TCmpList BuildRecipeList(this object obj, object buildContext, Vector vector)
        {
            var dev = (ILocalDevice)GetLocalDevice9(InvokeOperationB(GetServices(buildContext)));
            TCmpList structure = new TCmpList();
            ForwardPair(obj, structure);
            structure._rt = (Rect)ApplyOffset(GetPosition(GetDisplaySettings(obj)), vector);
            structure._rowSpace = Convert.ToUInt32(GetRowSpacing(GetRecipeCommonSetting(GetRecipeSetting(obj))));
            ForwardTriple(GetRecipeCommonSetting(GetRecipeSetting(obj)), structure, buildContext);
            structure._title = (ListItmInfOffsTab)ResolveTriple(GetRecipeSetting(obj), buildContext, GetRecipeNormalSetting(obj));
            structure._tab = (ListTableInf)ResolveWithArgs(GetTableDrawing(obj), buildContext);
            int itemCount = CompareWithPair(obj, buildContext);
            if (GetShowModelDataDisplayFormat(GetRecipeNormalDataShowDataConfig(GetRecipeNormalSetting(obj))) == 0)
                structure._sch = QueryBinding.QueryControlBuilder.BuildQueryControl(GetGuiQuery(GetRecipeQuery(obj)), buildContext, itemCount);

            structure._dspCtrl = (CondCtrl)RunPipelineStep(
                GetConditionSettings(GetDisplaySettings(obj)),
                InvokeOperationA(GetServices(buildContext)),
                InvokeOperationB(GetServices(buildContext)),
                InvokeOperationC(GetServices(buildContext)),
                InvokeOperationD(GetServices(buildContext)),
                InvokeOperationE(GetServices(buildContext)));

            if (GetShowModelDataDisplayFormat(GetRecipeNormalDataShowDataConfig(GetRecipeNormalSetting(obj))) == 0)
                structure._loadCsv = (Db2Csv)ResolvePair(GetGuiExport(GetRecipeQuery(obj)), buildContext);

            if (GetUsePrintting(GetPrintingSettingInfo(GetTableDrawing(obj))))
                structure._prt = (ListPrint)ForwardWithVector(GetPrintingSettingInfo(GetTableDrawing(obj)), buildContext, vector);

            ApplyTriple(GetBrowseMode(GetRecipeNormalSetting(obj)), structure, buildContext);

            structure._selTab = new SelectTableInf();
            BitHelper.SetBitOff(ref structure._selTab._flag, 0);

            // An empty focus colour is written back into the settings as opaque black.
            if (IsEmptyText(GetCellFocusColor(GetRecipeNormalDataShowDataConfig(GetRecipeNormalSetting(obj)))))
                SetCellFocusColor(GetRecipeNormalDataShowDataConfig(GetRecipeNormalSetting(obj)), "#FF000000");
            if (!IsEmptyText(GetCellFocusColor(GetRecipeNormalDataShowDataConfig(GetRecipeNormalSetting(obj)))))
            {
                structure._selTab._cellBrh = new TBrush
                {
                    _flag = 1u,
                    _bk = ToColorValue(GetCellFocusColor(GetRecipeNormalDataShowDataConfig(GetRecipeNormalSetting(obj))), GetColorBits(dev), IsBuildReady(GetBuildServiceInstance())),
                    _pat = ToColorValue(GetCellFocusColor(GetRecipeNormalDataShowDataConfig(GetRecipeNormalSetting(obj))), GetColorBits(dev), IsBuildReady(GetBuildServiceInstance()))
                };
                BitHelper.SetBitOn(ref structure._selTab._flag, 1);
            }

            if (IsEmptyText(GetCharacterFocusColor(GetRecipeNormalDataShowDataConfig(GetRecipeNormalSetting(obj)))))
                SetCharacterFocusColor(GetRecipeNormalDataShowDataConfig(GetRecipeNormalSetting(obj)), "#FF000000");
            if (!IsEmptyText(GetCharacterFocusColor(GetRecipeNormalDataShowDataConfig(GetRecipeNormalSetting(obj)))))
            {
                structure._selTab._fontBrh = new TBrush
                {
                    _flag = 1u,
                    _bk = ToColorValue(GetCharacterFocusColor(GetRecipeNormalDataShowDataConfig(GetRecipeNormalSetting(obj))), GetColorBits(dev), IsBuildReady(GetBuildServiceInstance())),
                    _pat = ToColorValue(GetCharacterFocusColor(GetRecipeNormalDataShowDataConfig(GetRecipeNormalSetting(obj))), GetColorBits(dev), IsBuildReady(GetBuildServiceInstance()))
                };
                BitHelper.SetBitOn(ref structure._selTab._flag, 2);
            }

            if (structure._selTab != null)
                BitHelper.SetBitOn(ref structure._flag, 28);
            return structure;
        }

        internal static object GetRecipeNormalSetting(object recipe) => ((RecipeDisplayModel)recipe).RecipeNormalSetting;
        internal static object GetSelectedColor(object commonSetting) => ((RecipeCommonSettingData)commonSetting).SelectedColor;
        internal static object GetGuiImport(object recipeQuery) => ((FenviDor.Hmi.Models.Components.Parts.RecipePart.Query.RecipeQueryData)recipeQuery).GuiImport;
        internal static object GetKeyBoardConfig(object normalSetting) => ((RecipeNormalData)normalSetting).KeyBoardConfig;
        internal static SettingPopKey GetUsePopKeyBoard(object keyboardConfig) => ((FenviDor.Hmi.Models.Components.Common.Keyboard.KeyboardConfigData)keyboardConfig).UsePopKeyBoard;
        internal static object GetKeyBoardSetting(object keyboardConfig) => ((FenviDor.Hmi.Models.Components.Common.Keyboard.KeyboardConfigData)keyboardConfig).KeyBoardSetting;
        internal static Guid GetNumberKeyBoardId(object setting) => ((FenviDor.Hmi.Models.Components.Common.Keyboard.KeyBoardSettingData)setting).NumberKeyBoardId;
        internal static Guid GetCharKeyBoardId(object setting) => ((FenviDor.Hmi.Models.Components.Common.Keyboard.KeyBoardSettingData)setting).CharKeyBoardId;
    }
}
