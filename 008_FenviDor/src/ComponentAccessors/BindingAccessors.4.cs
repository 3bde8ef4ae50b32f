/*
 * Turns a recipe display model into compiled runtime records. ToCompiledRecipe fills the outer
 * recipe record: its id, its brush, title, keyboards, CSV import, operation parameters, notify
 * groups and enable condition. It then sets the recipe flags. ToCompiledList fills the list part:
 * geometry, title, table, search, export, print and the selection-highlight brushes. Both methods
 * read settings through accessor chains on the model and fetch the local device from the build
 * context's services, so colors are converted with that device's color bits. Both methods can
 * write back into the model: one clears the record-operation setting, the other fills in empty
 * focus colors.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using BuildContexts;
using ControlSettingMapping;
using Torvoto;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Components.Parts.RecipePart;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig;
using RecipeRuntime;
using SchedulerModule;
using VariableFactories;
using Rect = FenviDor.Build.Common.Structs.Rect;

namespace ComponentAccessors
{
    internal static partial class BindingAccessors
    {
        /// <summary>
        /// RecipeDisplayModel-》TCmpRcpLst
        /// </summary>
        /// <param name="obj">转换类型</param>
        /// <param name="buildContext">buildContext</param>
        /// <param name="vector">vector</param>
        /// <returns>TCmpRcpLst</returns>
        [NotNull]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TCmpRcpLst ToCompiledRecipe([NotNull] this RecipeDisplayModel obj, [NotNull] BuildContext buildContext, Vector vector)
        {
            // Only obj and buildContext are checked; vector is a value passed through to the list
            // and position conversions.
            if (obj == null)
                throw new ArgumentNullException("obj");
            if (buildContext == null)
                throw new ArgumentNullException("buildContext");
            var rcp = new TCmpRcpLst();
            var dev = (ILocalDevice)GetLocalDeviceFromService(InvokeSecondStep(GetServices(buildContext)));

            // A recipe id is nullable; without one, _id keeps the default value set by the
            // TCmpRcpLst constructor.
            var recipeId = ((RecipeSettingData)GetRecipeSetting(obj)).RecipeId;
            if (recipeId.HasValue)
            {
                // First gets the id from the GUID lookup. The next step overwrites it when a
                // DeviceTagService with formulas is available.
                rcp._id = GetFormulaIdByGuid(GetSourceValue(GetServices(buildContext)), recipeId.Value);
                var formulaList = (GetSourceValue(GetServices(buildContext)) as DeviceTagService)?.Formulas?.Values?
                    .OrderBy(c => c.DisplayOrder)
                    .ToList();
                // The id is the 1-based position of the matching formula after sorting by
                // DisplayOrder. For example, a match at index 2 gives 3, and no match gives
                // FindIndex -1, so the id is 0. If the service is not a DeviceTagService or any
                // link is null, the GUID-based id stays.
                if (formulaList != null)
                    rcp._id = ConvertToUInt(formulaList.FindIndex(c => c.Id == ((RecipeSettingData)GetRecipeSetting(obj)).RecipeId) + 1);
            }

            // The inner list is built with the same vector offset as the recipe itself.
            rcp._lst = (TCmpList)ForwardWithVector(obj, buildContext, vector);
            // Background and pattern both take the selected color, so the brush is one solid
            // color.
            rcp._brh = new TBrush
            {
                _flag = 1u,
                _bk = ToColorValue(GetSelectedColor(GetRecipeCommonSetting(GetRecipeSetting(obj))), GetLocalColorBits(dev), CheckBuildService(GetBuildServiceInstance())),
                _pat = ToColorValue(GetSelectedColor(GetRecipeCommonSetting(GetRecipeSetting(obj))), GetLocalColorBits(dev), CheckBuildService(GetBuildServiceInstance()))
            };
            rcp._title = (LstChnPrmOffsTab)ForwardToHelper(GetRecipeSetting(obj), buildContext);

            // Only a custom pop-up keyboard fills the keyboard slots. Slot 0 holds the numeric
            // keyboard and slot 1 the character keyboard. Otherwise both slots stay as
            // constructed.
            if (GetUsePopKeyBoard(GetKeyBoardConfig(GetRecipeNormalSetting(obj))) == SettingPopKey.Custom)
            {
                rcp._key[0] = (KeyBdCtr)ResolveWithGuid(
                    GetKeyBoardConfig(GetRecipeNormalSetting(obj)),
                    buildContext,
                    GetNumberKeyBoardId(GetKeyBoardSetting(GetKeyBoardConfig(GetRecipeNormalSetting(obj)))));
                rcp._key[1] = (KeyBdCtr)ResolveWithGuid(
                    GetKeyBoardConfig(GetRecipeNormalSetting(obj)),
                    buildContext,
                    GetCharKeyBoardId(GetKeyBoardSetting(GetKeyBoardConfig(GetRecipeNormalSetting(obj)))));
            }

            // Display format 0 is the only case that gets a CSV import file. ToCompiledList uses
            // the same format test to add search and export.
            if (GetShowModelDisplayFormat(GetRecipeNormalShowDataConfig(GetRecipeNormalSetting(obj))) == 0)
                rcp._csvFile = (InputFile)ForwardKeyPair(GetGuiImport(GetRecipeQuery(obj)), buildContext);

            // These defaults hold whenever recording is disabled, which means no compression and
            // an empty data table.
            bool compress = false;
            TObjOffsTab dataTable = new TObjOffsTab();
            // When the source settings disable operation recording, the model's record-operation
            // setting is switched off. This happens before BuildOperPrm reads those control
            // settings.
            if (IsOperationRecordDisabled(GetUpchvSetting(GetSourceDetails(GetServices(buildContext)))))
                SetIsRecordOperation(GetRecipeControlSettings(obj), false);
            else
                FillRecordComponentData(obj, buildContext, out compress, out dataTable);

            // The widget, address and info names label the operation parameters; the fourth
            // argument is passed as null.
            rcp._operPrm = ControlSettingMapper.BuildOperPrm(
                GetRecipeControlSettings(obj),
                buildContext,
                (string)GetRecipeDisplayWidgetName(GetComponentId2(obj)),
                (string)GetRecipeDisplayAddressName(),
                null,
                (string)GetRecipeDisplayInfoName());

            rcp._notify[0] = (OperGrps)InvokePairA(GetRecipeControlSettings(obj), buildContext);
            rcp._notify[1] = (OperGrps)InvokePairB(GetRecipeControlSettings(obj), buildContext);

            // The enable condition is built from the five service steps of the build context, in
            // order.
            rcp._enbCtrl = (CondCtrl)InvokeSixArgs(
                GetRecipeControlSettings(obj),
                InvokeFirstStep(GetServices(buildContext)),
                InvokeSecondStep(GetServices(buildContext)),
                InvokeThirdStep(GetServices(buildContext)),
                InvokeFourthStep(GetServices(buildContext)),
                InvokeFifthStep(GetServices(buildContext)));

            // Bits 9 and 10 are set only after _operPrm has been assigned, because assigning it
            // afterwards would replace these bits. Bit 10 marks compression. Bit 9 is set only
            // when the record table has at least one reference.
            if (compress)
                BitHelper.SetBitOn(ref rcp._operPrm._flag, 10);
            if (GetCollectionCount(((ReferenceList<EvtDatInf>)dataTable).References) > 0)
            {
                rcp._operPrm._datInf = dataTable;
                BitHelper.SetBitOn(ref rcp._operPrm._flag, 9);
            }

            // Without a show-data config, the recipe is returned with no _rcpFlg bits and no id
            // variable.
            if (GetRecipeNormalShowDataConfig(GetRecipeNormalSetting(obj)) == null)
                return rcp;
            // Puts the display format into _rcpFlg at position 0. Bit 3 marks that cells can be
            // edited by click.
            BitHelper.SetBit(ref rcp._rcpFlg, 0, ConvertToUInt(GetShowModelDisplayFormat(GetRecipeNormalShowDataConfig(GetRecipeNormalSetting(obj)))));
            if (GetClickEdit(GetRecipeNormalShowDataConfig(GetRecipeNormalSetting(obj))))
                BitHelper.SetBitOn(ref rcp._rcpFlg, 3);
            // Only display format 1 goes on to bind an id variable.
            if (GetShowModelDisplayFormat(GetRecipeNormalShowDataConfig(GetRecipeNormalSetting(obj))) != 1)
                return rcp;
            if (GetDataSourceAddress(GetRecipeNormalSetting(obj)) == null)
                return rcp;

            // For a formula source, the formula is looked up by its GUID and the method returns
            // before _idVar and bit 4 are set.
            if (GetIsFormula(GetDataSourceAddress(GetRecipeNormalSetting(obj))))
            {
                var formulaService = (IFormulaService)GetFormulaService(GetServices2(GetCurrentProject(GetProjectService())));
                GetFormulaByGuid(formulaService, ParseGuid(GetRecipeId(GetDataSourceAddress(GetRecipeNormalSetting(obj))).ToString()));
                return rcp;
            }

            // An entered address is built into a register variable. Otherwise the variable is
            // taken from ResolveByIndex(0).
            if (GetIsEnterAddress(GetRecipeNormalSetting(obj)))
                rcp._idVar = RegisterAddressBuilder.BuildAddress(
                    GetDataSourceAddress(GetRecipeNormalSetting(obj)),
                    InvokeFirstStep(GetServices(buildContext)),
                    InvokeSecondStep(GetServices(buildContext)),
                    InvokeThirdStep(GetServices(buildContext)),
                    InvokeFourthStep(GetServices(buildContext)),
                    InvokeFifthStep(GetServices(buildContext)),
                    false);
            else
                rcp._idVar = (Var)ResolveByIndex(0);
            // Bit 4 marks that _idVar is set; it is reached only for format 1 with a non-formula
            // data source.
            BitHelper.SetBitOn(ref rcp._rcpFlg, 4);

            return rcp;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TCmpList ToCompiledList(this object obj, object buildContext, Vector vector)
        {
            // The device is used here only to supply color bits for the two focus brushes.
            var dev = (ILocalDevice)GetLocalDeviceFromService(InvokeSecondStep(GetServices(buildContext)));
            TCmpList structure = new TCmpList();
            AssignValue(obj, structure);
            // The list rectangle is the display position shifted by vector.
            structure._rt = (Rect)TranslateByVector(GetPosition(GetDisplaySettings(obj)), vector);
            structure._rowSpace = ConvertToUInt(GetRowSpacing(GetRecipeCommonSetting(GetRecipeSetting(obj))));
            DispatchCall(GetRecipeCommonSetting(GetRecipeSetting(obj)), structure, buildContext);
            structure._title = (ListItmInfOffsTab)DispatchCallResult(GetRecipeSetting(obj), buildContext, GetRecipeNormalSetting(obj));
            structure._tab = (ListTableInf)ResolvePair(GetTableDrawing(obj), buildContext);
            // The comparison result is used only by the search control, which is built only for
            // display format 0.
            int compareResult = CompareValues(obj, buildContext);
            if (GetShowModelDisplayFormat(GetRecipeNormalShowDataConfig(GetRecipeNormalSetting(obj))) == 0)
                structure._sch = SearchCtrlBuilder.BuildSearchCtrl(GetGuiQuery(GetRecipeQuery(obj)), buildContext, compareResult);

            // The display condition is built from the display settings and the same five service
            // steps as the recipe's enable condition.
            structure._dspCtrl = (CondCtrl)ForwardSixArguments(
                GetDisplaySettings2(GetDisplaySettings(obj)),
                InvokeFirstStep(GetServices(buildContext)),
                InvokeSecondStep(GetServices(buildContext)),
                InvokeThirdStep(GetServices(buildContext)),
                InvokeFourthStep(GetServices(buildContext)),
                InvokeFifthStep(GetServices(buildContext)));

            if (GetShowModelDisplayFormat(GetRecipeNormalShowDataConfig(GetRecipeNormalSetting(obj))) == 0)
                structure._loadCsv = (Db2Csv)InvokeKeyed(GetGuiExport(GetRecipeQuery(obj)), buildContext);

            // The print block is built only when printing is enabled, and it is offset by the same
            // vector as the list.
            if (IsPrintingEnabled(GetPrintSettingInfo(GetTableDrawing(obj))))
                structure._prt = (ListPrint)ApplyVectorOffset(GetPrintSettingInfo(GetTableDrawing(obj)), buildContext, vector);

            ExecuteAction(GetBrowseMode(GetRecipeNormalSetting(obj)), structure, buildContext);

            // A fresh selection table starts with bit 0 cleared. The brush bits below are added
            // only for colors that are not empty.
            structure._selTab = new SelectTableInf();
            BitHelper.SetBitOff(ref structure._selTab._flag, 0);

            // An empty cell focus color is written back into the model as opaque black,
            // "#FF000000". Bit 1 marks that the cell brush is present.
            if (IsEmptyText(GetCellFocusColor(GetRecipeNormalShowDataConfig(GetRecipeNormalSetting(obj)))))
                SetCellFocusColor(GetRecipeNormalShowDataConfig(GetRecipeNormalSetting(obj)), "#FF000000");
            if (!IsEmptyText(GetCellFocusColor(GetRecipeNormalShowDataConfig(GetRecipeNormalSetting(obj)))))
            {
                structure._selTab._cellBrh = new TBrush
                {
                    _flag = 1u,
                    _bk = ToColorValue(GetCellFocusColor(GetRecipeNormalShowDataConfig(GetRecipeNormalSetting(obj))), GetLocalColorBits(dev), CheckBuildService(GetBuildServiceInstance())),
                    _pat = ToColorValue(GetCellFocusColor(GetRecipeNormalShowDataConfig(GetRecipeNormalSetting(obj))), GetLocalColorBits(dev), CheckBuildService(GetBuildServiceInstance()))
                };
                BitHelper.SetBitOn(ref structure._selTab._flag, 1);
            }

            // The character focus color gets the same opaque-black default. Bit 2 marks that the
            // font brush is present.
            if (IsEmptyText(GetCharacterFocusColor(GetRecipeNormalShowDataConfig(GetRecipeNormalSetting(obj)))))
                SetCharacterFocusColor(GetRecipeNormalShowDataConfig(GetRecipeNormalSetting(obj)), "#FF000000");
            if (!IsEmptyText(GetCharacterFocusColor(GetRecipeNormalShowDataConfig(GetRecipeNormalSetting(obj)))))
            {
                structure._selTab._fontBrh = new TBrush
                {
                    _flag = 1u,
                    _bk = ToColorValue(GetCharacterFocusColor(GetRecipeNormalShowDataConfig(GetRecipeNormalSetting(obj))), GetLocalColorBits(dev), CheckBuildService(GetBuildServiceInstance())),
                    _pat = ToColorValue(GetCharacterFocusColor(GetRecipeNormalShowDataConfig(GetRecipeNormalSetting(obj))), GetLocalColorBits(dev), CheckBuildService(GetBuildServiceInstance()))
                };
                BitHelper.SetBitOn(ref structure._selTab._flag, 2);
            }

            // _selTab was created a few lines above, so this test passes and list flag bit 28 is
            // set on every call.
            if (structure._selTab != null)
                BitHelper.SetBitOn(ref structure._flag, 28);
            return structure;
        }
    }
}
