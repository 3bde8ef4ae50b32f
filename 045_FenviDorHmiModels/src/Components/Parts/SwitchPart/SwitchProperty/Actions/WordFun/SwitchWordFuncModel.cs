using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun;
using FenviDor.Hmi.Data;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Data;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun
{
    /// <summary>
    /// A switch action that writes a word: add, subtract, step up or down within limits, a constant, an ASCII
    /// text, a bitwise or a logic operation. All settings are kept whatever the function; only those of the
    /// chosen one have meaning.
    /// </summary>
    [Serializable]
    public class SwitchWordFuncModel : SwitchActionListItemBaseModel, ISwitchWordFuncModel
    {
        public string Content { get; set; }

        public SwitchWordFuncType FuncType { get; set; }

        public bool LoopIsEnabled { get; set; }

        public bool ReverseIsEnabled { get; set; }

        public bool ImmediatelyAfterAction { get; set; }

        public DataModel AddSubtract { get; set; }

        public DataModel UpperLimit { get; set; }

        public DataModel LowerLimit { get; set; }

        public double LagTime { get; set; }

        public double ExecutionTime { get; set; }

        public DataModel ConstantValue { get; set; }

        public SwitchFuncValueType ASCIIValueType { get; set; }

        public string ASCIIConstant { get; set; }

        public AddressModel ASCIIVariable { get; set; }

        public bool IsUincode { get; set; }

        public bool IsExChangeHLByte { get; set; }

        public SwitchBitwiseMode BitwiseMode { get; set; }

        public int BitwiseDigit { get; set; }

        public SwitchLogicMode LogicMode { get; set; }

        public SwitchFuncValueType LogicValueType { get; set; }

        public uint LogicConstant { get; set; }

        public AddressModel LogicVariable { get; set; }

        public AddressModel Address { get; set; }

        public string ShortContent { get; set; }

        IDataModel ISwitchWordFuncModel.AddSubtract { get { return AddSubtract; } }

        IDataModel ISwitchWordFuncModel.UpperLimit { get { return UpperLimit; } }

        IDataModel ISwitchWordFuncModel.LowerLimit { get { return LowerLimit; } }

        IDataModel ISwitchWordFuncModel.ConstantValue { get { return ConstantValue; } }

        IWritableAddress ISwitchWordFuncModel.ASCIIVariable { get { return ASCIIVariable; } }

        IWritableAddress ISwitchWordFuncModel.LogicVariable { get { return LogicVariable; } }

        IWritableAddress ISwitchWordFuncModel.Address { get { return Address; } }

        [NotNull]
        public static SwitchWordFuncModel Load([NotNull] SwitchWordFuncInfoDto switchWordFuncInfoDto)
        {
            if (switchWordFuncInfoDto == null) throw new ArgumentNullException(nameof(switchWordFuncInfoDto));
            var model = new SwitchWordFuncModel();
            model.LoadCore(switchWordFuncInfoDto);
            return model;
        }

        private void LoadCore(SwitchWordFuncInfoDto dto)
        {
            Action = SwitchActionTypeExtension.FromDto(dto.Action);
            Content = dto.Content;
            FuncType = SwitchWordFuncTypeExtension.FromDto(dto.FuncType);
            LoopIsEnabled = dto.LoopIsEnabled;
            ReverseIsEnabled = dto.ReverseIsEnabled;
            ImmediatelyAfterAction = dto.ImmediatelyAfterAction;
            AddSubtract = LoadData(dto.AddSubtract);
            UpperLimit = LoadData(dto.UpperLimit);
            LowerLimit = LoadData(dto.LowerLimit);
            LagTime = dto.LagTime;
            ExecutionTime = dto.ExecutionTime;
            ConstantValue = LoadData(dto.ConstantValue);
            ASCIIValueType = SwitchFuncValueTypeExtension.FromDto(dto.ASCIIValueType);
            ASCIIConstant = dto.ASCIIConstant;
            ASCIIVariable = LoadAddress(dto.ASCIIVariable);
            IsUincode = dto.IsUincode;
            IsExChangeHLByte = dto.IsExChangeHLByte;
            BitwiseMode = SwitchBitwiseModeExtension.FromDto(dto.BitwiseMode);
            BitwiseDigit = dto.BitwiseDigit;
            LogicMode = SwitchLogicModeExtension.FromDto(dto.LogicMode);
            LogicValueType = SwitchFuncValueTypeExtension.FromDto(dto.LogicValueType);
            LogicConstant = dto.LogicConstant;
            LogicVariable = LoadAddress(dto.LogicVariable);
            Address = LoadAddress(dto.Address);
            ShortContent = dto.ShortContent;
        }

        public void Save([NotNull] SwitchWordFuncInfoDto dto)
        {
            if (dto == null) throw new ArgumentNullException(nameof(dto));
            dto.Action = SwitchActionTypeExtension.ToDto(Action);
            dto.Content = Content;
            dto.FuncType = SwitchWordFuncTypeExtension.ToDto(FuncType);
            dto.LoopIsEnabled = LoopIsEnabled;
            dto.ReverseIsEnabled = ReverseIsEnabled;
            dto.ImmediatelyAfterAction = ImmediatelyAfterAction;
            dto.AddSubtract = SaveData(AddSubtract, dto.AddSubtract);
            dto.UpperLimit = SaveData(UpperLimit, dto.UpperLimit);
            dto.LowerLimit = SaveData(LowerLimit, dto.LowerLimit);
            dto.LagTime = LagTime;
            dto.ExecutionTime = ExecutionTime;
            dto.ConstantValue = SaveData(ConstantValue, dto.ConstantValue);
            dto.ASCIIValueType = SwitchFuncValueTypeExtension.ToDto(ASCIIValueType);
            dto.ASCIIConstant = ASCIIConstant;
            dto.ASCIIVariable = SaveAddress(ASCIIVariable, dto.ASCIIVariable);
            dto.IsUincode = IsUincode;
            dto.IsExChangeHLByte = IsExChangeHLByte;
            dto.BitwiseMode = SwitchBitwiseModeExtension.ToDto(BitwiseMode);
            dto.BitwiseDigit = BitwiseDigit;
            dto.LogicMode = SwitchLogicModeExtension.ToDto(LogicMode);
            dto.LogicValueType = SwitchFuncValueTypeExtension.ToDto(LogicValueType);
            dto.LogicConstant = LogicConstant;
            dto.LogicVariable = SaveAddress(LogicVariable, dto.LogicVariable);
            dto.Address = SaveAddress(Address, dto.Address);
            dto.ShortContent = ShortContent;
        }

        private static DataModel LoadData(DataInfoDto dto)
        {
            return dto == null ? null : DataModel.Load(dto);
        }

        private static AddressModel LoadAddress(AddressInfoDto dto)
        {
            return dto == null ? null : AddressModel.Load(dto);
        }

        /// <summary>
        /// A missing value leaves the stored one as it is; a present one is written into it (made when missing).
        /// </summary>
        private static DataInfoDto SaveData(DataModel model, DataInfoDto dto)
        {
            if (model == null) return dto;
            if (dto == null) dto = new DataInfoDto();
            model.Save(dto);
            return dto;
        }

        private static AddressInfoDto SaveAddress(AddressModel model, AddressInfoDto dto)
        {
            if (model == null) return dto;
            if (dto == null) dto = new AddressInfoDto();
            model.Save(dto);
            return dto;
        }
    }
}
