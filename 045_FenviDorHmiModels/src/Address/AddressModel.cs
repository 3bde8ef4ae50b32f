/*
 * Holds one HMI address binding and converts it to and from AddressInfoDto. A binding can nest
 * three further bindings: a station binding, an index reference and a variable sub-address index.
 * Each conversion path recurses into those nested bindings: the copy constructor, Load with
 * LoadCore, Save, and ToDto. Load upgrades older DTOs in place before reading them. Save and ToDto
 * stamp version 4 on their output, so saved data is not migrated a second time. Content-based
 * comparison of bindings is offered through the shared static EqualityComparer.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Address;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Address
{
    /// <summary>
    /// 地址绑定模型
    /// </summary>
    [Serializable]
    public class AddressModel : ModelBaseModel, IWritableAddress
    {
        /// <summary>
        /// Device identifier that marks a binding as a recipe binding. IsRecipeDevice compares
        /// DeviceId with it, and for such bindings the comparer matches FormulaRegisterId instead
        /// of RegisterId.
        /// </summary>
        public static readonly Guid RecipeDeviceId = new Guid("504EEB01-89BA-4EE9-8DAE-4EB0F36DF89E");

        /// <summary>
        /// Shared comparer for sets and dictionaries. It compares address content and never Id, so
        /// a copy made by the copy constructor, which gets a new Id, can still compare equal to its
        /// source.
        /// </summary>
        public static readonly IEqualityComparer<AddressModel> EqualityComparer = new AddressModelEqualityComparer();

        /// <summary>
        /// 唯一Id,在整个项目中标识唯一数据
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// 地址类型
        /// </summary>
        public AddressType AddressType { get; set; }

        /// <summary>
        /// 是否是变量标签
        /// </summary>
        public bool IsLabelAddress { get; set; }

        /// <summary>
        /// 变量标签Id
        /// </summary>
        public Guid AddressLabelId { get; set; }

        /// <summary>
        /// 设备ID
        /// </summary>
        public Guid DeviceId { get; set; }

        /// <summary>
        /// 从机号
        /// </summary>
        public int StationNo { get; set; }

        /// <summary>
        /// 是否移动从机号
        /// </summary>
        public bool UseStationReference { get; set; }

        /// <summary>
        /// 从机号移动地址
        /// </summary>
        public AddressModel StationAddress { get; set; }

        /// <summary>
        /// 设置强制按位读写
        /// </summary>
        public bool UseByteReference { get; set; }

        /// <summary>
        /// 寄存器ID
        /// 其中第三个字符串 03表示32位地址，02表示16位地址，01表示8位地址
        /// </summary>
        public uint RegisterId { get; set; }

        /// <summary>
        /// 子地址
        /// </summary>
        public uint SubAddressIndex { get; set; }

        /// <summary>
        /// 主地址
        /// </summary>
        public uint MainAddress { get; set; }

        /// <summary>
        /// Stored separately from MainAddress. On non-label bindings both the comparer and the hash
        /// code require it to match.
        /// </summary>
        public uint SubAddress { get; set; }


        /// <summary>
        /// 子地址为0 比特长度
        /// </summary>
        public int BitCount { get; set; }


        /// <summary>
        /// 读取字长
        /// </summary>
        public int WordCount { get; set; }

        /// <summary>
        /// 读取速度
        /// </summary>
        public SpeedType Speed { get; set; }

        /// <summary>
        /// 读取长度
        /// </summary>
        public DataType DataType { get; set; }

        /// <summary>
        /// 多位是否组合为一个地址
        /// </summary>
        public bool IsCombinedBits { get; set; }

        /// <summary>
        /// 当字地址组合了多个位时，组合的位数
        /// </summary>
        public int CombinedBitsCount { get; set; }

        /// <summary>
        /// 多字时，是否使用无符号
        /// </summary>
        public MultiBitCombineDataType MultiBitCombineDataType { get; set; }

        /// <summary>
        /// 指定移动地址
        /// </summary>
        public bool UseAddressReference { get; set; }

        /// <summary>
        /// 指定的移动地址
        /// </summary>
        public AddressModel AddressReference { get; set; }

        /// <summary>
        /// 标签绑定，标签名称是否可见
        /// </summary>
        public bool AddressLabelIsVisible { get; set; }

        /// <summary>
        /// 标签绑定，移动从机号名称是否可见
        /// </summary>
        public bool UseStationReferenceIsVisible { get; set; }

        /// <summary>
        /// 标签绑定，移动寄存器名称是否可见
        /// </summary>
        public bool UseAddressReferenceIsVisible { get; set; }

        /// <summary>
        /// Copied by every conversion path next to WordCount. The comparer ignores it, and
        /// SetWordCount does not change it.
        /// </summary>
        public bool WordCountIsSet { get; set; }

        /// <summary>
        /// 标签绑定，字数名称是否可见
        /// </summary>
        public bool WordCountIsVisible { get; set; }

        /// <summary>
        /// 标签绑定，速度名称是否可见
        /// </summary>
        public bool SpeedIsVisible { get; set; }

        /// <summary>
        /// 标签绑定，数据名称是否可见
        /// </summary>
        public bool DataTypeIsVisible { get; set; }

        /// <summary>
        /// 系统寄存器ID是否启用
        /// </summary>
        public bool SysRegIsEnabled { get; set; }

        /// <summary>
        /// 系统寄存器ID是否可见
        /// </summary>
        public bool SysRegIsVisible { get; set; }

        /// <summary>
        /// Emptiness is judged from Abbreviation alone through IsNullOrEmpty. A binding with a
        /// device and register set but no abbreviation still reports IsNull.
        /// </summary>
        public bool IsNull => Abbreviation.IsNullOrEmpty();

        /// <summary>
        /// Copied as is by every conversion path. It is the only input to IsNull.
        /// </summary>
        public string Abbreviation { get; set; }

        public string DeviceAndAbbreviation { get; set; }

        /// <summary>
        /// 次数，地址运算比如 DM100 ++ 则值为10
        /// </summary>
        public uint RegCount { get; set; }

        /// <summary>
        /// Pairs a formula id with its register type. LoadCore builds it from the DTO's FomulaId
        /// and FormulaRegisterType, and Save splits it back into those two fields. For recipe
        /// bindings it takes the place of RegisterId in equality and hashing.
        /// </summary>
        public FormulaRegisterKey FormulaRegisterId { get; set; }

        public string TagName { get; set; }

        /// <summary>
        /// 是否有偏移设置
        /// </summary>
        public bool UseOffset { get; set; }


        /// <summary>
        /// 偏移量
        /// </summary>
        public int Offset { get; set; }

        /// <summary>
        /// 标志位的起始数值
        /// </summary>
        public int IndexPosition { get; set; }

        /// <summary>
        /// SubAddressIndex值获取来源
        /// 0表示为内部地址，1表示为数字
        /// </summary>
        public NumberType NewSubAddressIndexType { get; set; }

        /// <summary>
        /// 新的子地址变量方法它是AddressModel类型
        /// </summary>
        public AddressModel NewSubAddressIndex { get; set; }



        public bool IsRecipeDevice => DeviceId == RecipeDeviceId;

        /// <summary>
        /// Explicit IAddress members hand out the nested models typed as IAddress. Code that only
        /// knows the interface can walk nested bindings this way, and the copy constructor reads
        /// them from here.
        /// </summary>
        IAddress IAddress.AddressReference => AddressReference;

        IAddress IAddress.StationAddress => StationAddress;

        IAddress IAddress.NewSubAddressIndex => NewSubAddressIndex;

        public int WordOffset { get; set; }

        public bool UseTagByteReference { get; set; }

        public string AddressDescription { get; set; }
        /// <summary>
        /// Leaves every field at its default, including an empty Id. Load uses it and then fills
        /// all fields through LoadCore.
        /// </summary>
        public AddressModel() { }

        /// <summary>
        /// Deep copy from any IAddress. Each nested binding is copied through this same
        /// constructor, so the whole tree is duplicated and no nested instance is shared with the
        /// source.
        /// </summary>
        public AddressModel([NotNull] IAddress source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }
            // The copy gets a fresh Id instead of the source's, so Id stays unique across the
            // project even after a binding is duplicated.
            Id = Guid.NewGuid();
            AddressType = source.AddressType;
            IsLabelAddress = source.IsLabelAddress;
            AddressLabelId = source.AddressLabelId;
            DeviceId = source.DeviceId;
            StationNo = source.StationNo;
            UseStationReference = source.UseStationReference;
            if (source.StationAddress != null) StationAddress = new AddressModel(source.StationAddress);
            UseByteReference = source.UseByteReference;
            RegisterId = source.RegisterId;
            SubAddressIndex = source.SubAddressIndex;
            MainAddress = source.MainAddress;
            SubAddress = source.SubAddress;
            WordCount = source.WordCount;
            BitCount = source.BitCount;
            Speed = source.Speed;
            DataType = source.DataType;
            IsCombinedBits = source.IsCombinedBits;
            CombinedBitsCount = source.CombinedBitsCount;
            MultiBitCombineDataType = source.MultiBitCombineDataType;
            UseAddressReference = source.UseAddressReference;
            if (source.AddressReference != null) AddressReference = new AddressModel(source.AddressReference);
            AddressLabelIsVisible = source.AddressLabelIsVisible;
            UseStationReferenceIsVisible = source.UseStationReferenceIsVisible;
            UseAddressReferenceIsVisible = source.UseAddressReferenceIsVisible;
            WordCountIsSet = source.WordCountIsSet;
            WordCountIsVisible = source.WordCountIsVisible;
            SpeedIsVisible = source.SpeedIsVisible;
            DataTypeIsVisible = source.DataTypeIsVisible;
            SysRegIsEnabled = source.SysRegIsEnabled;
            SysRegIsVisible = source.SysRegIsVisible;
            Abbreviation = source.Abbreviation;
            DeviceAndAbbreviation = source.DeviceAndAbbreviation;
            RegCount = source.RegCount;
            FormulaRegisterId = source.FormulaRegisterId;
            TagName = source.TagName;
            UseOffset = source.UseOffset;
            Offset = source.Offset;
            // IndexPosition is kept only when an index reference is in use and is reset to 0
            // otherwise. Example: a source with UseAddressReference false and IndexPosition 5
            // gives a copy with IndexPosition 0.
            IndexPosition = source.UseAddressReference ? source.IndexPosition : 0;
            NewSubAddressIndexType = source.NewSubAddressIndexType;
            if (source.NewSubAddressIndex != null) NewSubAddressIndex = new AddressModel(source.NewSubAddressIndex);
            WordOffset = source.WordOffset;
            UseTagByteReference = source.UseTagByteReference;
        }

        [NotNull]
        public static AddressModel Load(AddressInfoDto addressInfoDto)
        {
            if (addressInfoDto == null)
            {
                throw new ArgumentNullException(nameof(addressInfoDto));
            }
            var addressModel = new AddressModel();
            addressModel.LoadCore(addressInfoDto);
            return addressModel;
        }

        private void LoadCore(AddressInfoDto addressInfoDto)
        {
            if (addressInfoDto == null)
            {
                throw new ArgumentNullException(nameof(addressInfoDto));
            }

            // Migration rewrites the incoming DTO in place before any field is read, so the copies
            // below see the upgraded values, and the caller's DTO stays modified afterwards.
            // Example: a DTO with Version 0 loses its BitCount; from version 1 on, BitCount is
            // kept.
            if (addressInfoDto.Version < 1)
            {
                addressInfoDto.BitCount = 0;
            }
            // Any DTO below version 4 is forced to a Constant sub-address index, and its
            // NewSubAddressIndex is replaced with the result of AddressInfoDto.GetWordAddress().
            // Example: a version 2 DTO loads with NewSubAddressIndexType Constant, so the comparer
            // matches it on SubAddressIndex.
            if (addressInfoDto.Version < 4)
            {
                addressInfoDto.NewSubAddressIndexType = NumberTypeDto.Constant;
                addressInfoDto.NewSubAddressIndex = AddressInfoDto.GetWordAddress();
            }

            Id = addressInfoDto.Id;
            AddressType = addressInfoDto.AddressType.FromDto();
            IsLabelAddress = addressInfoDto.IsLabelAddress;
            AddressLabelId = addressInfoDto.AddressLabelId;
            DeviceId = addressInfoDto.DeviceId;
            StationNo = addressInfoDto.StationNO;
            UseStationReference = addressInfoDto.UseStationReference;
            // A nested binding is loaded only when its DTO is present. A missing DTO leaves the
            // property null instead of producing an empty binding.
            if (addressInfoDto.StationAddress != null) StationAddress = Load(addressInfoDto.StationAddress);
            UseByteReference = addressInfoDto.UseByteReference;
            RegisterId = addressInfoDto.RegisterId;
            SubAddressIndex = addressInfoDto.SubAddressIndex;
            MainAddress = addressInfoDto.MainAddress;
            SubAddress = addressInfoDto.SubAddress;
            WordCount = addressInfoDto.WordCount;
            BitCount = addressInfoDto.BitCount;
            Speed = addressInfoDto.Speed.FromDto();
            DataType = addressInfoDto.DataType.FromDto();
            IsCombinedBits = addressInfoDto.IsCombinedBits;
            CombinedBitsCount = addressInfoDto.CombinedBitsCount;
            MultiBitCombineDataType = addressInfoDto.MultiBitCombineDataType.FromDto();
            UseAddressReference = addressInfoDto.UseAddressReference;
            if (addressInfoDto.AddressReference != null) AddressReference = Load(addressInfoDto.AddressReference);
            AddressLabelIsVisible = addressInfoDto.AddressLabelIsVisible;
            UseStationReferenceIsVisible = addressInfoDto.UseStationReferenceIsVisible;
            UseAddressReferenceIsVisible = addressInfoDto.UseAddressReferenceIsVisible;
            WordCountIsSet = addressInfoDto.WordCountIsSet;
            WordCountIsVisible = addressInfoDto.WordCountIsVisible;
            SpeedIsVisible = addressInfoDto.SpeedIsVisible;
            DataTypeIsVisible = addressInfoDto.DataTypeIsVisible;
            SysRegIsEnabled = addressInfoDto.SysRegIsEnabled;
            SysRegIsVisible = addressInfoDto.SysRegIsVisible;
            Abbreviation = addressInfoDto.Abbreviation;
            DeviceAndAbbreviation = addressInfoDto.DeviceAndAbbreviation;
            RegCount = addressInfoDto.RegCount;
            // The two separate DTO fields FomulaId and FormulaRegisterType are merged into one key
            // here.
            FormulaRegisterId = new FormulaRegisterKey(addressInfoDto.FomulaId, addressInfoDto.FormulaRegisterType.FromDto());
            TagName = addressInfoDto.TagName;
            UseOffset = addressInfoDto.UseOffset;
            Offset = addressInfoDto.Offset;
            // Applies the same rule as the copy constructor: IndexPosition is 0 unless
            // UseAddressReference is set.
            IndexPosition = addressInfoDto.UseAddressReference ? addressInfoDto.IndexPosition : 0;
            if (addressInfoDto.NewSubAddressIndex != null)
                NewSubAddressIndex = Load(addressInfoDto.NewSubAddressIndex);
            NewSubAddressIndexType = addressInfoDto.NewSubAddressIndexType.FromDto();
            WordOffset = addressInfoDto.WordOffset;
            UseTagByteReference = addressInfoDto.UseTagByteReference;
        }

        /// <summary>
        /// Writes this binding into a DTO supplied by the caller and returns that same DTO. Nested
        /// DTOs already on the target are reused and overwritten. When a nested model is null, any
        /// nested DTO already on the target is left as it was.
        /// </summary>
        public AddressInfoDto Save(AddressInfoDto addressInfoDto)
        {
            if (addressInfoDto == null)
            {
                throw new ArgumentNullException(nameof(addressInfoDto));
            }

            addressInfoDto.Id = Id;
            addressInfoDto.AddressType = AddressType.ToDto();
            addressInfoDto.IsLabelAddress = IsLabelAddress;
            addressInfoDto.AddressLabelId = AddressLabelId;
            addressInfoDto.DeviceId = DeviceId;
            addressInfoDto.StationNO = StationNo;
            addressInfoDto.BitCount = BitCount;
            addressInfoDto.UseStationReference = UseStationReference;
            if (StationAddress != null)
            {
                if (addressInfoDto.StationAddress == null)
                {
                    addressInfoDto.StationAddress = new AddressInfoDto();
                }

                StationAddress.Save(addressInfoDto.StationAddress);
            }

            addressInfoDto.UseByteReference = UseByteReference;
            addressInfoDto.RegisterId = RegisterId;
            addressInfoDto.SubAddressIndex = SubAddressIndex;
            addressInfoDto.MainAddress = MainAddress;
            addressInfoDto.SubAddress = SubAddress;
            addressInfoDto.WordCount = WordCount;
            addressInfoDto.Speed = Speed.ToDto();
            addressInfoDto.DataType = DataType.ToDto();
            addressInfoDto.IsCombinedBits = IsCombinedBits;
            addressInfoDto.CombinedBitsCount = CombinedBitsCount;
            addressInfoDto.MultiBitCombineDataType = MultiBitCombineDataType.ToDto();
            addressInfoDto.UseAddressReference = UseAddressReference;
            if (AddressReference != null)
            {
                if (addressInfoDto.AddressReference == null)
                {
                    addressInfoDto.AddressReference = new AddressInfoDto();
                }

                AddressReference.Save(addressInfoDto.AddressReference);
            }

            addressInfoDto.AddressLabelIsVisible = AddressLabelIsVisible;
            addressInfoDto.UseStationReferenceIsVisible = UseStationReferenceIsVisible;
            addressInfoDto.UseAddressReferenceIsVisible = UseAddressReferenceIsVisible;
            addressInfoDto.WordCountIsSet = WordCountIsSet;
            addressInfoDto.WordCountIsVisible = WordCountIsVisible;
            addressInfoDto.SpeedIsVisible = SpeedIsVisible;
            addressInfoDto.DataTypeIsVisible = DataTypeIsVisible;
            addressInfoDto.SysRegIsEnabled = SysRegIsEnabled;
            addressInfoDto.SysRegIsVisible = SysRegIsVisible;
            addressInfoDto.Abbreviation = Abbreviation;
            addressInfoDto.DeviceAndAbbreviation = DeviceAndAbbreviation;
            addressInfoDto.RegCount = RegCount;
            addressInfoDto.FomulaId = FormulaRegisterId.Id;
            addressInfoDto.FormulaRegisterType = FormulaRegisterId.RegisterType.ToDto();
            addressInfoDto.TagName = TagName;
            addressInfoDto.UseOffset = UseOffset;
            addressInfoDto.Offset = Offset;
            // Writes IndexPosition as 0 unless an index reference is used, matching LoadCore. A
            // save followed by a reload therefore keeps the same IndexPosition.
            addressInfoDto.IndexPosition = UseAddressReference ? IndexPosition : 0;
            if (NewSubAddressIndex != null)
            {
                if (addressInfoDto.NewSubAddressIndex == null)
                    addressInfoDto.NewSubAddressIndex = new AddressInfoDto();
                NewSubAddressIndex.Save(addressInfoDto.NewSubAddressIndex);
            }
            addressInfoDto.NewSubAddressIndexType = NewSubAddressIndexType.ToDto();
            // Stamping version 4 makes LoadCore skip both migrations when this DTO is loaded
            // again.
            addressInfoDto.Version = 4;
            addressInfoDto.WordOffset = WordOffset;
            addressInfoDto.UseTagByteReference = UseTagByteReference;
            return addressInfoDto;
        }

        /// <summary>
        /// Builds a new DTO from the model passed in, not from this instance. It recurses through
        /// itself for nested bindings, and each recursive result replaces the blank DTO created
        /// just before it.
        /// </summary>
        public AddressInfoDto ToDto(AddressModel addressModel)
        {
            var addressInfoDto = new AddressInfoDto();
            addressInfoDto.Id = addressModel.Id;
            addressInfoDto.AddressType = addressModel.AddressType.ToDto();
            addressInfoDto.IsLabelAddress = addressModel.IsLabelAddress;
            addressInfoDto.AddressLabelId = addressModel.AddressLabelId;
            addressInfoDto.DeviceId = addressModel.DeviceId;
            addressInfoDto.StationNO = addressModel.StationNo;
            addressInfoDto.BitCount = addressModel.BitCount;
            addressInfoDto.UseStationReference = addressModel.UseStationReference;
            if (addressModel.StationAddress != null)
            {
                if (addressInfoDto.StationAddress == null)
                {
                    addressInfoDto.StationAddress = new AddressInfoDto();
                }

                addressInfoDto.StationAddress = ToDto(addressModel.StationAddress);
            }

            addressInfoDto.UseByteReference = addressModel.UseByteReference;
            addressInfoDto.RegisterId = addressModel.RegisterId;
            addressInfoDto.SubAddressIndex = addressModel.SubAddressIndex;
            addressInfoDto.MainAddress = addressModel.MainAddress;
            addressInfoDto.SubAddress = addressModel.SubAddress;
            addressInfoDto.WordCount = addressModel.WordCount; 
            addressInfoDto.Speed = addressModel.Speed.ToDto();
            addressInfoDto.DataType = addressModel.DataType.ToDto();
            addressInfoDto.IsCombinedBits = addressModel.IsCombinedBits;
            addressInfoDto.CombinedBitsCount = addressModel.CombinedBitsCount;
            addressInfoDto.MultiBitCombineDataType = addressModel.MultiBitCombineDataType.ToDto();
            addressInfoDto.UseAddressReference = addressModel.UseAddressReference;
            if (addressModel.AddressReference != null)
            {
                if (addressInfoDto.AddressReference == null)
                {
                    addressInfoDto.AddressReference = new AddressInfoDto();
                }

                addressInfoDto.AddressReference = ToDto(addressModel.AddressReference);
            }

            addressInfoDto.AddressLabelIsVisible = addressModel.AddressLabelIsVisible;
            addressInfoDto.UseStationReferenceIsVisible = addressModel.UseStationReferenceIsVisible;
            addressInfoDto.UseAddressReferenceIsVisible = addressModel.UseAddressReferenceIsVisible;
            addressInfoDto.WordCountIsSet = addressModel.WordCountIsSet;
            addressInfoDto.WordCountIsVisible = addressModel.WordCountIsVisible;
            addressInfoDto.SpeedIsVisible = addressModel.SpeedIsVisible;
            addressInfoDto.DataTypeIsVisible = addressModel.DataTypeIsVisible;
            addressInfoDto.SysRegIsEnabled = addressModel.SysRegIsEnabled;
            addressInfoDto.SysRegIsVisible = addressModel.SysRegIsVisible;
            addressInfoDto.Abbreviation = addressModel.Abbreviation;
            addressInfoDto.DeviceAndAbbreviation = addressModel.DeviceAndAbbreviation;
            addressInfoDto.RegCount = addressModel.RegCount;
            addressInfoDto.FomulaId = addressModel.FormulaRegisterId.Id;
            addressInfoDto.FormulaRegisterType = addressModel.FormulaRegisterId.RegisterType.ToDto();
            addressInfoDto.TagName = addressModel.TagName;
            addressInfoDto.UseOffset = addressModel.UseOffset;
            addressInfoDto.Offset = addressModel.Offset;
            // Unlike Save, this copies IndexPosition as is, even when UseAddressReference is
            // false.
            addressInfoDto.IndexPosition = addressModel.IndexPosition;
            if (addressModel.NewSubAddressIndex != null)
            {
                if (addressInfoDto.NewSubAddressIndex == null)
                    addressInfoDto.NewSubAddressIndex = new AddressInfoDto();
                addressInfoDto.NewSubAddressIndex = ToDto(addressModel.NewSubAddressIndex);
            }
            addressInfoDto.NewSubAddressIndexType = addressModel.NewSubAddressIndexType.ToDto();
            addressInfoDto.Version = 4;
            addressInfoDto.WordOffset = addressModel.WordOffset;
            addressInfoDto.UseTagByteReference = addressModel.UseTagByteReference;
            return addressInfoDto;
        }

        /// <summary>
        /// Null clears the station binding. Otherwise the copy constructor stores a deep copy with
        /// its own new Id.
        /// </summary>
        void IWritableAddress.SetStationAddress(IAddress source)
        {
            if (source == null)
            {
                StationAddress = null;
                return;
            }

            StationAddress = new AddressModel(source);
        }

        /// <summary>
        /// SubAddressIndex值获取来源
        /// 0表示为内部地址，1表示为数字
        /// </summary>
        public void SetNewSubAddressIndex(IAddress source)
        {
            // Null clears the variable sub-address index. Otherwise a deep copy of source is
            // stored. NewSubAddressIndexType is not touched here.
            if (source == null)
            {
                NewSubAddressIndex = null;
                return;
            }

            NewSubAddressIndex = new AddressModel(source);
        }

        /// <summary>
        /// Null clears the index reference; otherwise a deep copy is stored. The
        /// UseAddressReference flag is not changed here, and equality and hashing read
        /// AddressReference only while that flag is set.
        /// </summary>
        public void SetAddressReference(IAddress source)
        {
            if (source == null)
            {
                AddressReference = null;
                return;
            }

            AddressReference = new AddressModel(source);
      
        }

        /// <summary>
        /// Updates WordCount only; WordCountIsSet stays as it was.
        /// </summary>
        public void SetWordCount(int wordCount)
        {
            WordCount = wordCount;
        }
    }
}
