/*
 * Groups a recipe's list of FormulaDataModel columns with its name, name flag, DisContinNumber and
 * an optional command address. It converts the whole set to and from FormulaDataPropertyInfoDto.
 * Load renames unnamed or duplicate columns from pre-Version-1 data before each one is loaded
 * through FormulaDataModel.Load. Save rebuilds the DTO's column list from scratch.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Formula;
using FenviDor.HMI.Formula;
using FenviDor.Models.HMI;
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Hmi.Models.Address;

namespace FenviDor.Hmi.Models.Formula
{
    [Serializable]
    public class FormulaDataPropertyModel : ModelBaseModel, IFormulaDataPropertyModel
    {
        #region Public Properties

        public int DisContinNumber { get; set; }
        public bool IsSetRecipeName { get; set; }
        public List<FormulaDataModel> FormulaDataInfos { get; set; }
        /// <summary>
        /// The setter converts each item with as, so an item that is not a FormulaDataModel becomes
        /// a null entry. A null sequence clears the list rather than emptying it.
        /// </summary>
        IEnumerable<IFormulaDataModel> IFormulaDataPropertyModel.FormulaDataInfos
        {
            get { return FormulaDataInfos; }
            set { if (value == null) FormulaDataInfos = null; else FormulaDataInfos = value.Select(item => item as FormulaDataModel).ToList(); }
        }
        public string FormulaName { get; set; }
        public AddressModel CommandOperationAddress { get; set; }
        public IWritableAddress ICommandOperationAddress
        {
            get { return CommandOperationAddress; }
        }
        #endregion

        #region load and save

        [NotNull]
        public static FormulaDataPropertyModel Load(FormulaDataPropertyInfoDto formulaDataPropertyInfoDto)
        {
            if (formulaDataPropertyInfoDto == null)
            {
                throw new ArgumentNullException("formulaDataPropertyInfoDto");
            }
            var recipeCollection = new FormulaDataPropertyModel();
            recipeCollection.LoadCore(formulaDataPropertyInfoDto);
            return recipeCollection;
        }
        private void LoadCore(FormulaDataPropertyInfoDto formulaDataPropertyInfoDto)
        {
            // When the DTO has no column list, FormulaDataInfos stays null rather than becoming an
            // empty list.
            if (formulaDataPropertyInfoDto.FormulaDataInfos != null)
            {
                FormulaDataInfos = new List<FormulaDataModel>();
                int colum = 1;
                foreach (var item in formulaDataPropertyInfoDto.FormulaDataInfos)
                {
                    // Only Version-0 items are checked. An empty name, or one shared with another
                    // item, gets "[Column n]" appended, and n counts renamed items from 1. For two
                    // items both named "A", the first becomes "A[Column1]", and the second then
                    // has no twin and stays "A".
                    if (item.Version < 1)
                    {
                        if (String.IsNullOrEmpty(item.Name) || formulaDataPropertyInfoDto.FormulaDataInfos.Any(p => p != item && p.Name == item.Name))
                        {
                            // The new name is written into the DTO item, so FormulaDataModel.Load
                            // and the caller both see it; a null name becomes "[Column1]".
                            item.Name = item.Name + "[Column" + colum + "]";
                            colum++;
                        }
                    }

                    FormulaDataInfos.Add(FormulaDataModel.Load(item));
                }
            }
            FormulaName = formulaDataPropertyInfoDto.FormulaName;
            IsSetRecipeName = formulaDataPropertyInfoDto.IsSetRecipeName;
            DisContinNumber = formulaDataPropertyInfoDto.DisContinNumber;


            // Without a command address in the DTO, CommandOperationAddress stays null.
            if (formulaDataPropertyInfoDto.CommandOperationAddress != null)
                CommandOperationAddress = AddressModel.Load(formulaDataPropertyInfoDto.CommandOperationAddress);
        }
        public void Save(FormulaDataPropertyInfoDto formulaDataPropertyInfoDto)
        {
            if (formulaDataPropertyInfoDto == null)
            {
                throw new ArgumentNullException("formulaDataPropertyInfoDto");
            }
            // A null model list leaves the DTO's list untouched. Otherwise the DTO gets a new list
            // of fresh DTOs, one per column.
            if (FormulaDataInfos != null)
                formulaDataPropertyInfoDto.FormulaDataInfos = FormulaDataInfos.Select(t =>
                    {
                        FormulaDataInfoDto result = new FormulaDataInfoDto();
                        // FormulaDataModel.Save then overwrites this with Version 2.
                        result.Version = 1;
                        t.Save(result);
                        return result;
                    }).ToList();
            formulaDataPropertyInfoDto.FormulaName = FormulaName;
            formulaDataPropertyInfoDto.IsSetRecipeName = IsSetRecipeName;
            formulaDataPropertyInfoDto.DisContinNumber = DisContinNumber;
            // The existing address DTO is reused when present and created only when missing.
            if (CommandOperationAddress != null)
            {
                if (formulaDataPropertyInfoDto.CommandOperationAddress == null)
                {
                    formulaDataPropertyInfoDto.CommandOperationAddress = new AddressInfoDto();
                }
                CommandOperationAddress.Save(formulaDataPropertyInfoDto.CommandOperationAddress);
            }
        }
        #endregion
    }
}
