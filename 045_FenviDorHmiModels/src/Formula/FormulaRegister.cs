/*
 * Describes one register of a formula. The register type comes from a FormulaRegisterKey, and its
 * address range comes from the settings of a FormulaModel. The constructor stores the model and
 * key, then Initialize dispatches on the key's register type to one of five initializers. Each
 * initializer sets the address width, sub-address use, ids and value types. It calls RefreshName
 * to build a prefixed name and, for the types other than Index, RefreshMaxAddress to size the
 * range from the formula length and group count. All values are computed once at construction, and
 * the public setters are private.
 */
namespace FenviDor.Hmi.Models.Formula
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.ComponentModel;
    using System.Linq;
    using FenviDor.Hmi.Device.Configuration;
    using FenviDor.Hmi.FormulaLibrary;

    /// <summary>
    /// レジスタ(レシピ)
    /// </summary>
    public class FormulaRegister : IFormulaRegister, IRegister
    {
        /// <summary>
        /// The key passed in at construction. Its RegisterType decides which initializer runs.
        /// </summary>
        public FormulaRegisterKey Key { get; private set; }

        /// <summary>
        /// Id and RegisterId are both set to the same range id from the formula settings. Which id
        /// is used depends on the register type.
        /// </summary>
        public uint Id { get; private set; }

        public uint RegisterId { get; private set; }

        public string Name { get; private set; }

        public AddressWidthType AddressWidth { get; private set; }

        public uint MinAddress { get; private set; }
        public uint MaxAddress { get; private set; }

        public AddressingModeType MainAddressingMode { get; private set; }

        public HexType MainType { get; private set; }

        public bool HasSubAddr { get; private set; }

        public bool HasSubIndex { get; private set; }

        public HexType SubType { get; private set; }

        public uint SubAddrLen { get; private set; }

        public HexType SubIndexType { get; private set; }

        public uint SubIndexMin { get; private set; }
        public uint SubIndexMax { get; private set; }

        public uint BigEndian { get; private set; }

        public DataType DefaultDataType { get; }

        /// <summary>
        /// Always null. Formula registers carry no OPC UA alias.
        /// </summary>
        public string OpcUaAlias
        {
            get { return null; }
        }

        /// <summary>
        /// The formula whose NormalInfo supplies the ids, name, length and group count.
        /// Construction reads it immediately, so it and its NormalInfo must be non-null.
        /// </summary>
        private readonly FormulaModel _formulaModel;

        /// <summary>
        /// Initialize runs after Key is assigned, because it reads Key.RegisterType.
        /// </summary>
        public FormulaRegister(FormulaRegisterKey key, FormulaModel formulaModel)
        {
            this._formulaModel = formulaModel;
            this.Key = key;
            this.Initialize(this.Key.RegisterType);
        }

        /// <summary>
        /// Dispatches on the register type. A value outside the five known types throws
        /// InvalidEnumArgumentException.
        /// </summary>
        private void Initialize(FormulaRegisterType formulaRegisterType)
        {
            switch (formulaRegisterType)
            {
                case FormulaRegisterType.Bit:
                    this.InitializeBit();
                    break;
                case FormulaRegisterType.Word:
                    this.InitializeWord();
                    break;
                case FormulaRegisterType.Index:
                    this.InitializeIndex();
                    break;
                case FormulaRegisterType.WordIndex:
                    this.InitializeWordIndex();
                    break;
                case FormulaRegisterType.BitIndex:
                    this.InitializeBitIndex();
                    break;
                default:
                    throw new InvalidEnumArgumentException("formulaRegisterType", (int)formulaRegisterType, typeof(FormulaRegisterType));
            }
        }

        /// <summary>
        /// Bit registers use bit addressing with a 4-digit sub-address and cover every group of the
        /// recipe.
        /// </summary>
        private void InitializeBit()
        {
            this.AddressWidth = AddressWidthType.Bit;
            this.HasSubAddr = true;
            this.HasSubIndex = false;
            this.Id = this._formulaModel.NormalInfo.BitAddressRangeId;
            this.RegisterId = this._formulaModel.NormalInfo.BitAddressRangeId;
            this.MainAddressingMode = AddressingModeType.Bit;
            this.MainType = HexType.Dec;
            this.RefreshMaxAddress(FormulaRegisterType.Bit);
            this.MinAddress = 0;
            this.RefreshName(FormulaRegisterType.Bit);
            this.SubAddrLen = 4;
            this.SubIndexMax = 0;
            this.SubIndexMin = 0;
            this.SubIndexType = HexType.Dec;
            this.SubType = HexType.Dec;
        }

        /// <summary>
        /// Word registers use word addressing with no sub-address and the word range id. Like Bit,
        /// they span every group.
        /// </summary>
        private void InitializeWord()
        {
            this.AddressWidth = AddressWidthType.Word;
            this.HasSubAddr = false;
            this.HasSubIndex = false;
            this.Id = this._formulaModel.NormalInfo.WordAddressRangeId;
            this.RegisterId = this._formulaModel.NormalInfo.WordAddressRangeId;
            this.MainAddressingMode = AddressingModeType.Word;
            this.MainType = HexType.Dec;
            this.RefreshMaxAddress(FormulaRegisterType.Word);
            this.MinAddress = 0;
            this.RefreshName(FormulaRegisterType.Word);
            this.SubAddrLen = 0;
            this.SubIndexMax = 0;
            this.SubIndexMin = 0;
            this.SubIndexType = HexType.Dec;
            this.SubType = HexType.Dec;
        }

        /// <summary>
        /// The Index register uses the current-formula register id and covers the single address 0.
        /// It sets MaxAddress directly, because RefreshMaxAddress leaves the Index type untouched.
        /// </summary>
        private void InitializeIndex()
        {
            this.AddressWidth = AddressWidthType.Word;
            this.HasSubAddr = false;
            this.HasSubIndex = false;
            this.Id = this._formulaModel.NormalInfo.CurrentFormulaRegId;
            this.RegisterId = this._formulaModel.NormalInfo.CurrentFormulaRegId;
            this.MainAddressingMode = AddressingModeType.Word;
            this.MainType = HexType.Dec;
            this.MaxAddress = 0;
            this.MinAddress = 0;
            this.RefreshName(FormulaRegisterType.Index);
            this.SubAddrLen = 0;
            this.SubIndexMax = 0;
            this.SubIndexMin = 0;
            this.SubIndexType = HexType.Dec;
            this.SubType = HexType.Dec;
        }

        /// <summary>
        /// WordIndex shares the word range id with Word. Its range covers only one formula length
        /// rather than all groups.
        /// </summary>
        private void InitializeWordIndex()
        {
            this.AddressWidth = AddressWidthType.Word;
            this.HasSubAddr = false;
            this.HasSubIndex = false;
            this.Id = this._formulaModel.NormalInfo.WordAddressRangeId;
            this.RegisterId = this._formulaModel.NormalInfo.WordAddressRangeId;
            this.MainAddressingMode = AddressingModeType.Word;
            this.MainType = HexType.Dec;
            this.RefreshMaxAddress(FormulaRegisterType.WordIndex);
            this.MinAddress = 0;
            this.RefreshName(FormulaRegisterType.WordIndex);
            this.SubAddrLen = 0;
            this.SubIndexMax = 0;
            this.SubIndexMin = 0;
            this.SubIndexType = HexType.Dec;
            this.SubType = HexType.Dec;
        }

        /// <summary>
        /// BitIndex uses the same bit settings as Bit, including the 4-digit sub-address. Its range
        /// covers only one formula length.
        /// </summary>
        private void InitializeBitIndex()
        {
            this.AddressWidth = AddressWidthType.Bit;
            this.HasSubAddr = true;
            this.HasSubIndex = false;
            this.Id = this._formulaModel.NormalInfo.BitAddressRangeId;
            this.RegisterId = this._formulaModel.NormalInfo.BitAddressRangeId;
            this.MainAddressingMode = AddressingModeType.Bit;
            this.MainType = HexType.Dec;
            this.RefreshMaxAddress(FormulaRegisterType.BitIndex);
            this.MinAddress = 0;
            this.RefreshName(FormulaRegisterType.BitIndex);
            this.SubAddrLen = 4;
            this.SubIndexMax = 0;
            this.SubIndexMin = 0;
            this.SubIndexType = HexType.Dec;
            this.SubType = HexType.Dec;
        }

        /// <summary>
        /// Word and Bit cover FormulaLength * GroupCount addresses, while WordIndex and BitIndex
        /// cover FormulaLength addresses. For example, with FormulaLength 100 and GroupCount 3,
        /// Word/Bit get MaxAddress 299 and WordIndex/BitIndex get 99.
        /// </summary>
        private void RefreshMaxAddress(FormulaRegisterType formulaRegisterType)
        {
            switch (formulaRegisterType)
            {
                case FormulaRegisterType.Word:
                case FormulaRegisterType.Bit:
                    this.MaxAddress = (uint)(this._formulaModel.NormalInfo.FormulaLength * this._formulaModel.NormalInfo.GroupCount - 1);
                    break;
                case FormulaRegisterType.WordIndex:
                case FormulaRegisterType.BitIndex:
                    this.MaxAddress = (uint)(this._formulaModel.NormalInfo.FormulaLength - 1);
                    break;
                case FormulaRegisterType.Index:
                    // Index keeps whatever MaxAddress was already set. InitializeIndex sets it to
                    // 0.
                    break;
                default:
                    throw new InvalidEnumArgumentException("formulaRegisterType", (int)formulaRegisterType, typeof(FormulaRegisterType));
            }
        }

        /// <summary>
        /// The name is a type-specific prefix followed by the formula name. For example, a formula
        /// named "Mix" gives "RPB_Mix" for Bit, "RPWI_Mix" for WordIndex and "RPI_Mix" for Index.
        /// </summary>
        private void RefreshName(FormulaRegisterType formulaRegisterType)
        {
            switch (formulaRegisterType)
            {
                case FormulaRegisterType.Bit:
                    this.Name = @"RPB_" + this._formulaModel.NormalInfo.Name;
                    break;
                case FormulaRegisterType.Word:
                    this.Name = @"RPW_" + this._formulaModel.NormalInfo.Name;
                    break;
                case FormulaRegisterType.Index:
                    this.Name = @"RPI_" + this._formulaModel.NormalInfo.Name;
                    break;
                case FormulaRegisterType.WordIndex:
                    this.Name = @"RPWI_" + this._formulaModel.NormalInfo.Name;
                    break;
                case FormulaRegisterType.BitIndex:
                    this.Name = @"RPBI_" + this._formulaModel.NormalInfo.Name;
                    break;
                default:
                    throw new InvalidEnumArgumentException("formulaRegisterType", (int)formulaRegisterType, typeof(FormulaRegisterType));
            }
        }
    }
}
