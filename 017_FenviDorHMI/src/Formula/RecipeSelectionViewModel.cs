/*
 * Drives a dialog for picking one data entry of a recipe from the current project's formula
 * library. GetData rebuilds a flat list of rows from the chosen formula. It expands data-group
 * entries into one row per member, gives each row a running address offset, path and register
 * name, filters the rows by RecipeText and restores or picks a selection. Changing RecipeText or
 * the formula in the combo box reruns GetData. Setting SelectedItem writes the row straight into
 * Model, and the OK and Cancel commands close the dialog with true or false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ICSharpCode.Core;
using System.Windows;
using Caliburn.Micro;
using Torvoto.Obdetor.Commons;
using FenviDor.Components.Parts.RecipePart;
using FenviDor.HMI.Formula;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using FenviDor.Project;
using FenviDor.View;
using FenviDor.Workbench;

namespace FenviDor.Hmi.Formula
{
    /// <summary>
    /// 选择配方地址
    /// </summary>
    public class RecipeSelectionViewModel : ScreenBase<RecipeSelectionInfo>
    {
        private RecipeSelectionView _view;
        private FormulaCollection _recipeInfos;
        private List<RecipeDataInfo> _formulaDataInfos;
        private RecipeDataInfo selectedItem;
        private string recipeText;
        private bool _okEnabled;

        /// <summary>
        /// The model must be non-null and a project must be open, because the list is built here
        /// from Model.RecipeId before the view exists.
        /// </summary>
        public RecipeSelectionViewModel(RecipeSelectionInfo model)
        {
            Model = model;
            GetData(Model.RecipeId);
            this.DisplayName = StringParser.Parse("${res:FenviDor.Models.HMI.Recipe.Recipes.Recipe_Library}");
        }
        protected override object CreateView()
        {
            return _view;
        }

        /// <summary>
        /// The parameter is not read; every lookup uses Model.RecipeId, which this method may
        /// itself set.
        /// </summary>
        private void GetData(Guid RecipeId)
        {
            // The formula definition is looked up through HmiServices, while the list offered in
            // the combo box comes from FsProjectService.
            var projectService = HmiServices.ProjectService.CurrentProject.Services.FormulaService;
            RecipeInfos = FsProjectService.CurrentProject.FormulaLib.Formulas;
            var id = Model.RecipeId;
            // With no formula chosen and a non-empty library, the first formula becomes the
            // current one. The Count check keeps FirstOrDefault from returning null here.
            if (Model.RecipeId==Guid.Empty&& RecipeInfos.Count>0)
            {
               Model.RecipeId = RecipeInfos.FirstOrDefault().Id;
            }
            NotifyOfPropertyChange(() => Model.RecipeId);
            NotifyOfPropertyChange("RecipeInfos");

            // If no formula matches, the previous row list, selection and model values are left as
            // they are.
            var getRecipeInfo = projectService.GetFormula(Guid.Parse(Model.RecipeId.ToString()));
            if (getRecipeInfo != null)
            {
                FormulaDataInfos = new List<RecipeDataInfo>();
                // Only a FormulaDataPropertyInfo with DisContinNumber 1 swaps the base address to
                // its command operation address. Any other non-zero value still takes the non-zero
                // branches below, but against the default child address.
                int discontinuNumber = 0;
                AddressInfo recipeCommondAddress = AddressInfo.CreateAsChild();
                if (getRecipeInfo.DataProperty is FormulaDataPropertyInfo)
                {
                    FormulaDataPropertyInfo recipeDataPropertiy = (getRecipeInfo.DataProperty as FormulaDataPropertyInfo);
                    discontinuNumber = recipeDataPropertiy.DisContinNumber;
                    if (discontinuNumber == 1)
                    {
                        recipeCommondAddress = recipeDataPropertiy.CommandOperationAddress;
                    }
                }
                // serialNumber numbers every row from 1. Each row's AddressRawNumber is the
                // previous row's raw number plus the previous row's width (addressCopyNumber). For
                // example, a plain entry with StringLength 4, then a group with StringLength 2 and
                // two members, gives raw numbers 0, 4 and 6.
                var serialNumber = 0;
                var addressCopyNumber = 0;
                var addressRawCopyNumber = 0;
                // Items that are not FormulaDataInfo produce no row and do not move the counters.
                foreach (var item in getRecipeInfo.DataProperty.FormulaDataInfos)
                {
                    //遍历配方列表获取配方属性列表
                    if (item is FormulaDataInfo)
                    {
                        FormulaDataInfo formulaDataInfo = item as FormulaDataInfo;
                        if (formulaDataInfo.IsDataGroup)
                        {
                            int dataGroupLength = formulaDataInfo.StringLength * formulaDataInfo.GroupLength;
                            for (int i = 0; i < formulaDataInfo.GroupFormulaData.Count; i++)
                            {
                                serialNumber++;
                                RecipeDataInfo recipeDataInfo = new RecipeDataInfo();
                                recipeDataInfo.Id = formulaDataInfo.Id;
                                // Group members share formulaDataInfo.Id, so the member index and
                                // serial number are added to keep each key distinct.
                                recipeDataInfo.UnionKey = (formulaDataInfo.Id.ToString() + "_" + i.ToString() + "_" + serialNumber.ToString()).ToString();
                                recipeDataInfo.AdressNum = formulaDataInfo.AdressNum;
                                recipeDataInfo.SerialNumber = serialNumber;
                                recipeDataInfo.Name = formulaDataInfo.GroupFormulaData[i].Name;
                                recipeDataInfo.DisContinNumber = formulaDataInfo.DisContinNumber;
                                recipeDataInfo.IndexAddress = string.Format("{0}_{1}_{2}", formulaDataInfo.IndexAddress, i, addressCopyNumber + addressRawCopyNumber);
                                recipeDataInfo.IsDataGroup = true;
                                recipeDataInfo.RecipePath = string.Format("{0}_{1}_{2}", formulaDataInfo.Id, i, addressCopyNumber + addressRawCopyNumber);
                                recipeDataInfo.AddressRawNumber = addressCopyNumber + addressRawCopyNumber;
                                // Total group length divided by GroupLength is the width of one
                                // member. With StringLength 2 and GroupLength 3, that is 6 / 3 =
                                // 2.
                                addressCopyNumber = dataGroupLength / formulaDataInfo.GroupLength;
                                addressRawCopyNumber = recipeDataInfo.AddressRawNumber;
                                if (discontinuNumber == 0)
                                {
                                    if (formulaDataInfo.IsEnterAddress)
                                    {
                                        // Member i starts i data-type word counts past the entry's
                                        // register. For example, a word count of 2 and i = 3 give
                                        // offset 6.
                                        uint addressNumber = Convert.ToUInt32(formulaDataInfo.DataType.GetWordCount() * i);
                                        recipeDataInfo.AddressName = formulaDataInfo.Address.GetRegAbbreviation(addressNumber);
                                    }
                                    else
                                    {
                                        recipeDataInfo.AddressName = "";
                                    }
                                }
                                else
                                {
                                    // In the non-zero mode the offset also adds AdressNum and is
                                    // resolved against the command address. AdressNum 100, word
                                    // count 2 and i = 3 give 106.
                                    uint adressNumber = Convert.ToUInt32(formulaDataInfo.AdressNum + formulaDataInfo.DataType.GetWordCount() * i);
                                    recipeDataInfo.AddressName = recipeCommondAddress.GetRegAbbreviation(adressNumber);
                                }

                                recipeDataInfo.DataType = formulaDataInfo.DataType;
                                FormulaDataInfos.Add(recipeDataInfo);
                            }
                        }
                        else
                        {
                            serialNumber++;

                            RecipeDataInfo recipeDataInfo = new RecipeDataInfo();
                            recipeDataInfo.Id = formulaDataInfo.Id;
                            recipeDataInfo.SerialNumber = serialNumber;
                            recipeDataInfo.UnionKey = (formulaDataInfo.Id.ToString() + "_" + serialNumber.ToString()).ToString();
                            recipeDataInfo.AdressNum = formulaDataInfo.AdressNum;
                            recipeDataInfo.Name = formulaDataInfo.Name;
                            recipeDataInfo.DisContinNumber = formulaDataInfo.DisContinNumber;
                            recipeDataInfo.IndexAddress = string.Format("{0}_{1}", formulaDataInfo.IndexAddress, addressCopyNumber + addressRawCopyNumber);
                            recipeDataInfo.DataType = formulaDataInfo.DataType;
                            recipeDataInfo.IsDataGroup = false;
                            recipeDataInfo.RecipePath = string.Format("{0}_{1}", formulaDataInfo.Id, addressCopyNumber + addressRawCopyNumber);
                            recipeDataInfo.AddressRawNumber = addressCopyNumber + addressRawCopyNumber;
                            addressCopyNumber = formulaDataInfo.StringLength;
                            addressRawCopyNumber = recipeDataInfo.AddressRawNumber;
                            if (discontinuNumber == 0)
                            {
                                if (formulaDataInfo.IsEnterAddress)
                                {
                                    // A non-group entry uses its own register with no offset.
                                    recipeDataInfo.AddressName = formulaDataInfo.Address.GetRegAbbreviation(0);
                                }
                                else
                                {
                                    recipeDataInfo.AddressName = "";
                                }
                            }
                            else
                            {
                                // A non-group entry in the non-zero mode keeps the AddressName
                                // already stored on the entry instead of computing one.
                                recipeDataInfo.AddressName = formulaDataInfo.AddressName;
                            }
                            FormulaDataInfos.Add(recipeDataInfo);
                        }
                    }
                }
                // Filtering is a case-sensitive substring match on IndexAddress. It runs after all
                // offsets are computed, so the remaining rows keep the offsets they had in the
                // full list.
                if (!string.IsNullOrEmpty(RecipeText))
                {
                    FormulaDataInfos = FormulaDataInfos.Where(x => x.IndexAddress.Contains(RecipeText)).ToList();
                }
                //默认选中
                if (string.IsNullOrEmpty(Model.RecipePath) && FormulaDataInfos.Count > 0)
                {
                    Model.RecipeAddress = FormulaDataInfos.FirstOrDefault().IndexAddress;
                    Model.RecipeIdDataId = FormulaDataInfos.FirstOrDefault().Id;
                    Model.RecipePath = FormulaDataInfos.FirstOrDefault().RecipePath;
                }
                NotifyOfPropertyChange(() => FormulaDataInfos);
                NotifyOfPropertyChange(() => Model.RecipeAddress);
                NotifyOfPropertyChange(() => Model.RecipePath);
                // The previous selection is found again by path. After a new filter or a formula
                // change the path may match no row, and then the first row is chosen; through the
                // setter it overwrites Model. An empty list sets null and leaves Model unchanged.
                SelectedItem = FormulaDataInfos.FirstOrDefault(x=>x.RecipePath==Model.RecipePath);
                if (SelectedItem==null)
                {
                    SelectedItem = FormulaDataInfos.FirstOrDefault();
                }
            }
            OkEnabled = true;
            // OK is disabled only when a list exists and is empty. If no formula was ever found,
            // the list is still null and OK stays enabled.
            if (FormulaDataInfos != null && FormulaDataInfos.Count <= 0)
            {
                OkEnabled = false;
            }
        }
        /// <summary>
        /// 获取配方模型
        /// </summary>
        public FormulaCollection RecipeInfos
        {
            get { return _recipeInfos; }
            private set
            {
                if (value == _recipeInfos) return;
                _recipeInfos = value;
                NotifyOfPropertyChange(() => RecipeInfos);
            }
        }
        /// <summary>
        /// 获取配方属性模型
        /// </summary>
        public List<RecipeDataInfo> FormulaDataInfos
        {
            get { return _formulaDataInfos; }
            private set
            {
                if (value == _formulaDataInfos) return;
                _formulaDataInfos = value;
                NotifyOfPropertyChange(() => _formulaDataInfos);
            }
        }
        /// <summary>
        /// 获取配方列表选中模型
        /// </summary>
        public RecipeDataInfo SelectedItem
        {
            get { return selectedItem; }
            // There is no equality check, so every assignment notifies again. A non-null row
            // overwrites the model's address, data type, data id and path at once, and null leaves
            // the model untouched.
            set
            {
                selectedItem = value;
                NotifyOfPropertyChange(() => SelectedItem);
                if (selectedItem != null)
                {
                    Model.RecipeAddress = this.SelectedItem.IndexAddress;
                    Model.DataType = selectedItem.DataType;
                    Model.RecipeIdDataId = selectedItem.Id;
                    Model.RecipePath = selectedItem.RecipePath;
                    NotifyOfPropertyChange(() => Model.RecipeAddress);
                    NotifyOfPropertyChange(() => Model.RecipePath);
                }
            }
        }
        /// <summary>
        /// 获取输入框内容
        /// </summary>
        public string RecipeText
        {
            get { return recipeText; }
            // Each change rebuilds the whole list from the formula and then filters it, so
            // clearing the text brings back every row.
            set
            {
                recipeText = value;
                NotifyOfPropertyChange(() => RecipeText);
                GetData(Model.RecipeId);
            }
        }
        /// <summary>
        /// 确定按钮的状态
        /// </summary>
        public bool OkEnabled
        {
            get { return _okEnabled; }
            set
            {
                _okEnabled = value;
                NotifyOfPropertyChange(() => OkEnabled);
            }
        }
        /// <summary>
        /// ComboBox选择
        /// </summary>
        /// <param name="obj"></param>
        public void UpdateRecipesCheck(object obj)
        {
            // A null or non-FormulaInfo argument keeps the current formula but still rebuilds the
            // list. Model.RecipePath is not cleared when the formula changes, so selection falls
            // back to the first row unless the path happens to match.
            var formulaInfo = obj as FormulaInfo;
            if (formulaInfo != null)
            {
                Model.RecipeId = formulaInfo.Id;
            }
            GetData(Model.RecipeId);
        }
        /// <summary>
        /// 确定按钮
        /// </summary>
        public void OKCommand()
        {
            // With no selection the dialog still closes with true, and the model keeps whatever
            // GetData last wrote.
            if (SelectedItem != null)
            {
                Model.RecipeId = this.Model.RecipeId;
                Model.RecipeAddress = this.SelectedItem.IndexAddress;
                Model.RecipeIdDataId = SelectedItem.Id;
                Model.RecipePath = SelectedItem.RecipePath;
            }
            this.TryClose(true);
        }
        /// <summary>
        /// 取消按钮
        /// </summary>
        public void CancelCommand()
        {
            // Model values already written by GetData and the SelectedItem setter are not reverted
            // here.
            this.TryClose(false);
        }
    }
}
