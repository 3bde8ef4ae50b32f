/*
 * Builds the runtime recipe group component from a recipe display model, placed with offset vector
 * a. BuildRecipeGroupList wraps the group that BuildRecipeGroup assembles. That group is a frame
 * list holding the recipe component first. When function buttons are configured and a recipe id
 * exists, the list also gets one button per enabled action and an optional status prompt button.
 * MoveToNextButton lays out those buttons by changing shared offsets and a count passed by
 * reference, so the buttons are placed in call order. A static dictionary of group items is held
 * through a plain getter and setter.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using BuildContexts;
using Csla;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Common.GuiQuery;
using FenviDor.Hmi.Models.Components.Parts.RecipePart;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig;
using FenviDor.HMI.Formula;
using FenviDor.Models.HMI;
using Rect = FenviDor.Build.Common.Structs.Rect;
namespace Accessors
{
    /// <summary>
    /// 编译器“组件包-配方组件”
    /// </summary>
    internal static partial class ModelAccessors
    {
		/// <summary>
		/// Static state shared by every caller: GetGroupItems returns whatever SetGroupItems last
		/// stored, and null until it is first called.
		/// </summary>
		private static Dictionary<Guid, List<string>> groupItems;
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static Dictionary<Guid, List<string>> GetGroupItems()
		{
			return groupItems; 
		}
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void SetGroupItems(Dictionary<Guid, List<string>> a)
		{
			groupItems = a; 
		}
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[NotNull]
		public static TCmpGroupRcpLst BuildRecipeGroupList([NotNull] this RecipeDisplayModel obj, [NotNull] IBuildContext buildContext, Vector a)
		{
			// The recipe list is simply the group from BuildRecipeGroup stored as its base, so the
			// same offset a reaches every child.
			return new TCmpGroupRcpLst() { _base = obj.BuildRecipeGroup(buildContext, a) };
		}
		/// <summary>
		/// 将配方显示对象转换为运行时组件
		/// </summary>
		/// <param name="obj">对象</param>
		/// <param name="buildContext">构建上下文</param>
		/// <returns>运行时组件</returns>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[NotNull]
		private static TCmpGroup BuildRecipeGroup([NotNull] this RecipeDisplayModel obj, [NotNull] IBuildContext buildContext, Vector a)
		{
			// Paired with the EndPerformanceTrace call before the return, under the same label.
			StartPerformanceLog("配方组", 0);
			Guid? recipeId = ((RecipeSettingData)GetRecipeSetting(obj)).RecipeId;
			CreateAddressInfoChild();
			CreateAddressInfoChild();
			bool hasStatusAddress = false;
			// The default status address is replaced only when the recipe's formula enables a
			// status address. Otherwise hasStatusAddress stays false and no prompt button is
			// built.
			AddressInfo statusAddress = (AddressInfo)CreateAddressInfoChild();
			new GuiQueryData();
			if (recipeId.HasValue)
			{
				// The recipe id goes through its string form to look up the formula in the current
				// project's formula service. A result that is not a FormulaInfo becomes null and
				// leaves the defaults in place.
				FormulaInfo formulaInfo = GetFormula2(
					GetFormulaService(GetProjectServices(GetCurrentProject(GetProjectService()))),
					ParseGuid(recipeId.ToString())) as FormulaInfo;
				if (formulaInfo != null)
				{
					FormulaNormalInfo normalInfo = (FormulaNormalInfo)GetFormulaNormalInfo(formulaInfo);
					if (GetUseStatusAddress(normalInfo))
					{
						hasStatusAddress = true;
						statusAddress = (AddressInfo)GetStatusAddress(normalInfo);
					}
				}
			}
			if (GetRecipeQuery(obj) != null)
			{
				GetUseQuery(GetGuiQuery(GetRecipeQuery(obj)));
			}

			TCmpLibFrm scmpLibLst = new TCmpLibFrm();
			// The recipe component is the first item in the frame, ahead of any buttons, and is
			// tagged 1542u while every button is tagged 513u.
			scmpLibLst.Items.Add(new LibFrmItem<StructBase>(1542u, BuildRecipeComponent(obj, buildContext, a)));

			// Buttons need both a function-button setting and a recipe id. Each enabled action
			// moves the shared layout on through MoveToNextButton before its button is created.
			// The order of these blocks therefore fixes the on-screen order: add, delete, copy,
			// save, download, upload.
			if (GetRecipeFunctionButton(obj) != null && recipeId.HasValue)
			{
				int offsetX = 0;
				int offsetY = 2;
				int buttonCount = 0;

				if (GetButtonAdd(GetRecipeFunctionButton(obj)))
				{
					MoveToNextButton(ref offsetX, ref offsetY, ref buttonCount);
					AddressInfoDto addAddress = new AddressInfoDto();
					CreateAddressInfoChild();
					// Function buttons are only built when a recipe id is set, so recipeId.Value
					// is always present here. The same holds for the other function buttons.
					TCmpButton btnAdd = CreateSwitchFormulaButton(obj, buildContext, a, offsetX, offsetY, addAddress, "增加", SwitchFormulaTransferTypeDto.Add, recipeId.Value, null);
					scmpLibLst.Items.Add(new LibFrmItem<StructBase>(513u, btnAdd));
				}

				if (GetButtonDelete(GetRecipeFunctionButton(obj)))
				{
					MoveToNextButton(ref offsetX, ref offsetY, ref buttonCount);
					AddressInfoDto deleteAddress = new AddressInfoDto();
					CreateAddressInfoChild();
					TCmpButton btnDel = CreateSwitchFormulaButton(obj, buildContext, a, offsetX, offsetY, deleteAddress, "删除", SwitchFormulaTransferTypeDto.DeleteARow, recipeId.Value, null);
					scmpLibLst.Items.Add(new LibFrmItem<StructBase>(513u, btnDel));
				}

				if (GetButtonCopy(GetRecipeFunctionButton(obj)))
				{
					MoveToNextButton(ref offsetX, ref offsetY, ref buttonCount);
					AddressInfoDto copyAddress = new AddressInfoDto();
					CreateAddressInfoChild();
					TCmpButton btnCopy = CreateSwitchFormulaButton(obj, buildContext, a, offsetX, offsetY, copyAddress, "复制", SwitchFormulaTransferTypeDto.Copy, recipeId.Value, null);
					scmpLibLst.Items.Add(new LibFrmItem<StructBase>(513u, btnCopy));
				}

				if (GetButtonSave(GetRecipeFunctionButton(obj)))
				{
					MoveToNextButton(ref offsetX, ref offsetY, ref buttonCount);
					AddressInfoDto saveAddress = new AddressInfoDto();
					CreateAddressInfoChild();
					TCmpButton btnSave = CreateSwitchFormulaButton(obj, buildContext, a, offsetX, offsetY, saveAddress, "保存", SwitchFormulaTransferTypeDto.Save, recipeId.Value, null);
					scmpLibLst.Items.Add(new LibFrmItem<StructBase>(513u, btnSave));
				}

				if (GetButtonDownload(GetRecipeFunctionButton(obj)))
				{
					MoveToNextButton(ref offsetX, ref offsetY, ref buttonCount);
					AddressInfoDto downloadAddress = new AddressInfoDto();
					CreateAddressInfoChild();
					TCmpButton btnDown = CreateSwitchFormulaButton(obj, buildContext, a, offsetX, offsetY, downloadAddress, "下载", SwitchFormulaTransferTypeDto.Download, recipeId.Value, null);
					scmpLibLst.Items.Add(new LibFrmItem<StructBase>(513u, btnDown));
				}

				if (GetButtonUpload(GetRecipeFunctionButton(obj)))
				{
					MoveToNextButton(ref offsetX, ref offsetY, ref buttonCount);
					AddressInfoDto uploadAddress = new AddressInfoDto();
					CreateAddressInfoChild();
					TCmpButton btnUp = CreateSwitchFormulaButton(obj, buildContext, a, offsetX, offsetY, uploadAddress, "上传", SwitchFormulaTransferTypeDto.Upload, recipeId.Value, null);
					scmpLibLst.Items.Add(new LibFrmItem<StructBase>(513u, btnUp));
				}

				// The prompt appears only when the formula supplied a status address and status
				// prompting is turned on.
				if (hasStatusAddress && GetStatusPrompt(GetRecipeFunctionButton(obj)))
				{
					// The prompt does not use MoveToNextButton. With one to six buttons, offsetY
					// is still 2, so the prompt lands on its own row at (0, 52). With no buttons
					// it takes the first slot, (0, 2).
					if (buttonCount > 0)
					{
						offsetX = 0;
						offsetY += 50;
					}
					else
					{
						offsetX = 0;
						offsetY = 2;
					}
					buttonCount++;
					AddressInfoDto promptAddress = new AddressInfoDto();
					CreateAddressInfoChild();
					// The formula's status address, through Clone, is written into the prompt's
					// address DTO before the button is built.
					SaveAddressInfo(statusAddress.Clone(), promptAddress);
					TCmpButton statusPrompt = CreateRecipeButton(obj, buildContext, a, offsetX, offsetY, promptAddress, "状态提示");
					scmpLibLst.Items.Add(new LibFrmItem<StructBase>(513u, statusPrompt));
				}
			}

			// The display condition comes from the display settings' condition settings plus five
			// values taken from the build context's services.
			CondCtrl displayControl = (CondCtrl)RunPipelineStep(
				GetConditionSettings(GetDisplaySettings(obj)),
				InvokeOperationA(GetServices(buildContext)),
				InvokeOperationB(GetServices(buildContext)),
				InvokeOperationC(GetServices(buildContext)),
				InvokeOperationD(GetServices(buildContext)),
				InvokeOperationE(GetServices(buildContext)));

			TCmpGroup result = new TCmpGroup();
			// The group rectangle is the configured position shifted by the same vector a that is
			// passed to every child builder.
			result._rt = (Rect)ApplyOffset(GetPosition(GetDisplaySettings(obj)), a);
			result._cmps = scmpLibLst;
			result._dspCtrl = displayControl;
			result._dyna = null;
			EndPerformanceTrace("配方组");
			return result;
		}

		/// <summary>
		/// Moves to the next button slot and counts it. The first six calls share a row at y = 2,
		/// with x = 0, 70, 140, 210, 280, 350. From the seventh call on, each button goes to x = 0
		/// and 70 below the previous offsetY: 72, then 142. Callers pass the same three variables
		/// on every call, starting with the count at 0.
		/// </summary>
		private static void MoveToNextButton(ref int offsetX, ref int offsetY, ref int buttonCount)
		{
			if (buttonCount >= 6)
			{
				offsetX = 0;
				offsetY += 70;
			}
			else
			{
				offsetY = 2;
				if (buttonCount == 0)
				{
					offsetX = 0;
				}
				else
				{
					offsetX += 70;
				}
			}
			buttonCount++;
		}
    }
}
