/*
 * Compiles a recipe display model into a recipe group structure for the build. The group holds the
 * compiled recipe, then one switch button for each enabled recipe function, then an optional
 * status prompt. Buttons need a recipe id, and the prompt also needs that recipe's formula to use
 * a status address. MoveToNextButtonSlot lays the buttons out in a row by updating offsets and a
 * count that the caller keeps. The group's rectangle is the model's position moved by the vector
 * it is given.
 */
namespace ComponentAccessors
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using BuildContexts;
    using Torvoto.Annotations;
    using FenviDor.Build.Common;
    using FenviDor.Build.Common.Structs;
    using FenviDor.Components.Parts.SwitchPart;
    using FenviDor.Hmi.Models.Components.Parts.RecipePart;
    using FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig;
    using FenviDor.HMI.Formula;
    using FenviDor.Models.HMI;
    using Rect = FenviDor.Build.Common.Structs.Rect;

    internal static partial class BindingAccessors
    {
        /// <summary>
        /// Static, so one dictionary is shared by every caller in the process, and it stays null
        /// until something assigns it.
        /// </summary>
        public static Dictionary<Guid, List<string>> NamesById { get; set; }

        /// <summary>
        /// Wraps the group built by ToCompiledGroup as the _base of a new recipe-list structure and
        /// passes the same model, context and offset vector through.
        /// </summary>
        [NotNull]
        public static TCmpGroupRcpLst ToCompiledRecipeList(
            [NotNull]
            this RecipeDisplayModel obj,
            [NotNull]
            BuildContext buildContext, Vector a)
        {
            return new TCmpGroupRcpLst
                       {
                           _base = ToCompiledGroup(obj, buildContext, a)
                       };
        }

        /// <summary>
        /// Builds the component list in a fixed order: the compiled recipe first, then the buttons.
        /// It then adds the condition control and the translated rectangle, and brackets all of
        /// this with performance logging.
        /// </summary>
        [NotNull]
        private static TCmpGroup ToCompiledGroup([NotNull] this RecipeDisplayModel obj, [NotNull] BuildContext buildContext, Vector a)
        {
            StartPerfLogging("配方组", 0);
            // A hard cast, so a recipe setting of any other type throws here before any group is
            // built.
            Guid? recipeId = ((RecipeSettingData)GetRecipeSetting(obj)).RecipeId;
            CreateAddressInfoChild();
            CreateAddressInfoChild();
            var hasStatusAddress = false;
            // Fallback status address. It is replaced only when a formula is found and reports
            // that it uses a status address.
            var statusAddress = (AddressInfo)CreateAddressInfoChild();

            if (recipeId.HasValue)
            {
                // The id is turned into a string and parsed back into a Guid for the lookup. The
                // 'as' cast yields null for a result that is not a FormulaInfo, and then the
                // status prompt stays off.
                var formula = GetFormulaByGuid(GetFormulaService(GetServices2(GetCurrentProject(GetProjectService()))), ParseGuid(recipeId.ToString())) as FormulaInfo;
                if (formula != null)
                {
                    var normalInfo = (FormulaNormalInfo)GetFormulaNormalInfo(formula);
                    if (IsStatusAddressUsed(normalInfo))
                    {
                        hasStatusAddress = true;
                        statusAddress = (AddressInfo)GetStatusAddress(normalInfo);
                    }
                }
            }

            if (GetRecipeQuery(obj) != null)
            {
                IsQueryUsed(GetGuiQuery(GetRecipeQuery(obj)));
            }

            // The compiled recipe is always the first item, under tag 1542. Every button after it
            // is added under tag 513.
            var gCmps = new TCmpLibFrm();
            gCmps.Items.Add(new LibFrmItem<StructBase>(1542u, (StructBase)ToCompiledRecipe(obj, buildContext, a)));

            if (GetRecipeFunctionButton(obj) != null && recipeId.HasValue)
            {
                // These start values give the first slot (x 0, y 2). MoveToNextButtonSlot then
                // changes them in place for each enabled button.
                var offsetX = 0;
                var offsetY = 2;
                var buttonCount = 0;

                // Every enabled button reads recipeId.Value, so buttons are only built when a
                // recipe id is set. Buttons go in a fixed order,
                // add through upload, and disabled ones leave no gap.
                if (IsAddButtonEnabled(GetRecipeFunctionButton(obj)))
                {
                    MoveToNextButtonSlot(ref offsetX, ref offsetY, ref buttonCount);
                    var addAddress = new AddressInfoDto();
                    CreateAddressInfoChild();
                    var addButton = CreateButtonWithOffset(obj, buildContext, a, offsetX, offsetY, addAddress, "增加", SwitchFormulaTransferTypeDto.Add, recipeId.Value, null);
                    gCmps.Items.Add(new LibFrmItem<StructBase>(513u, addButton));
                }

                if (IsDeleteButtonEnabled(GetRecipeFunctionButton(obj)))
                {
                    MoveToNextButtonSlot(ref offsetX, ref offsetY, ref buttonCount);
                    var deleteAddress = new AddressInfoDto();
                    CreateAddressInfoChild();
                    var deleteButton = CreateButtonWithOffset(obj, buildContext, a, offsetX, offsetY, deleteAddress, "删除", SwitchFormulaTransferTypeDto.Delete, recipeId.Value, null);
                    gCmps.Items.Add(new LibFrmItem<StructBase>(513u, deleteButton));
                }

                if (IsCopyButtonEnabled(GetRecipeFunctionButton(obj)))
                {
                    MoveToNextButtonSlot(ref offsetX, ref offsetY, ref buttonCount);
                    var copyAddress = new AddressInfoDto();
                    CreateAddressInfoChild();
                    var copyButton = CreateButtonWithOffset(obj, buildContext, a, offsetX, offsetY, copyAddress, "复制", SwitchFormulaTransferTypeDto.Copy, recipeId.Value, null);
                    gCmps.Items.Add(new LibFrmItem<StructBase>(513u, copyButton));
                }

                if (IsSaveButtonEnabled(GetRecipeFunctionButton(obj)))
                {
                    MoveToNextButtonSlot(ref offsetX, ref offsetY, ref buttonCount);
                    var saveAddress = new AddressInfoDto();
                    CreateAddressInfoChild();
                    var saveButton = CreateButtonWithOffset(obj, buildContext, a, offsetX, offsetY, saveAddress, "保存", SwitchFormulaTransferTypeDto.Save, recipeId.Value, null);
                    gCmps.Items.Add(new LibFrmItem<StructBase>(513u, saveButton));
                }

                if (IsDownloadButtonEnabled(GetRecipeFunctionButton(obj)))
                {
                    MoveToNextButtonSlot(ref offsetX, ref offsetY, ref buttonCount);
                    var downloadAddress = new AddressInfoDto();
                    CreateAddressInfoChild();
                    var downloadButton = CreateButtonWithOffset(obj, buildContext, a, offsetX, offsetY, downloadAddress, "下载", SwitchFormulaTransferTypeDto.Download, recipeId.Value, null);
                    gCmps.Items.Add(new LibFrmItem<StructBase>(513u, downloadButton));
                }

                if (IsUploadButtonEnabled(GetRecipeFunctionButton(obj)))
                {
                    MoveToNextButtonSlot(ref offsetX, ref offsetY, ref buttonCount);
                    var uploadAddress = new AddressInfoDto();
                    CreateAddressInfoChild();
                    var uploadButton = CreateButtonWithOffset(obj, buildContext, a, offsetX, offsetY, uploadAddress, "上传", SwitchFormulaTransferTypeDto.Upload, recipeId.Value, null);
                    gCmps.Items.Add(new LibFrmItem<StructBase>(513u, uploadButton));
                }

                // Needs both a formula status address found above and the prompt option turned on.
                // The prompt is not placed by MoveToNextButtonSlot: it always starts at x 0 on its
                // own line.
                if (hasStatusAddress && IsStatusPromptEnabled(GetRecipeFunctionButton(obj)))
                {
                    offsetX = 0;
                    if (buttonCount > 0)
                    {
                        // With two buttons in the row at y 2, the prompt goes to x 0, y 52. With
                        // no buttons it sits at y 2.
                        offsetY += 50;
                    }
                    else
                    {
                        offsetY = 2;
                    }

                    buttonCount++;
                    var promptAddress = new AddressInfoDto();
                    CreateAddressInfoChild();
                    // SaveAddressInfo gets a clone of the status address, not the shared instance,
                    // together with the prompt's new address.
                    SaveAddressInfo(statusAddress.Clone(), promptAddress);
                    var promptButton = CreateButtonAtPosition(obj, buildContext, a, offsetX, offsetY, promptAddress, "状态提示");
                    gCmps.Items.Add(new LibFrmItem<StructBase>(513u, promptButton));
                }
            }

            // The display control comes from the model's display settings plus the results of five
            // steps. Each step is invoked on the build context's services.
            var dspCtrl = (CondCtrl)ForwardSixArguments(
                GetDisplaySettings2(GetDisplaySettings(obj)),
                InvokeFirstStep(GetServices(buildContext)),
                InvokeSecondStep(GetServices(buildContext)),
                InvokeThirdStep(GetServices(buildContext)),
                InvokeFourthStep(GetServices(buildContext)),
                InvokeFifthStep(GetServices(buildContext)));

            TCmpGroup group1 = new TCmpGroup();
            // The model's position is moved by the vector a, so the same offset that was passed to
            // the recipe and its buttons also shifts the group.
            group1._rt = (Rect)TranslateByVector(GetPosition(GetDisplaySettings(obj)), a);
            group1._cmps = gCmps;
            group1._dspCtrl = dspCtrl;
            group1._dyna = null;
            // Uses the same label as StartPerfLogging at the start, which closes that measurement.
            EndPerformanceLog("配方组");
            return group1;
        }

        /// <summary>
        /// Takes the caller's offsets and count by reference and moves them to the next button
        /// slot, 70 units to the right of the last one. The count goes up by one on every call.
        /// </summary>
        private static void MoveToNextButtonSlot(ref int offsetX, ref int offsetY, ref int buttonCount)
        {
            // This path wraps to a new line after six buttons. The six callers above bring the
            // count to at most 5 before each call, so their buttons all stay on the row at y 2: 0,
            // 70, 140 and so on. If only add and save are enabled, they land at x 0 and x 70.
            if (buttonCount >= 6)
            {
                offsetX = 0;
                offsetY += 70;
            }
            else
            {
                offsetY = 2;
                offsetX = buttonCount == 0 ? 0 : offsetX + 70;
            }

            buttonCount++;
        }
    }
}
