/*
 * Holds the settings of one recipe data column and copies them to and from a FormulaDataInfoDto.
 * These settings are its name, data type, string and group lengths, integer and decimal places,
 * min and max limits, encoding, group data and PLC address. Load creates an instance and runs
 * LoadCore, which fills gaps in the DTO itself before copying. A DTO whose Version is below 2 gets
 * a new Id, and a null limit or address is replaced with a default. Save writes every field back
 * and stamps Version 2, so a later load keeps the saved Id. The explicit interface members expose
 * the limits as IVariable and the address as IWritableAddress for code that only sees
 * IFormulaDataModel.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Formula;
using FenviDor.HMI.Formula;
using FenviDor.Hmi.Models.Components.Common.Encoding;
using FenviDor.Hmi.Models.Components.Common.NumericLimit;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Models.HMI;
using FenviDor.Hmi.Models.Address;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Hmi.Models.Formula
{
    [Serializable]
    public class FormulaDataModel : ModelBaseModel, IFormulaDataModel
    {
        #region Public Properties
        public Guid Id { get; set; }
        /// <summary>
        /// 配方名
        /// </summary>
        public string Name { get; set; }
        public int AdressNum { get; set; }
        /// <summary>
        /// 配方数据类型
        /// </summary>
        public DataType DataType { get; set; }
        /// <summary>
        /// 字符串长度
        /// </summary>
        public int StringLength { get; set; }
        /// <summary>
        /// 元素组长度
        /// </summary>
        public int GroupLength { get; set; }
        /// <summary>
        /// 是否是元素组
        /// </summary>
        public bool IsDataGroup { get; set; }
        /// <summary>
        /// 配方数据的高位补零
        /// </summary>
        public bool IsLeadZero { get; set; }
        /// <summary>
        /// 配方数据的小数位
        /// </summary>
        public int DecimalPlace { get; set; }
        /// <summary>
        /// 配方数据的整数位
        /// </summary>
        public int IntergerPlace { get; set; }
        public string IndexAddress { get; set; }
        public string AddressName { get; set; }
        public int DisContinNumber { get; set; }

        public VariableData MinLimit { get; set; }
        public VariableData MaxLimit { get; set; }
        public NumericLimitData numericLimitData { get; set; }
        /// <summary>
        /// Read-only through the interface and returns the same VariableData object, so callers of
        /// IFormulaDataModel can read the limit but can only replace it through the concrete
        /// MinLimit property.
        /// </summary>
        IVariable IFormulaDataModel.MinLimit
        {
            get
            {
                return MinLimit;
            }
        }

        IVariable IFormulaDataModel.MaxLimit
        {
            get
            {
                return MaxLimit;
            }
        }

        public bool IsEnterAddress { get; set; }
        public EncodingData Encoding { get; set; }

        public List<ReciptGroupDataInfoDto> GroupFormulaData { get; set; }

        public bool IsNumericalLimit { get; set; }

        public AddressModel Variable { get; set; }
        /// <summary>
        /// Exposes Variable through the interface. It is set for any instance made by Load, because
        /// LoadCore always loads an address.
        /// </summary>
        public IWritableAddress IAddress
        {
            get { return Variable; }
        }
        #endregion

        #region load and save

        /// <summary>
        /// Throws on a null DTO and otherwise returns a new instance. The DTO passed in may be
        /// modified by LoadCore.
        /// </summary>
        [NotNull]
        public static FormulaDataModel Load(FormulaDataInfoDto formulaDataInfoDto)
        {
            if (formulaDataInfoDto == null)
            {
                throw new ArgumentNullException("formulaDataInfoDto");
            }
            var recipeItem = new FormulaDataModel();
            recipeItem.LoadCore(formulaDataInfoDto);
            return recipeItem;
        }
        private void LoadCore(FormulaDataInfoDto formulaDataInfoDto)
        {
            // Data below Version 2 gets a fresh Guid written into the DTO before the copy, so
            // loading the same old DTO twice yields two different Ids. After Save stamps Version
            // 2, the stored Id is kept on every later load.
            if (formulaDataInfoDto.Version < 2)
            {
                formulaDataInfoDto.Id = Guid.NewGuid();
            }
            Name = formulaDataInfoDto.Name;
            AdressNum = formulaDataInfoDto.AdressNum;
            DataType = DataTypeExtension.FromDto(formulaDataInfoDto.DataType);
            StringLength = formulaDataInfoDto.StringLength;
            GroupLength = formulaDataInfoDto.GroupLength;
            IsDataGroup = formulaDataInfoDto.IsDataGroup;
            Id = formulaDataInfoDto.Id;
            IsLeadZero = formulaDataInfoDto.IsLeadZero;
            DecimalPlace = formulaDataInfoDto.DecimalPlace;
            IntergerPlace = formulaDataInfoDto.IntergerPlace;
            IndexAddress = formulaDataInfoDto.IndexAddress;
            AddressName = formulaDataInfoDto.AddressName;
            DisContinNumber = formulaDataInfoDto.DisContinNumber;

            // A missing limit is replaced in the caller's DTO by the constant 0, so MinLimit is
            // never null after loading. If both limits were missing, the loaded range is 0 to 0.
            if (formulaDataInfoDto.MinLimit == null)
            {
                formulaDataInfoDto.MinLimit = new FenviDor.Components.Common.VariableDto()
                {
                    VariableType = FenviDor.Components.Common.VariableTypeDto.Constant,
                    Constant = 0,
                    IsConstant = true
                };
            }

            MinLimit = new VariableData(formulaDataInfoDto.MinLimit);
            // Same default for the upper limit, so Save can call SaveTo on both limits of any
            // loaded instance.
            if (formulaDataInfoDto.MaxLimit == null)
            {
                formulaDataInfoDto.MaxLimit = new FenviDor.Components.Common.VariableDto()
                {
                    VariableType = FenviDor.Components.Common.VariableTypeDto.Constant,
                    Constant = 0,
                    IsConstant = true
                };
            }
            MaxLimit = new VariableData(formulaDataInfoDto.MaxLimit);

            IsEnterAddress = formulaDataInfoDto.IsEnterAddress;
            // A missing address is replaced with an empty AddressInfoDto written into the DTO, so
            // Variable is always loaded and never null after Load.
            if (formulaDataInfoDto.Address == null)
            {
                formulaDataInfoDto.Address = new AddressInfoDto();
            }

            if (formulaDataInfoDto.Address == null)
            {
                formulaDataInfoDto.Address = new AddressInfoDto();
            }
            if (formulaDataInfoDto.Address != null)
                Variable = AddressModel.Load(formulaDataInfoDto.Address);

            // The list is assigned by reference, so the model and the DTO share one list object;
            // Save does the same in the other direction.
            GroupFormulaData = formulaDataInfoDto.GroupFormulaData;
            IsNumericalLimit = formulaDataInfoDto.IsNumericalLimit;
            // Encoding is always constructed here, whatever the DTO holds.
            Encoding = new EncodingData(formulaDataInfoDto.Encoding);
        }

        /// <summary>
        /// Copies every field into an existing DTO and throws on null. The model's Id and Version 2
        /// are written so the next LoadCore keeps this Id.
        /// </summary>
        public void Save(FormulaDataInfoDto formulaDataInfoDto)
        {
            if (formulaDataInfoDto == null)
            {
                throw new ArgumentNullException("formulaDataInfoDto");
            }

            formulaDataInfoDto.Name = Name;
            formulaDataInfoDto.AdressNum = AdressNum;
            formulaDataInfoDto.DataType = DataTypeExtension.ToDto(DataType);
            formulaDataInfoDto.StringLength = StringLength;
            formulaDataInfoDto.GroupLength = GroupLength;
            formulaDataInfoDto.IsDataGroup = IsDataGroup;
            formulaDataInfoDto.Id = Id;
            formulaDataInfoDto.Version = 2;
            formulaDataInfoDto.IsLeadZero = IsLeadZero;
            formulaDataInfoDto.DecimalPlace = DecimalPlace;
            formulaDataInfoDto.IntergerPlace = IntergerPlace;
            formulaDataInfoDto.IndexAddress = IndexAddress;
            formulaDataInfoDto.AddressName = AddressName;
            formulaDataInfoDto.DisContinNumber = DisContinNumber;
            // Assumes both limits are set, as LoadCore guarantees for loaded instances.
            formulaDataInfoDto.MinLimit = MinLimit.SaveTo();
            formulaDataInfoDto.MaxLimit = MaxLimit.SaveTo();
            formulaDataInfoDto.IsEnterAddress = IsEnterAddress;
            // Encoding is only written when the model has one.
            if (Encoding != null)
            {
                formulaDataInfoDto.Encoding = Encoding.SaveTo();
            }
            formulaDataInfoDto.GroupFormulaData = GroupFormulaData;
            formulaDataInfoDto.IsNumericalLimit = IsNumericalLimit;

            // The address is written only when the model has one. An existing Address DTO is
            // reused, and one is created only when missing.
            if (Variable != null)
            {
                if (formulaDataInfoDto.Address == null)
                {
                    formulaDataInfoDto.Address = new AddressInfoDto();
                }
                Variable.Save(formulaDataInfoDto.Address);
            }
        }

        #endregion
    }
}
