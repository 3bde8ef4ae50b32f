/*
 * Holds one column (data item) of a recipe configuration as a CSLA child business object: its
 * address, data type, digit layout, value limits, encoding and optional group entries. Instances
 * come from CreateAsChild, which runs the Child_Create defaults, or are loaded from a
 * FormulaDataInfoDto by FetchAsChild/Child_Fetch or DtoToFormulaDataInfo, and are written back out
 * by Save, FormulaDataToDto or FormulaDataListTo. Business rules check the name and, when the
 * owning configuration has DisContinNumber 1, check MainAddress against the command register's
 * maximum. Changes to layout or limit properties run ValueValidation, which walks up Parent to the
 * configuration, checks every column's stored recipe values with RecipeVerify and writes the
 * outcome to InitValidation. Static helpers derive digit-based minimum and maximum bounds and the
 * number of address units a value occupies.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Csla;
using Csla.Rules.CommonRules;
using FenviDor.Components.Common;
using FenviDor.Components.Common.Encoding;
using FenviDor.Hmi;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Formula;
using FenviDor.Hmi.Models.Components.Common.Encoding;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Project;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using ICSharpCode.Core;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Address;


namespace FenviDor.HMI.Formula
{
    /// <summary>
    /// 配方数据类
    /// </summary>
    [Serializable]
    public class FormulaDataInfo : FenviDor.Model.XmlModelBase<FormulaDataInfo>, IFormulaDataModel
    {
        #region 配方地址数据存储的实点寄存器首地址的索引(不常用)
        /// <summary>
        /// 不常用属性 配方地址数据存储的实点寄存器首地址的索引
        /// </summary>
        public static readonly PropertyInfo<int> AddressRawNumberProperty =
            RegisterProperty<int>(c => c.AddressRawNumber);
        /// <summary>
        /// 不常用属性 配方地址数据存储的实点寄存器首地址的索引
        /// </summary>
        public int AddressRawNumber
        {
            // Defaults to 0 in both the constructor and Child_Create; every DTO conversion copies
            // it through unchanged.
            get { return GetProperty(AddressRawNumberProperty); }
            set { SetProperty(AddressRawNumberProperty, value); }
        }
        #endregion
        #region 准确的配方地址（不常用）
        /// <summary>
        /// 不常用属性 PLC地址用来匹配地址使用的
        /// </summary>
        public static readonly PropertyInfo<string> RecipeAddressProperty =
            RegisterProperty<string>(c => c.RecipeAddress);
        /// <summary>
        /// 不常用属性 PLC地址用来匹配地址使用的
        /// </summary>
        public string RecipeAddress
        {
            // Defaults to an empty string; loaded, saved and converted as-is, and no rule or
            // validation in this class reads it.
            get { return GetProperty(RecipeAddressProperty); }
            set { SetProperty(RecipeAddressProperty, value); }
        }
        #endregion
        #region 原模块转全局片段过渡用的属性(不常用)
        /// <summary>
        /// 不常用属性 配方数据项的唯一键
        /// </summary>
        public static readonly PropertyInfo<string> UnionKeyProperty =
            RegisterProperty<string>(c => c.UnionKey);
        /// <summary>
        /// 不常用属性 配方数据项的唯一键 
        /// </summary>
        public string UnionKey
        {
            // Defaults to an empty string and is copied unchanged between object and DTO by every
            // conversion method.
            get { return GetProperty(UnionKeyProperty); }
            set { SetProperty(UnionKeyProperty, value); }
        }
        #endregion
        #region 不常用属性
        /// <summary>
        /// 不常用属性 配方项记录数据的完整路径（准确的地址）
        /// </summary>
        public static readonly PropertyInfo<string> RecipePathProperty =
            RegisterProperty<string>(c => c.RecipePath);
        /// <summary>
        /// 不常用属性 配方项记录数据的完整路径（准确的地址）
        /// </summary>
        public string RecipePath
        {
            // Defaults to an empty string; all DTO conversions copy it without any processing.
            get { return GetProperty(RecipePathProperty); }
            set { SetProperty(RecipePathProperty, value); }
        }
        #endregion
        #region 序号
        /// <summary>
        /// 序号
        /// </summary>
        public static readonly PropertyInfo<int> SerialNumberProperty =
            RegisterProperty<int>(c => c.SerialNumber);
        /// <summary>
        /// 序号
        /// </summary>
        public int SerialNumber
        {
            // Starts at 1. For group entries Child_Fetch overwrites each entry's number with its
            // position, so the entry at index 0 gets 1, index 1 gets 2, and so on.
            get { return GetProperty(SerialNumberProperty); }
            set { SetProperty(SerialNumberProperty, value); }
        }
        #endregion
        #region 是否连续编号
        /// <summary>
        /// 是否连续编号
        /// </summary>
        public static readonly PropertyInfo<int> DisContinNumberRecipeProperty =
            RegisterProperty<int>(c => c.DisContinNumber);
        /// <summary>
        /// 是否连续编号
        /// </summary>
        public int DisContinNumber
        {
            // Stored as an int, not a bool. The address rule in AddDataSampleRule reads this value
            // on the owning FormulaDataPropertyInfo, not on the column, and acts only when it
            // equals 1.
            get { return GetProperty(DisContinNumberRecipeProperty); }
            set { SetProperty(DisContinNumberRecipeProperty, value); }
        }
        #endregion
        #region 是否在配方配置界面输入地址
        /// <summary>
        /// 是否在配方配置界面输入地址
        /// </summary>
        public static readonly PropertyInfo<bool> IsEnterAddressProperty =
            RegisterProperty<bool>(c => c.IsEnterAddress);
        /// <summary>
        /// 是否在配方配置界面输入地址
        /// </summary>
        public bool IsEnterAddress
        {
            // Defaults to false and is carried between object and DTO by every conversion method.
            get { return GetProperty(IsEnterAddressProperty); }
            set { SetProperty(IsEnterAddressProperty, value); }
        }
        #endregion
        #region 是否前置零(不常用)
        /// <summary>
        /// 不常用 是否前置零
        /// </summary>
        public static readonly PropertyInfo<bool> IsLeadZeroProperty =
            RegisterProperty<bool>(c => c.IsLeadZero);
        /// <summary>
        /// 不常用 是否前置零
        /// </summary>
        public bool IsLeadZero
        {
            // Defaults to false. Child_Fetch also copies this flag onto group entries it has to
            // create because the DTO held fewer entries than GroupLength.
            get { return GetProperty(IsLeadZeroProperty); }
            set { SetProperty(IsLeadZeroProperty, value); }
        }
        #endregion
        #region 小数位数(不常用)
        /// <summary>
        /// 不常用属性 小数位数 
        /// </summary>
        public static readonly PropertyInfo<int> DecimalPlaceProperty =
            RegisterProperty<int>(c => c.DecimalPlace);
        /// <summary>
        /// 不常用属性 小数位数 
        /// </summary>
        public int DecimalPlace
        {
            // Defaults to 0. In RecipeVerify it caps the digits after the dot in a stored value,
            // and an integer-type column with 0 here rejects any value that contains a dot. It is
            // also added to IntergerPlace to get the digit count used by GetMinMaxValue.
            get { return GetProperty(DecimalPlaceProperty); }
            set { SetProperty(DecimalPlaceProperty, value); }
        }
        #endregion
        #region 整数位数(不常用)
        /// <summary>
        /// 不常用属性 整数位数 
        /// </summary>
        public static readonly PropertyInfo<int> IntergerPlaceProperty =
            RegisterProperty<int>(c => c.IntergerPlace);
        /// <summary>
        /// 不常用属性 整数位数 
        /// </summary>
        public int IntergerPlace
        {
            // Defaults to 4. GetMinMaxValue turns it into a bound: a UInt16 column with 4 integer
            // and 0 decimal places has a digit count of 4 and a maximum of 9999. The Hex, Binary,
            // Single and Double cases use this value alone as the integer digit count.
            get { return GetProperty(IntergerPlaceProperty); }
            set { SetProperty(IntergerPlaceProperty, value); }
        }
        #endregion
        #region 索引地址(不常用)
        /// <summary>
        /// 不常用属性 索引地址
        /// </summary>
        public static readonly PropertyInfo<string> IndexAddressProperty =
            RegisterProperty<string>(c => c.IndexAddress);
        /// <summary>
        /// 不常用属性 索引地址
        /// </summary>
        public string IndexAddress
        {
            // Defaults to an empty string; a null DTO value stays null on load, and all
            // conversions copy it as-is.
            get { return GetProperty(IndexAddressProperty); }
            set { SetProperty(IndexAddressProperty, value); }
        }
        #endregion

        /// <summary>
        /// 数据项地址的描述
        /// </summary>
        public static readonly PropertyInfo<string> AddressNameProperty =
            RegisterProperty<string>(c => c.AddressName);
        /// <summary>
        /// 数据项地址的描述
        /// </summary>
        public string AddressName
        {
            // Set by Refresh with change notification. Save writes it, but FormulaDataToDto and
            // FormulaDataListTo do not copy it into the DTOs they build.
            get { return GetProperty(AddressNameProperty); }
            set { SetProperty(AddressNameProperty, value); }
        }

        /// <summary>
        /// 字地址 FormulaDataInfoDto的Address属性就是被序列化的本类AddressInfo 类型的 Address属性
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> AddressProperty =
            RegisterProperty<AddressInfo>(p => p.Address, RelationshipTypes.Child);
        /// <summary>
        /// 地址地址 FormulaDataInfoDto的Address属性就是被序列化的本类AddressInfo 类型的 Address属性
        /// </summary>
        public AddressInfo Address
        {
            // Registered as a child relationship, so edits inside the AddressInfo reach
            // OnChildChanged, which forces ShowRecipeDevice back to false and reruns the Address
            // rules. Creation, loading, saving and child-change handling each set ShowRecipeDevice
            // to false.
            get { return GetProperty(AddressProperty); }
            set { SetProperty(AddressProperty, value); }
        }
        #region  为了适应读取V3.1.0配方
        /// <summary>
        /// ID
        /// </summary>
        public static readonly PropertyInfo<Guid> IdProperty =
            RegisterProperty<Guid>(c => c.Id);
        /// <summary>
        /// ID
        /// </summary>
        public Guid Id
        {
            // Identifies the column to RecipeVerify, which matches it against the RecipeId of
            // stored recipe rows. Child_Fetch replaces it with a new Guid when the DTO version is
            // below 2 or the DTO Id is empty, so stored rows keyed to the old Id no longer match.
            get { return GetProperty(IdProperty); }
            set { SetProperty(IdProperty, value); }
        }
        #endregion

        /// <summary>
        /// 数据项的名称
        /// </summary>
        public static readonly PropertyInfo<string> NameProperty =
            RegisterProperty<string>(c => c.Name);
        /// <summary>
        /// 数据项的名称
        /// </summary>
        public string Name
        {
            // Checked by AddNameRule for emptiness, duplicates, reserved titles and special
            // characters. Child_Fetch also uses it, right-trimmed, as the prefix of every group
            // entry name.
            get { return GetProperty(NameProperty); }
            set { SetProperty(NameProperty, value); }
        }
        /// <summary>
        /// 数据项地址的数量只有多位属性时使用 目前只有点阵图用 
        /// </summary>
        public static readonly PropertyInfo<int> AdressNumProperty = RegisterProperty<int>(c => c.AdressNum);

        /// <summary>
        /// 数据项地址的数量只有多位属性时使用 目前只有点阵图用 
        /// </summary>
        public int AdressNum
        {
            // Only copied to and from DTOs; nothing in this class reads it.
            get { return GetProperty(AdressNumProperty); }
            set { SetProperty(AdressNumProperty, value); }
        }
        #region 主地址(不常用)
        /// <summary>
        /// 不常用属性 主地址
        /// </summary>
        public static readonly PropertyInfo<uint> MainAddressProperty =
            RegisterProperty<uint>(c => c.MainAddress);
        /// <summary>
        /// 不常用属性 主地址
        /// </summary>
        public uint MainAddress
        {
            // Defaults to 1. The Dependency rule makes a change here rerun the rules attached to
            // AddressProperty, which compare this value with the command register's MaxAddress.
            get { return GetProperty(MainAddressProperty); }
            set { SetProperty(MainAddressProperty, value); }
        }
        #endregion

        /// <summary>
        /// 数据项的类型
        /// </summary>
        public static readonly PropertyInfo<DataType> DataTypeProperty =
            RegisterProperty<DataType>(c => c.DataType);
        /// <summary>
        /// 数据项的类型
        /// </summary>
        public DataType DataType
        {
            // Defaults to UInt16. It selects the range in GetMaxMinValue, the digit-based bounds
            // in GetMinMaxValue, the branch taken in RecipeVerify, and, in DTO form, the unit
            // count in SetAddressCount.
            get { return GetProperty(DataTypeProperty); }
            set { SetProperty(DataTypeProperty, value); }
        }
        /// <summary>
        /// 字符串对应的长度
        /// </summary>
        public static readonly PropertyInfo<int> StringLengthProperty =
            RegisterProperty<int>(c => c.StringLength);
        /// <summary>
        /// 字符串对应的长度
        /// </summary>
        public int StringLength
        {
            // Defaults to 1. RecipeVerify uses it only for String columns, where a stored value
            // longer than this fails; group entries are checked against the column's value, not
            // their own.
            get { return GetProperty(StringLengthProperty); }
            set { SetProperty(StringLengthProperty, value); }
        }
        /// <summary>
        /// 数据列分组组个数
        /// </summary>
        public static readonly PropertyInfo<int> GroupLengthProperty = RegisterProperty<int>(c => c.GroupLength);
        /// <summary>
        /// 数据列分组组个数
        /// </summary>
        public int GroupLength
        {
            // Defaults to 2. Child_Fetch builds exactly this many group entries: stored entries
            // past this count are dropped, and missing ones are created from the column's own
            // settings.
            get { return GetProperty(GroupLengthProperty); }
            set { SetProperty(GroupLengthProperty, value); }
        }
        /// <summary>
        /// 是否分组
        /// </summary>
        public static readonly PropertyInfo<bool> IsDataGroupProperty =
            RegisterProperty<bool>(c => c.IsDataGroup);
        /// <summary>
        /// 是否分组
        /// </summary>
        public bool IsDataGroup
        {
            // When true, ValueValidation checks the group entries instead of the column itself,
            // and Child_Fetch builds GroupFormulaData only when the DTO has this flag set.
            get { return GetProperty(IsDataGroupProperty); }
            set { SetProperty(IsDataGroupProperty, value); }
        }
        /// <summary>
        /// 数据有效性 不常用
        /// </summary>
        public static readonly PropertyInfo<bool> IsNumericalLimitProperty =
            RegisterProperty<bool>(c => c.IsNumericalLimit);
        /// <summary>
        /// 数据有效性 不常用
        /// </summary>
        public bool IsNumericalLimit
        {
            // Defaults to true. When false, RecipeVerify ignores the typed InputMinValue and
            // InputMaxValue and checks stored values against the bounds derived from the integer
            // and decimal digit counts.
            get { return GetProperty(IsNumericalLimitProperty); }
            set { SetProperty(IsNumericalLimitProperty, value); }
        }

        /// <summary>
        /// 数据采样最小值
        /// </summary>
        public static readonly PropertyInfo<VariableData> MinLimitProperty =
            RegisterProperty<VariableData>(c => c.MinLimit);

        /// <summary>
        /// 数据采样最小值
        /// </summary>
        public VariableData MinLimit
        {
            // Its VariableType decides the lower bound in RecipeVerify: for VariableType.Variable
            // the digit-derived minimum is used, otherwise the text in InputMinValue.
            get { return GetProperty(MinLimitProperty); }
            set { SetProperty(MinLimitProperty, value); }
        }

        /// <summary>
        /// 输入的配方最小值
        /// </summary>
        public static readonly PropertyInfo<string> InputMinValueProperty =
            RegisterProperty<string>(c => c.InputMinValue);
        /// <summary>
        /// 输入的配方最小值
        /// </summary>
        public string InputMinValue
        {
            // Text form of the lower bound. RecipeVerify converts it with Convert.ToDecimal; a
            // value that cannot be converted makes both bounds stay 0 for that check.
            get { return GetProperty(InputMinValueProperty); }
            set { SetProperty(InputMinValueProperty, value); }
        }

        /// <summary>
        /// 数据采样最大值
        /// </summary>
        public static readonly PropertyInfo<VariableData> MaxLimitProperty =
            RegisterProperty<VariableData>(c => c.MaxLimit);
        /// <summary>
        /// 数据采样最大值
        /// </summary>
        public VariableData MaxLimit
        {
            // Edits inside either limit object are raised as a change of this property by
            // OnChildChanged, which in turn triggers ValueValidation.
            get { return GetProperty(MaxLimitProperty); }
            set { SetProperty(MaxLimitProperty, value); }
        }
        /// <summary>
        /// 输入的配方最大值
        /// </summary>
        public static readonly PropertyInfo<string> InputMaxValueProperty =
           RegisterProperty<string>(c => c.InputMaxValue);
        /// <summary>
        /// 输入的配方最大值
        /// </summary>
        public string InputMaxValue
        {
            // Text form of the upper bound. It defaults to "9999", the same as MaxLimit.Constant
            // after creation.
            get { return GetProperty(InputMaxValueProperty); }
            set { SetProperty(InputMaxValueProperty, value); }
        }

        /// <summary>
        /// Exposes the concrete VariableData limits through the IFormulaDataModel interface as
        /// IVariable.
        /// </summary>
        IVariable IFormulaDataModel.MinLimit
        {
            get { return MinLimit; }
        }

        IVariable IFormulaDataModel.MaxLimit
        {
            get { return MaxLimit; }
        }

        /// <summary>
        /// 数据项的编码格式
        /// </summary>
        public static readonly PropertyInfo<EncodingData> EncodingProperty =
            RegisterProperty<EncodingData>(c => c.Encoding, RelationshipTypes.Child);
        /// <summary>
        /// 数据项的编码格式
        /// </summary>
        public EncodingData Encoding
        {
            // Creation and both load paths never leave it null: a missing DTO encoding becomes an
            // EncodingData over an empty EncodingDto. Save and the converters call SaveTo on it
            // directly.
            get { return GetProperty<EncodingData>(EncodingProperty); }
            set { SetProperty(EncodingProperty, value); }
        }
        /// <summary>
        /// 数据分组格式
        /// </summary>
        public static readonly PropertyInfo<ObservableCollection<ReciptGroupDataInfo>>
            GroupFormulaDataProperty =
            RegisterProperty<ObservableCollection<ReciptGroupDataInfo>>(c => c.GroupFormulaData, RelationshipTypes.Child);
        /// <summary>
        /// 数据分组格式
        /// </summary>
         public ObservableCollection<ReciptGroupDataInfo> GroupFormulaData
        {
            // Holds the per-group entries of a grouped column. Child_Create creates it empty, and
            // Child_Fetch fills it only for grouped DTOs. The private constructor does not set it,
            // so objects from DtoToFormulaDataInfo leave it unset, and Save then skips group data.
            get { return GetProperty(GroupFormulaDataProperty); }
            set { SetProperty(GroupFormulaDataProperty, value); }
        }
        /// <summary>
        /// 数据分组格式
        /// </summary>
        public static readonly PropertyInfo<ObservableCollection<ReciptGroupDataInfo>>
            GroupFormulaDataBackProperty =
            RegisterProperty<ObservableCollection<ReciptGroupDataInfo>>(c => c.GroupFormulaDataBack, RelationshipTypes.Child);
        /// <summary>
        /// 数据分组格式
        /// </summary>
        public ObservableCollection<ReciptGroupDataInfo> GroupFormulaDataBack
        {
            // After Child_Create and after Save this is the same collection instance as
            // GroupFormulaData. After Child_Fetch it is a separate collection holding the same
            // entry objects, so editing an entry is visible through both.
            get { return GetProperty(GroupFormulaDataBackProperty); }
            set { SetProperty(GroupFormulaDataBackProperty, value); }
        }
        /// <summary>
        /// 配方二级配方项是否展开
        /// </summary>
        public static readonly PropertyInfo<bool> IsExpandedProperty =
            RegisterProperty<bool>(c => c.IsExpanded, RelationshipTypes.Child);
        /// <summary>
        /// 配方二级配方项是否展开
        /// </summary>
        public bool IsExpanded
        {
            // Registered with a child relationship even though it is a bool. Every load path
            // resets it to false, and Save always writes false.
            get { return GetProperty(IsExpandedProperty); }
            set { SetProperty(IsExpandedProperty, value); }
        }

        /// <summary>
        /// 可写地址
        /// </summary>
        public IWritableAddress IAddress
        {
            // Returns the same AddressInfo as Address, typed as IWritableAddress.
            get { return Address; }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        private FormulaDataInfo()
        {
            // Sets the same defaults as Child_Create but outside BypassPropertyChecks, and it does
            // not create the group collections. DtoToFormulaDataInfo builds objects through this
            // constructor.
            this.StringLength = 1;
            this.GroupLength = 2;
            Id = Guid.NewGuid();
            var addressInfo = AddressInfo.CreateAsChild();
            addressInfo.ShowRecipeDevice = false;
            Address = addressInfo;
            Address.ShowRecipeDevice = false;
            AddressName = "";
            IndexAddress = "";
            IntergerPlace = 4;
            DecimalPlace = 0;
            IsLeadZero = false;
            this.IsLeadZero = IsLeadZero;
            this.IsEnterAddress = false;
            this.DataType = DataType.UInt16;
            object min, max;
            // For the default UInt16 type this yields min 0 and max 65535 as boxed ushort values.
            GetMaxMinValue(out min, out max, this.DataType);
            MaxLimit = new VariableData(new VariableDto()
            {
                Constant = max,
                VariableType = VariableTypeDto.Constant,
                Variable = new AddressDto() { AddressType = AddressTypeDto.Word, DataType = this.DataType.ToDto() },
                IsConstant = false,
            });
            // Replaces the 65535 just placed in the constant, so a new column's upper limit starts
            // at 9999, matching InputMaxValue below.
            MaxLimit.Constant = "9999";
            MinLimit = new VariableData(new VariableDto()
            {
                Constant = min,
                VariableType = VariableTypeDto.Constant,
                Variable = new AddressDto() { AddressType = AddressTypeDto.Word, DataType = this.DataType.ToDto() },
                IsConstant = false,
            });
            // With UInt16 the min constant is 0, so the input text becomes "0".
            InputMinValue = this.MinLimit.Constant.ToString();
            InputMaxValue = "9999";
            SerialNumber = 1;
            UnionKey = "";
            MainAddress = 1;
            RecipeAddress = "";
            AddressRawNumber = 0;
            // Starts from an empty EncodingDto, so Encoding is never null after construction.
            Encoding = new EncodingData(new EncodingDto());
            RecipePath = "";
            IsExpanded = false;
            IsNumericalLimit = true;
        }

        /// <summary>
        /// 此方法内部调用Csla.DataPortal类的CreateChild方法创建FormulaDataInfo类的新实例，
        /// 用于客户端代码创建新实例，该方法内部直接访问私有构造函数FormulaDataInfo()
        /// </summary>
        /// <returns></returns>
        public static FormulaDataInfo CreateAsChild()
        {
            // DataPortal.CreateChild invokes Child_Create on the new instance, so objects made
            // here get the group collections as well as the defaults.
            return DataPortal.CreateChild<FormulaDataInfo>();
        }

        protected override void Child_Create()
        {
            // Setting the defaults inside BypassPropertyChecks keeps them from running the
            // property rules or the OnPropertyChanged hook that would start ValueValidation on a
            // half-built object.
            using (BypassPropertyChecks)
            {
                this.StringLength = 1;
                this.GroupLength = 2;
                Id = Guid.NewGuid();
                var addressInfo = AddressInfo.CreateAsChild();
                addressInfo.ShowRecipeDevice = false;
                Address = addressInfo;
                Address.ShowRecipeDevice = false;
                AddressName = "";
                IndexAddress = "";
                IntergerPlace = 4;
                DecimalPlace = 0;
                IsLeadZero = false;
                this.IsLeadZero = IsLeadZero;
                this.IsEnterAddress = false;
                this.DataType = DataType.UInt16;
                object min, max;
                // Min and max are computed from the DataType assigned just above, so DataType must
                // be set before this call.
                GetMaxMinValue(out min, out max, this.DataType);
                MaxLimit = new VariableData(new VariableDto()
                {
                    Constant = max,
                    VariableType = VariableTypeDto.Constant,
                    Variable = new AddressDto() { AddressType = AddressTypeDto.Word, DataType = this.DataType.ToDto() },
                    IsConstant = false,
                });
                // The upper constant becomes 9999 instead of the 65535 from GetMaxMinValue, in
                // step with InputMaxValue.
                MaxLimit.Constant = "9999";
                MinLimit = new VariableData(new VariableDto()
                {
                    Constant = min,
                    VariableType = VariableTypeDto.Constant,
                    Variable = new AddressDto() { AddressType = AddressTypeDto.Word, DataType = this.DataType.ToDto() },
                    IsConstant = false,
                });
                InputMinValue = this.MinLimit.Constant.ToString();
                InputMaxValue = "9999";
                SerialNumber = 1;
                UnionKey = "";
                MainAddress = 1;
                RecipeAddress = "";
                AddressRawNumber = 0;
                Encoding = new EncodingData(new EncodingDto());
                RecipePath = "";
                // Both names below point to one collection instance until Child_Fetch or a later
                // assignment separates them.
                GroupFormulaData = new ObservableCollection<ReciptGroupDataInfo>();
                GroupFormulaDataBack = GroupFormulaData;
                IsExpanded = false;
                IsNumericalLimit = true;
            }
            // The base call comes after every default is assigned, so it sees a fully initialised
            // object.
            base.Child_Create();
        }

        /// <summary>
        /// 检查指定属性的规则
        /// </summary>

        public void CheckRule(Csla.Core.IPropertyInfo property)
        {
            // Lets callers rerun the rules for one property. Child_Fetch uses it for Name because
            // BypassPropertyChecks keeps the setter from running rules on its own.
            BusinessRules.CheckRules(property);
        }

        protected override void AddBusinessRules()
        {
            // Name rules are registered first, then the address rules, then whatever the base
            // class adds.
            AddNameRule();
            AddDataSampleRule();

            base.AddBusinessRules();
        }

        /// <summary>
        /// 数据采样范围规则
        /// </summary>

        private void AddDataSampleRule()
        {
            // Makes a change to MainAddress also rerun the rules attached to AddressProperty, so
            // the maximum-address check below reacts to edits of either property.
            BusinessRules.AddRule(new Dependency(MainAddressProperty, AddressProperty));

            // Runs only when the column sits in a FormulaDataInfoCollection whose parent
            // configuration has DisContinNumber 1 and a command register. For example, a register
            // MaxAddress of 100 with MainAddress 101 adds the error, while 100 passes.
            var validationRule = new Lambda(AddressProperty, t =>
            {
                var formulaDataInfo = (FormulaDataInfo)t.Target;
                // A column with no parent collection, such as one made by DtoToFormulaDataInfo and
                // not yet added, skips the check entirely.
                var dataInfos = (FormulaDataInfoCollection)formulaDataInfo.Parent;
                if (dataInfos != null)
                {
                    var recipeInfo = (FormulaDataPropertyInfo)dataInfos.Parent;
                    if (recipeInfo.DisContinNumber == 1)
                    {
                        var addressInfo = recipeInfo.CommandOperationAddress.Register;
                        if (addressInfo != null)
                        {
                            var maxAddress = addressInfo.MaxAddress;

                            if (formulaDataInfo.MainAddress > maxAddress)
                            {
                                t.AddErrorResult(FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.The.column.name.Maximum.address.limit.exceeded}"));
                            }
                        }
                    }
                }
            });
            // The rule is attached to AddressProperty, so its error appears on Address even though
            // it tests MainAddress.
            BusinessRules.AddRule(validationRule);
        }

        #region 私有方法

        /// <summary>
        /// 配方表具的名称规则
        /// </summary>
        private void AddNameRule()
        {
            // Checks the name against the sibling columns in the parent collection and against two
            // localized column titles. It also publishes whether initialisation input may be
            // enabled, based on the characters in the name.
            var nameRule = new Lambda(NameProperty, t =>
            {
                var info = (FormulaDataInfo)t.Target;
                var data = info.Parent as FormulaDataInfoCollection;
                // A name made only of spaces counts as empty.
                if (info.Name.Trim() == string.Empty)
                {
                    t.AddErrorResult(ICSharpCode.Core.StringParser.Parse("${res:Hmi.Main.RecipeErrorValid.ItemNameCanNotEmpty}"));
                }
                // The count includes this column itself, so more than 1 means another sibling has
                // exactly the same name. The comparison uses the untrimmed name and is
                // case-sensitive.
                if (data != null && data.Count(p => p.Name == info.Name) > 1)
                {
                    t.AddErrorResult(ICSharpCode.Core.StringParser.Parse("${res:Hmi.Main.RecipeErrorValid.ItemNameRepeat}"));
                }
                // These two localized strings, resolved from the view model's serial-number and
                // recipe-name resources, are reserved and cannot be used as item names.
                string idName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Serial.No}");
                string nameName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Recipe.Name}");
                if (info.Name.Trim() == idName)
                {
                    var message = string.Format(ICSharpCode.Core.StringParser.Parse("${res:Hmi.Main.RecipeErrorValid.ItemNameRepeat.Data.item.name.cannot.be.used}"), idName);
                    t.AddErrorResult(message);
                }
                if (info.Name.Trim() == nameName)
                {
                    var message = string.Format(ICSharpCode.Core.StringParser.Parse("${res:Hmi.Main.RecipeErrorValid.ItemNameRepeat.Data.item.name.cannot.be.used}"), nameName);
                    t.AddErrorResult(message);
                }
                // Every rule run first publishes IsInitEnabled true, then publishes false when the
                // name contains a dot, square or round bracket, or underscore. Subscribers always
                // receive the true message, followed by false for such names.
                FenviDor.Services.Fs.EventAggregator.Publish(new FormulaDataEnableInfo { IsInitEnabled = true });
                if (info.Name.Contains(".") || info.Name.Contains("[") || info.Name.Contains("]") || info.Name.Contains("(") || info.Name.Contains(")") || info.Name.Contains("_"))
                {
                    FenviDor.Services.Fs.EventAggregator.Publish(new FormulaDataEnableInfo { IsInitEnabled = false });
                }
            });
            BusinessRules.AddRule(nameRule);
        }

        /// <summary>
        /// 自动验证规则
        /// </summary>

        public void ValueValidation()
        {
            // Revalidates every column of the owning configuration, not only this one, by checking
            // stored recipe values with RecipeVerify. Each result is written to InitValidation,
            // and the loop stops at the first failure, so InitValidation ends up holding either
            // that failure or the last success. Nothing happens when the column has no
            // FormulaDataInfoCollection parent.
            FormulaDataPropertyInfo recipeConfigure = null;
            var dataInfos = this.Parent as FormulaDataInfoCollection;
            if (dataInfos != null)
            {
                if (dataInfos != null)
                {
                    recipeConfigure = dataInfos.Parent as FormulaDataPropertyInfo;
                    // The FormulaInfo above the configuration supplies the Id used to look up
                    // stored recipe rows.
                    var recipeInfo = recipeConfigure.Parent as FormulaInfo;

                    // A configuration with no columns leaves InitValidation untouched.
                    if (recipeConfigure.FormulaDataInfos.Any())                       
                    {
                        foreach (var formulaDataInfo in recipeConfigure.FormulaDataInfos)
                        {

                            if (formulaDataInfo != null)
                            {
                                // A grouped column is validated through its group entries only.
                                // The continue skips the column-level check, and entries are
                                // checked with the column's StringLength.
                                if (formulaDataInfo.IsDataGroup)
                                {
                                    foreach (var groupData in formulaDataInfo.GroupFormulaData)
                                    {
                                        var validationData =
                                            RecipeVerify(new RecipeVerifyModel
                                            {
                                                IntergerPlace = groupData.IntergerPlace,
                                                DecimalPlace = groupData.DecimalPlace,
                                                FormulaId = recipeInfo.Id.ToString(),
                                                DataId = groupData.Id,
                                                Name = groupData.Name,
                                                DataType = groupData.DataType,
                                                IsNumericalLimit = groupData.IsNumericalLimit,
                                                MaxVariableType = groupData.MaxLimit.VariableType,
                                                MaxVariable = groupData.InputMaxValue,
                                                MinVariableType = groupData.MinLimit.VariableType,
                                                MinVariable = groupData.InputMinValue,
                                                StringLength = formulaDataInfo.StringLength
                                            });
                                        // Each group entry's result overwrites the previous one,
                                        // so only a failure or the final success remains.
                                        recipeConfigure.InitValidation = validationData;
                                        if (!validationData.Item1)
                                        {
                                            // Returning here stops checking all remaining entries
                                            // and columns as soon as one fails.
                                            return;
                                        }
                                    }
                                    continue;
                                }

                                // Ungrouped columns are checked with their own digit counts,
                                // limits and string length.
                                var validation = RecipeVerify(new RecipeVerifyModel
                                {
                                    IntergerPlace = formulaDataInfo.IntergerPlace,
                                    DecimalPlace = formulaDataInfo.DecimalPlace,
                                    FormulaId = recipeInfo.Id.ToString(),
                                    DataId = formulaDataInfo.Id,
                                    Name = formulaDataInfo.Name,
                                    DataType = formulaDataInfo.DataType,
                                    IsNumericalLimit =formulaDataInfo.IsNumericalLimit,
                                    MaxVariableType = formulaDataInfo.MaxLimit.VariableType,
                                    MaxVariable = formulaDataInfo.InputMaxValue,
                                    MinVariableType = formulaDataInfo.MinLimit.VariableType,
                                    MinVariable = formulaDataInfo.InputMinValue,
                                    StringLength = formulaDataInfo.StringLength
                                });
                                // Same overwrite-then-stop pattern as the group branch: a failure
                                // ends ValueValidation immediately.
                                recipeConfigure.InitValidation = validation;
                                if (!validation.Item1)
                                {
                                    return;
                                }
                            }
                        }
                    }
                }
                
            }

        }
        #endregion

        #region 数据访问层

        /// <summary>
        /// DataPortal.FetchChild calls Child_Fetch with the DTO to load the new child.
        /// </summary>
        public static FormulaDataInfo FetchAsChild(FormulaDataInfoDto formulaDataInfoDto)
        {
            return DataPortal.FetchChild<FormulaDataInfo>(formulaDataInfoDto);
        }

        /// <summary>
        /// 从Dto转成本类型 并顺便赋值给自己
        /// </summary>
        /// <param name="formulaDataInfoDto"></param>
        [System.Reflection.Obfuscation]
        private void Child_Fetch(FormulaDataInfoDto formulaDataInfoDto)
        {
            // A null DTO is rejected before any state is touched.
            if (formulaDataInfoDto == null)
            {
                throw new ArgumentNullException("formulaDataInfoDto");
            }
            // DTOs older than version 2 get a fresh Id written back into the DTO itself, so their
            // stored Id is never reused. Save always writes version 2, so such a DTO is reloaded
            // with a stable Id afterwards.
            if (formulaDataInfoDto.Version < 2)
            {
                formulaDataInfoDto.Id = Guid.NewGuid();
            }
            using (BypassPropertyChecks)
            {
                Name = formulaDataInfoDto.Name;
                // BypassPropertyChecks keeps the setter from running rules, so the name rule is
                // triggered explicitly; it can already see sibling columns if the parent
                // collection is set.
                CheckRule(NameProperty);
                AdressNum = formulaDataInfoDto.AdressNum;
                DataType = formulaDataInfoDto.DataType.FromDto();
                StringLength = formulaDataInfoDto.StringLength;
                GroupLength = formulaDataInfoDto.GroupLength;
                IsDataGroup = formulaDataInfoDto.IsDataGroup;
                Id = formulaDataInfoDto.Id;
                // An empty Id from a current-version DTO is replaced as well, so every loaded
                // column has a non-empty Id.
                if (Id == Guid.Empty)
                {
                    Id = Guid.NewGuid();
                }
                // Without a stored address a fresh child AddressInfo is created.
                if (formulaDataInfoDto.Address == null)
                {
                    var addressInfo = AddressInfo.CreateAsChild();
                    addressInfo.ShowRecipeDevice = false;
                    Address = addressInfo;
                    Address.ShowRecipeDevice = false;
                }
                else
                {
                    // Writes Int16 into the caller's address DTO before loading it, so the address
                    // data type always comes back as Int16 whatever was stored.
                    formulaDataInfoDto.Address.DataType = FenviDor.Models.HMI.DataTypeDto.Int16;
                    Address = AddressInfo.FetchAsChild(formulaDataInfoDto.Address);
                    Address.ShowRecipeDevice = false;
                }
                if (formulaDataInfoDto.Address != null)
                {
                    // The unit count is computed from the stored address width and the column's
                    // data type. For example, a Word-width address holding a UInt32 value gives 1,
                    // a Byte-width address holding it gives 2.
                    int addressCount = SetAddressCount(formulaDataInfoDto.Address, formulaDataInfoDto.DataType);
                    Address.SetWordCount(addressCount);
                }
                // A null AddressName or IndexAddress in the DTO stays null on the object.
                AddressName = formulaDataInfoDto.AddressName != null ? formulaDataInfoDto.AddressName : null;
                IndexAddress = formulaDataInfoDto.IndexAddress != null ? formulaDataInfoDto.IndexAddress : null;
                IntergerPlace = formulaDataInfoDto.IntergerPlace;
                DecimalPlace = formulaDataInfoDto.DecimalPlace;
                IsLeadZero = formulaDataInfoDto.IsLeadZero;
                DisContinNumber = formulaDataInfoDto.DisContinNumber;
                IsEnterAddress = formulaDataInfoDto.IsEnterAddress;
                // Range defaults come from the column's data type, which was loaded above.
                object min, max;
                GetMaxMinValue(out min, out max, this.DataType);
                // A missing lower limit is created as a constant at the type's minimum and stored
                // back into the DTO, so later readers of the same DTO see it too.
                if (formulaDataInfoDto.MinLimit == null)
                {
                    formulaDataInfoDto.MinLimit = new VariableDto()
                    {
                        Constant = min,
                        VariableType = VariableTypeDto.Constant,
                        Variable =
                            new AddressDto()
                            {
                                AddressType = AddressTypeDto.Word,
                                DataType = this.DataType.ToDto(),
                            }
                    };
                }
                MinLimit = new VariableData(formulaDataInfoDto.MinLimit);
                // The upper limit is filled the same way, using the type's maximum, for example
                // 65535 for UInt16.
                if (formulaDataInfoDto.MaxLimit == null)
                {
                    formulaDataInfoDto.MaxLimit = new VariableDto()
                    {
                        Constant = max,
                        VariableType = VariableTypeDto.Constant,
                        Variable =
                            new AddressDto()
                            {
                                AddressType = AddressTypeDto.Word,
                                DataType = this.DataType.ToDto()
                            }
                    };
                }
                // The limits are rebuilt from the DTO, but InputMinValue and InputMaxValue are
                // taken as stored and may be null if the DTO has none.
                MaxLimit = new VariableData(formulaDataInfoDto.MaxLimit);
                InputMinValue = formulaDataInfoDto.InputMinValue;
                InputMaxValue = formulaDataInfoDto.InputMaxValue;
                SerialNumber = formulaDataInfoDto.SerialNumber;
                UnionKey = formulaDataInfoDto.UnionKey;
                MainAddress = formulaDataInfoDto.MainAddress;
                RecipeAddress = formulaDataInfoDto.RecipeAddress;
                AddressRawNumber = formulaDataInfoDto.AddressRawNumber;
                // A missing DTO encoding leaves the property null after this step, which the next
                // check replaces with an empty encoding.
                if (formulaDataInfoDto.Encoding != null)
                {
                    Encoding = new EncodingData(formulaDataInfoDto.Encoding);
                }
                if (Encoding == null)
                {
                    Encoding = new EncodingData(new EncodingDto());
                }
                RecipePath = formulaDataInfoDto.RecipePath;
                // Group entries are built only for grouped DTOs; otherwise GroupFormulaData and
                // GroupFormulaDataBack are not assigned here.
                if (formulaDataInfoDto.IsDataGroup)
                {
                    GroupFormulaData = new ObservableCollection<ReciptGroupDataInfo>();
                    GroupFormulaDataBack = new ObservableCollection<ReciptGroupDataInfo>();
                    // A grouped DTO with no entry list gets an empty one, so every entry below is
                    // created from the column's own settings.
                    if (formulaDataInfoDto.GroupFormulaData == null)
                    {
                        formulaDataInfoDto.GroupFormulaData = new List<ReciptGroupDataInfoDto>();
                    }
                    // Exactly GroupLength entries are produced. With GroupLength 3 and two stored
                    // entries, the first two are converted and the third copies the column's
                    // lead-zero flag, type, limits and input bounds.
                    for (int i = 0; i < formulaDataInfoDto.GroupLength; i++)
                    {
                        var reciptGroupDataInfo = ReciptGroupDataInfo.CreateAsChild();
                        if (formulaDataInfoDto.GroupFormulaData.Count <= i)
                        {
                            reciptGroupDataInfo.IsLeadZero = formulaDataInfoDto.IsLeadZero;
                            reciptGroupDataInfo.DataType = formulaDataInfoDto.DataType.FromDto();
                            reciptGroupDataInfo.MaxLimit = new VariableData(formulaDataInfoDto.MaxLimit);
                            reciptGroupDataInfo.MinLimit = new VariableData(formulaDataInfoDto.MinLimit);
                            reciptGroupDataInfo.InputMinValue = formulaDataInfoDto.InputMinValue;
                            reciptGroupDataInfo.InputMaxValue = formulaDataInfoDto.InputMaxValue;
                        }
                        else
                        {
                            // A stored entry replaces the freshly created one, which is then
                            // discarded.
                            reciptGroupDataInfo =
                                ReciptGroupDataInfo.DtoToInfo(formulaDataInfoDto.GroupFormulaData[i]);
                        }
                        // Position-based numbering and naming override whatever the stored entry
                        // had. For a column named "Temp " the entries become "Temp【1】", "Temp【2】",
                        // and so on.
                        reciptGroupDataInfo.SerialNumber = i + 1;
                        reciptGroupDataInfo.Name = string.Format("{0}【{1}】",
                            formulaDataInfoDto.Name.TrimEnd(), i + 1);
                        // The same entry object goes into both collections, so they start with
                        // identical contents but remain separate lists.
                        GroupFormulaData.Add(reciptGroupDataInfo);
                        GroupFormulaDataBack.Add(reciptGroupDataInfo);
                    }
                }
                IsExpanded = false;
                // IsExpanded is reset on every load, while IsNumericalLimit keeps the stored flag.
                IsNumericalLimit = formulaDataInfoDto.IsNumericalLimit;
            }
        }

        #region 将Dto转成对象类型
        /// <summary>
        /// 将Dto转成对象类型
        /// </summary>
        /// <param name="formulaDataInfoDto"></param>
        /// <returns></returns>
        public static FormulaDataInfo DtoToFormulaDataInfo(FormulaDataInfoDto formulaDataInfoDto)
        {
            // Built through the private constructor, so every value not copied below keeps the
            // constructor default, and the group collections are left unset.
            var formulaDataInfo = new FormulaDataInfo();
            if (formulaDataInfoDto == null)
            {
                throw new ArgumentNullException("formulaDataInfoDto");
            }
            // Assignments here run outside BypassPropertyChecks, so property rules and the
            // OnPropertyChanged hook may run. With no parent yet, ValueValidation and the
            // parent-based rule parts do nothing.
            formulaDataInfo.Name = formulaDataInfoDto.Name;
            formulaDataInfo.AdressNum = formulaDataInfoDto.AdressNum;
            formulaDataInfo.DataType = formulaDataInfoDto.DataType.FromDto();
            formulaDataInfo.StringLength = formulaDataInfoDto.StringLength;
            formulaDataInfo.GroupLength = formulaDataInfoDto.GroupLength;
            formulaDataInfo.IsDataGroup = formulaDataInfoDto.IsDataGroup;
            // Unlike Child_Fetch, the DTO is left unchanged; an old-version or empty Id simply
            // keeps the new Guid from the constructor.
            if (formulaDataInfoDto.Version >= 2 && formulaDataInfoDto.Id != Guid.Empty)
            {
                formulaDataInfo.Id = formulaDataInfoDto.Id;
            }
            // A missing address is replaced by a new child AddressInfo without setting
            // ShowRecipeDevice, and no unit count is applied on this path.
            if (formulaDataInfoDto.Address == null)
            {
                formulaDataInfo.Address = AddressInfo.CreateAsChild();
            }
            else
            {
                // As in Child_Fetch, the caller's address DTO is forced to Int16 before loading.
                formulaDataInfoDto.Address.DataType = FenviDor.Models.HMI.DataTypeDto.Int16;
                formulaDataInfo.Address = AddressInfo.FetchAsChild(formulaDataInfoDto.Address);
            }
            formulaDataInfo.AddressName = formulaDataInfoDto.AddressName != null ? formulaDataInfoDto.AddressName : null;
            formulaDataInfo.IndexAddress = formulaDataInfoDto.IndexAddress != null ? formulaDataInfoDto.IndexAddress : null;
            formulaDataInfo.IntergerPlace = formulaDataInfoDto.IntergerPlace;
            formulaDataInfo.DecimalPlace = formulaDataInfoDto.DecimalPlace;
            formulaDataInfo.IsLeadZero = formulaDataInfoDto.IsLeadZero;
            formulaDataInfo.DisContinNumber = formulaDataInfoDto.DisContinNumber;
            formulaDataInfo.IsEnterAddress = formulaDataInfoDto.IsEnterAddress;
            object min, max;
            GetMaxMinValue(out min, out max, formulaDataInfo.DataType);
            // Missing limits are written back into the DTO with the type's range as the constant,
            // but their variable part is typed Int16 instead of the column's data type.
            if (formulaDataInfoDto.MinLimit == null)
            {
                formulaDataInfoDto.MinLimit = new VariableDto()
                {
                    Constant = min,
                    VariableType = VariableTypeDto.Constant,
                    Variable =
                        new AddressDto()
                        {
                            AddressType = AddressTypeDto.Word,
                            DataType = DataType.Int16.ToDto()
                        }
                };
            }
            formulaDataInfo.MinLimit = new VariableData(formulaDataInfoDto.MinLimit);
            if (formulaDataInfoDto.MaxLimit == null)
            {
                formulaDataInfoDto.MaxLimit = new VariableDto()
                {
                    Constant = max,
                    VariableType = VariableTypeDto.Constant,
                    Variable =
                        new AddressDto()
                        {
                            AddressType = AddressTypeDto.Word,
                            DataType = DataType.Int16.ToDto()
                        }
                };
            }
            formulaDataInfo.MaxLimit = new VariableData(formulaDataInfoDto.MaxLimit);
            formulaDataInfo.InputMinValue = formulaDataInfoDto.InputMinValue;
            formulaDataInfo.InputMaxValue = formulaDataInfoDto.InputMaxValue;
            formulaDataInfo.SerialNumber = formulaDataInfoDto.SerialNumber;
            formulaDataInfo.UnionKey = formulaDataInfoDto.UnionKey;
            formulaDataInfo.MainAddress = formulaDataInfoDto.MainAddress;
            formulaDataInfo.RecipeAddress = formulaDataInfoDto.RecipeAddress;
            formulaDataInfo.AddressRawNumber = formulaDataInfoDto.AddressRawNumber;
            // The constructor already supplied an encoding, so the null check below only matters
            // if the assignment above leaves it null.
            if (formulaDataInfoDto.Encoding != null)
            {
                formulaDataInfo.Encoding = new EncodingData(formulaDataInfoDto.Encoding);
            }
            if (formulaDataInfo.Encoding == null)
            {
                formulaDataInfo.Encoding = new EncodingData(new EncodingDto());
            }
            formulaDataInfo.RecipePath = formulaDataInfoDto.RecipePath;
            // No group data is loaded here even when the DTO is grouped; only Child_Fetch builds
            // group entries.
            formulaDataInfo.IsExpanded = false;
            formulaDataInfo.IsNumericalLimit = formulaDataInfoDto.IsNumericalLimit;

            return formulaDataInfo;

        }
        #endregion
        #region 对象进行dto化
        /// <summary>
        /// 对象进行dto化
        /// </summary>
        public void Save(FormulaDataInfoDto formulaDataInfoDto)
        {
            // Writes this object into an existing DTO that the caller supplies; a null DTO is
            // rejected.
            if (formulaDataInfoDto == null)
            {
                throw new ArgumentNullException("formulaDataInfoDto");
            }
            formulaDataInfoDto.Name = Name;
            formulaDataInfoDto.AdressNum = AdressNum;
            formulaDataInfoDto.DataType = DataType.ToDto();
            formulaDataInfoDto.StringLength = StringLength;
            formulaDataInfoDto.GroupLength = GroupLength;
            formulaDataInfoDto.IsDataGroup = IsDataGroup;
            formulaDataInfoDto.Id = Id;
            // Stamping version 2 makes the next Child_Fetch keep this Id instead of generating
            // one.
            formulaDataInfoDto.Version = 2;
            if (Address != null)
            {
                if (formulaDataInfoDto.Address == null)
                {
                    formulaDataInfoDto.Address = new FenviDor.Models.HMI.AddressInfoDto();
                }
                // The address is written first, then the unit count is computed from that freshly
                // written DTO and the column's DTO data type and applied to the live Address.
                Address.ShowRecipeDevice = false;
                Address.Save(formulaDataInfoDto.Address);
                var addressCount = SetAddressCount(formulaDataInfoDto.Address, formulaDataInfoDto.DataType);
                Address.SetWordCount(addressCount);
            }
            formulaDataInfoDto.AddressName = AddressName;
            formulaDataInfoDto.IndexAddress = IndexAddress;
            formulaDataInfoDto.IntergerPlace = IntergerPlace;
            formulaDataInfoDto.DecimalPlace = DecimalPlace;
            formulaDataInfoDto.IsLeadZero = IsLeadZero;
            formulaDataInfoDto.DisContinNumber = DisContinNumber;
            formulaDataInfoDto.IsEnterAddress = IsEnterAddress;
            // Both limits are serialized with SaveTo; they are expected to be non-null here, which
            // every creation and load path in this class ensures.
            formulaDataInfoDto.MinLimit = MinLimit.SaveTo();
            formulaDataInfoDto.MaxLimit = MaxLimit.SaveTo();
            formulaDataInfoDto.InputMinValue = InputMinValue;
            formulaDataInfoDto.InputMaxValue = InputMaxValue;
            formulaDataInfoDto.SerialNumber = SerialNumber;
            formulaDataInfoDto.UnionKey = UnionKey;
            formulaDataInfoDto.MainAddress = MainAddress;
            formulaDataInfoDto.RecipeAddress = RecipeAddress;
            formulaDataInfoDto.AddressRawNumber = AddressRawNumber;
            // Whatever is in the DTO's Encoding is replaced by the SaveTo result on the next line.
            if (formulaDataInfoDto.Encoding == null)
            {
                formulaDataInfoDto.Encoding = new EncodingDto();
            }
            formulaDataInfoDto.Encoding = Encoding.SaveTo();
            formulaDataInfoDto.RecipePath = RecipePath;
            // Group data is saved only if the collection exists, so objects from
            // DtoToFormulaDataInfo write no group list and the DTO keeps whatever it held before.
            if (GroupFormulaData != null)
            {
                if (formulaDataInfoDto.GroupFormulaData == null)
                {
                    formulaDataInfoDto.GroupFormulaData = new List<ReciptGroupDataInfoDto>();
                }
                // The entry list is rebuilt from scratch, so entries removed from the object do
                // not linger in the DTO.
                formulaDataInfoDto.GroupFormulaData = new List<ReciptGroupDataInfoDto>();
                foreach (ReciptGroupDataInfo record in GroupFormulaData)
                {
                    var info = ReciptGroupDataInfo.SaveTo(record);
                    formulaDataInfoDto.GroupFormulaData.Add(info);
                }
                // After saving, GroupFormulaDataBack is made the same instance as
                // GroupFormulaData.
                GroupFormulaDataBack = GroupFormulaData;
            }
            // The expansion state is never persisted; it is always written as false.
            formulaDataInfoDto.IsExpanded = false;
            formulaDataInfoDto.IsNumericalLimit = IsNumericalLimit;
        }
        #endregion

        /// <summary>
        /// 刷新地址信息
        /// </summary>
        /// <param name="mainAddress"></param>
        /// <param name="addressDesc"></param>
        /// <param name="occupiedWordCount"></param>
        public void Refresh(uint mainAddress, string addressDesc, int occupiedWordCount)
        {
            // AddressName is set with checks bypassed and then announced once through
            // PropertyHasChanged, which runs that property's rules and raises the change
            // notification.
            using (BypassPropertyChecks)
            {
                AddressName = addressDesc;
            }

            PropertyHasChanged(AddressNameProperty);
        }
        #endregion
        #region 验证和装箱方法
        /// <summary>
        /// 验证和装箱方法
        /// </summary>
        /// <param name="dataType"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private static object UnBoxingValueByDataType(DataType dataType, object value)
        {
            // Converts a value to the CLR type matching a data type. BCD32, Hex and Binary types
            // become uint, BCD16 becomes ushort, and an unlisted type such as Bool goes to int.
            object val = null;
            try
            {
                switch (dataType)
                {
                    case DataType.UInt16:
                    case DataType.BCD16:
                        val = Convert.ToUInt16(value);
                        break;
                    case DataType.UInt32:
                    case DataType.BCD32:
                    case DataType.Hex16:
                    case DataType.Hex32:
                    case DataType.Binary16:
                    case DataType.Binary32:
                        val = Convert.ToUInt32(value);
                        break;
                    case DataType.Int16:
                        val = Convert.ToInt16(value);
                        break;
                    case DataType.Int32:
                        val = Convert.ToInt32(value);
                        break;
                    case DataType.Single:
                        val = Convert.ToSingle(value);
                        break;
                    case DataType.String:
                        val = Convert.ToString(value);
                        break;
                    case DataType.Double:
                        val = Convert.ToDouble(value);
                        break;
                    case DataType.UInt64:
                        val = Convert.ToUInt64(value);
                        break;
                    case DataType.Int64:
                        val = Convert.ToInt64(value);
                        break;
                    default:
                        val = Convert.ToInt32(value);
                        break;
                }
            }
            catch (Exception)
            {
                val = value;
            }
            return val;
        }
        #endregion
        /// <summary>
        /// 获取数据的Min和Max值
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="dataType"></param>

        private static void GetMaxMinValue(out object min, out object max, DataType dataType)
        {
            // Gives the full range a data type can hold, as boxed values of that type. Creation
            // and loading use it to fill in missing limits.
            switch (dataType)
            {
                case DataType.UInt16:
                case DataType.Hex16:
                case DataType.Binary16:
                    min = UInt16.MinValue;
                    max = UInt16.MaxValue;
                    break;
                case DataType.Int16:
                    min = Int16.MinValue;
                    max = Int16.MaxValue;
                    break;
                case DataType.UInt32:
                case DataType.Hex32:
                case DataType.Binary32:
                    min = UInt32.MinValue;
                    max = UInt32.MaxValue;
                    break;
                case DataType.Int32:
                    min = Int32.MinValue;
                    max = Int32.MaxValue;
                    break;
                // BCD16 is capped at four decimal digits (0 to 9999), and BCD32 at eight (0 to
                // 99999999).
                case DataType.BCD16:
                    min = Convert.ToUInt16(0);
                    max = Convert.ToUInt16(9999);
                    break;
                case DataType.BCD32:
                    min = Convert.ToUInt32(0);
                    max = Convert.ToUInt32(99999999);
                    break;
                // Single uses the int range converted to float rather than the float range.
                case DataType.Single:
                    min = Convert.ToSingle(int.MinValue);
                    max = Convert.ToSingle(int.MaxValue);
                    break;
                // String and Bool have no numeric range, so both bounds are empty strings.
                case DataType.String:
                    min = string.Empty;
                    max = string.Empty;
                    break;
                // Double uses plus or minus 10 to the power of 19 rather than the double range.
                case DataType.Double:
                    min = -Convert.ToDouble(10000000000000000000UL);
                    max = Convert.ToDouble(10000000000000000000UL);
                    break;
                case DataType.UInt64:
                    min = UInt64.MinValue;
                    max = UInt64.MaxValue;
                    break;
                case DataType.Int64:
                    min = Int64.MinValue;
                    max = Int64.MaxValue;
                    break;
                case DataType.Bool:
                    min = string.Empty;
                    max = string.Empty;
                    break;
                // Any other data type throws InvalidEnumArgumentException, so callers must only
                // pass the types listed above.
                default:
                    throw new System.ComponentModel.InvalidEnumArgumentException("dataType",
                        (int)dataType,
                        typeof(DataType));
            }
        }

        /// <summary>
        /// 子对象变化通知父集合 并冲 重新检查规则
        /// </summary>
        /// <param name="e">参数</param>

        protected override void OnChildChanged(Csla.Core.ChildChangedEventArgs e)
        {
            // The base handling runs first so its own notifications happen before the ones raised
            // here.
            base.OnChildChanged(e);

            // A change inside either limit is reported as a MaxLimit change, which reaches
            // OnPropertyChanged and so triggers ValueValidation for both bounds.
            if (e.ChildObject == MinLimit || e.ChildObject == MaxLimit)
            {
                this.PropertyHasChanged(MaxLimitProperty);
                base.PropertyHasChanged(MaxLimitProperty);
            }
            // An address edit resets ShowRecipeDevice to false and raises AddressProperty, which
            // reruns the maximum-address rule.
            if (e.ChildObject == Address)
            {
                Address.ShowRecipeDevice = false;
                base.PropertyHasChanged(AddressProperty);
            }
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            // Property names are matched as plain strings, so renaming any of these properties
            // without updating this list stops it from triggering revalidation. Name and Address
            // changes are not in the list.
            if (propertyName == "IntergerPlace" || propertyName == "DecimalPlace" || propertyName == "DataType" || propertyName == "MaxLimit" || propertyName == "MinLimit" || propertyName == "InputMaxValue" || propertyName == "InputMinValue" || propertyName == "StringLength" || propertyName == "IsNumericalLimit")
            {
                ValueValidation();
            }
        }
        /// <summary>
        /// 原因通知事件
        /// </summary>
        /// <param name="propertyInfo"></param>
        protected override void OnPropertyChanging(Csla.Core.IPropertyInfo propertyInfo)
        {
            // Passes straight to the base implementation with nothing added.
            base.OnPropertyChanging(propertyInfo);
        }
        protected override void OnReferenced(IHmiProject projectContext)
        {
            // Referencing or unreferencing the project reruns the Address rules, including the
            // maximum-address check.
            BusinessRules.CheckRules(AddressProperty);
            base.OnReferenced(projectContext);
        }

        protected override void OnUnReferenced()
        {
            BusinessRules.CheckRules(AddressProperty);
            base.OnUnReferenced();
        }

        /// <summary>
        /// 数据赋值验证
        /// </summary>
        /// <param name="recipeVerify">验证数据</param>
        /// <returns></returns>
        public static Tuple<bool, string> RecipeVerify(RecipeVerifyModel recipeVerify)
        {
            // Returns (true, "") unless a stored value fails. The message of the first failure is
            // returned immediately; later rows are not checked.
            string verifyMessages = "";
            Tuple<bool, string> validationResults = Tuple.Create(true, verifyMessages);
            // An empty DataId skips all checks and passes.
            if (recipeVerify.DataId != Guid.Empty)
            {
                //数据初始化赋值验证
                var listRecipeData = FenviDor.DAL.RecipeFunctionDAL.GetListRecipeDataById(recipeVerify.FormulaId);
                foreach (var item in listRecipeData)
                {
                    if (item.RecipeId == recipeVerify.DataId.ToString())
                    {
                        switch (recipeVerify.DataType)
                        {
                            // All integer-like types share one path: bounds are resolved first,
                            // then the stored text is parsed as decimal and compared.
                            case DataType.UInt16:
                            case DataType.Int16:
                            case DataType.UInt32:
                            case DataType.Int32:
                            case DataType.BCD16:
                            case DataType.BCD32:
                            case DataType.Hex16:
                            case DataType.Hex32:
                            case DataType.Binary16:
                            case DataType.Binary32:
                            case DataType.UInt64:
                            case DataType.Int64:
                                object MinValue;
                                object MaxValue;
                                // Start from the typed input bounds, which may be strings from
                                // InputMaxValue and InputMinValue.
                                object clientMaxValue = recipeVerify.MaxVariable;
                                object clientMinValue = recipeVerify.MinVariable;
                                if (recipeVerify.IsNumericalLimit)
                                {
                                    // With limits enabled, a bound whose type is
                                    // VariableType.Variable uses the digit-derived value, while a
                                    // constant bound keeps the typed text.
                                    if (recipeVerify.MaxVariableType == VariableType.Variable)
                                    {
                                        GetMinMaxValue(out MinValue, out MaxValue, recipeVerify.IntergerPlace, recipeVerify.DecimalPlace, recipeVerify.DataType);
                                        clientMaxValue = MaxValue;
                                    }
                                    if (recipeVerify.MinVariableType == VariableType.Variable)
                                    {

                                        GetMinMaxValue(out MinValue, out MaxValue, recipeVerify.IntergerPlace, recipeVerify.DecimalPlace, recipeVerify.DataType);
                                        clientMinValue = MinValue;
                                    }
                                }
                                else
                                {
                                    // With limits disabled, both bounds come from the digit
                                    // counts. For UInt16 with 4 integer and 0 decimal places that
                                    // is 0 to 9999, so a stored "12000" fails.
                                    GetMinMaxValue(out MinValue, out MaxValue, recipeVerify.IntergerPlace, recipeVerify.DecimalPlace, recipeVerify.DataType);
                                    clientMaxValue = MaxValue;
                                    clientMinValue = MinValue;
                                }
                                decimal tempValue;
                                // Any text that does not parse as a decimal fails with the
                                // data-type message below.
                                bool isDecimal = decimal.TryParse(item.Value, out tempValue);
                                decimal clientMaxUpperValue = default(decimal);
                                decimal clientMinLowerValue = default(decimal);
                                if (isDecimal)
                                {
                                    // The dot is searched for literally in the stored text.
                                    if (item.Value.Contains("."))
                                    {
                                        // Integer columns with no decimal places reject any value
                                        // containing a dot, for example "12.5".
                                        if (recipeVerify.DecimalPlace <= 0)
                                        {
                                            verifyMessages = string.Format(ICSharpCode.Core.StringParser.Parse("${res:Column_data.can.only.use.integers.please.re_enter.initialization}"), item.Name, item.Value);
                                            validationResults = Tuple.Create(false, verifyMessages);
                                            return validationResults;
                                        }
                                        // Counts digits after the first dot: "1.234" with
                                        // DecimalPlace 2 has 3 and fails.
                                        if (item.Value.Split('.')[1].Length > recipeVerify.DecimalPlace)
                                        {
                                            verifyMessages = string.Format(ICSharpCode.Core.StringParser.Parse("${res:Column.data.decimal.place.length.is.please.re-enter.initialization}"), item.Name, item.Value, recipeVerify.DecimalPlace);
                                            validationResults = Tuple.Create(false, verifyMessages);
                                            return validationResults;
                                        }
                                    }
                                    // If converting the upper bound throws, both bounds stay at
                                    // decimal 0; if only the lower bound throws, the upper is kept
                                    // and the lower stays 0. A null bound converts to 0 without
                                    // throwing.
                                    try
                                    {
                                        clientMaxUpperValue = Convert.ToDecimal(clientMaxValue);
                                        clientMinLowerValue = Convert.ToDecimal(clientMinValue);
                                    }
                                    catch (Exception)
                                    { }
                                    // The upper bound is checked before the lower one, so a value
                                    // outside both reports the upper-bound message.
                                    if (Convert.ToDecimal(tempValue) > clientMaxUpperValue)
                                    {
                                        verifyMessages = string.Format(ICSharpCode.Core.StringParser.Parse("${res:The.column.greater.is.upper.Cannot.initialization}"), item.Name, item.Value, clientMaxUpperValue);
                                        validationResults = Tuple.Create(false, verifyMessages);
                                        return validationResults;
                                    }
                                    if (Convert.ToDecimal(tempValue) < clientMinLowerValue)
                                    {
                                        verifyMessages = string.Format(ICSharpCode.Core.StringParser.Parse("${res:The.column.greater.is.Lowers.Cannot.initialization}"), item.Name, item.Value, clientMinLowerValue);
                                        validationResults = Tuple.Create(false, verifyMessages);
                                        return validationResults;
                                    }
                                }
                                else
                                {
                                    // Integer-path messages use the stored row's name, while the
                                    // float path below uses the name from the verify model.
                                    verifyMessages = string.Format(ICSharpCode.Core.StringParser.Parse("${res:The.column.name.data.type.is.Cannot.initialization}"), item.Name, recipeVerify.DataType, item.Value);
                                    validationResults = Tuple.Create(false, verifyMessages);
                                    return validationResults;
                                }
                                break;
                            case DataType.Single:
                            case DataType.Double:
                                object MinFloatValue;
                                object MaxFloatValue;
                                object clientMaxFloatValue = recipeVerify.MaxVariable;
                                object clientMinFloatValue = recipeVerify.MinVariable;
                                // Single and Double resolve their bounds the same way as the
                                // integer path, but GetMinMaxValue returns float or double bounds,
                                // for example plus or minus 9999.99 for 4 integer and 2 decimal
                                // places.
                                if (recipeVerify.IsNumericalLimit)
                                {
                                    if (recipeVerify.MaxVariableType == VariableType.Variable)
                                    {
                                        GetMinMaxValue(out MinFloatValue, out MaxFloatValue, recipeVerify.IntergerPlace, recipeVerify.DecimalPlace, recipeVerify.DataType);
                                        clientMaxFloatValue = MaxFloatValue;
                                    }
                                    if (recipeVerify.MinVariableType == VariableType.Variable)
                                    {

                                        GetMinMaxValue(out MinFloatValue, out MaxFloatValue, recipeVerify.IntergerPlace, recipeVerify.DecimalPlace, recipeVerify.DataType);
                                        clientMinFloatValue = MinFloatValue;
                                    }
                                }
                                else
                                {
                                    GetMinMaxValue(out MinFloatValue, out MaxFloatValue, recipeVerify.IntergerPlace, recipeVerify.DecimalPlace, recipeVerify.DataType);
                                    clientMaxFloatValue = MaxFloatValue;
                                    clientMinFloatValue = MinFloatValue;
                                }
                                decimal tempFloatValue;
                                bool isFloat = decimal.TryParse(item.Value, out tempFloatValue);
                                decimal clientMaxUpperFloatValue = default(decimal);
                                decimal clientMinLowerFloatValue = default(decimal);
                                if (isFloat)
                                {
                                    // Unlike the integer path, a dot is allowed even with
                                    // DecimalPlace 0 as long as no digit follows it; "5.0" with
                                    // DecimalPlace 0 fails, "5." passes.
                                    if (item.Value.Contains(".") && item.Value.Split('.')[1].Length > recipeVerify.DecimalPlace)
                                    {
                                        verifyMessages = string.Format(ICSharpCode.Core.StringParser.Parse("${res:Column.data.decimal.place.length.is.please.re-enter.initialization}"), recipeVerify.Name, item.Value, recipeVerify.DecimalPlace);
                                        validationResults = Tuple.Create(false, verifyMessages);
                                        return validationResults;
                                    }
                                    // The same swallowed conversion as the integer path applies:
                                    // an unconvertible bound leaves that bound, and possibly both,
                                    // at 0.
                                    try
                                    {
                                        clientMaxUpperFloatValue = Convert.ToDecimal(clientMaxFloatValue);
                                        clientMinLowerFloatValue = Convert.ToDecimal(clientMinFloatValue);
                                    }
                                    catch (Exception)
                                    { }
                                    if (Convert.ToDecimal(tempFloatValue) > clientMaxUpperFloatValue)
                                    {
                                        verifyMessages = string.Format(ICSharpCode.Core.StringParser.Parse("${res:The.column.greater.is.upper.Cannot.initialization}"), recipeVerify.Name, item.Value, clientMaxUpperFloatValue);
                                        validationResults = Tuple.Create(false, verifyMessages);
                                        return validationResults;
                                    }
                                    if (Convert.ToDecimal(tempFloatValue) < clientMinLowerFloatValue)
                                    {
                                        verifyMessages = string.Format(ICSharpCode.Core.StringParser.Parse("${res:The.column.greater.is.Lowers.Cannot.initialization}"), recipeVerify.Name, item.Value, clientMinLowerFloatValue);
                                        validationResults = Tuple.Create(false, verifyMessages);
                                        return validationResults;
                                    }
                                }
                                else
                                {
                                    verifyMessages = string.Format(ICSharpCode.Core.StringParser.Parse("${res:The.column.name.data.type.is.Cannot.initialization}"), recipeVerify.Name, recipeVerify.DataType, item.Value);
                                    validationResults = Tuple.Create(false, verifyMessages);
                                    return validationResults;
                                }
                                break;
                            case DataType.String:
                                // Empty or null strings always pass; otherwise the length is
                                // compared with the model's StringLength, so "abcd" fails when
                                // StringLength is 3.
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    if (item.Value.Length > recipeVerify.StringLength)
                                    {
                                        verifyMessages = string.Format(ICSharpCode.Core.StringParser.Parse("${res:The.column.StringLengthUppers.Cannot.initialization}"), recipeVerify.Name, item.Value, recipeVerify.StringLength);
                                        validationResults = Tuple.Create(false, verifyMessages);
                                        return validationResults;
                                    }
                                }
                                break;
                            case DataType.Bool:
                                bool isDate;
                                // bool.TryParse accepts only "true" or "false" (in any letter
                                // case); "1" or "yes" fails.
                                if (!bool.TryParse(item.Value, out isDate))
                                {
                                    verifyMessages = string.Format(ICSharpCode.Core.StringParser.Parse("${res:The.column.name.data.type.is.Cannot.initialization}"), recipeVerify.Name, recipeVerify.DataType, item.Value);
                                    validationResults = Tuple.Create(false, verifyMessages);
                                    return validationResults;
                                }
                                break;
                        }
                    }
                }

            }
            // Reached when no matching row failed, including when no row matched at all.
            return validationResults;
        }



        /// <summary>
        /// 配方数据转成Dto
        /// </summary>
        /// <param name="formulaDatas"></param>
        public static List<FormulaDataInfoDto> FormulaDataListTo(List<FormulaDataInfo> formulaDatas)
        {
            // Builds new DTOs rather than filling existing ones. Compared with Save, it does not
            // copy AddressName, group entries or IsExpanded, and does not recompute the address
            // unit count.
            var formulaDataInfoDtos = new List<FormulaDataInfoDto>();
            foreach (var formulaDataInfo in formulaDatas)
            {
                var formulaDataInfoDto = new FormulaDataInfoDto();
                formulaDataInfoDto.Name = formulaDataInfo.Name;
                formulaDataInfoDto.AdressNum = formulaDataInfo.AdressNum;
                formulaDataInfoDto.DataType = formulaDataInfo.DataType.ToDto();
                formulaDataInfoDto.StringLength = formulaDataInfo.StringLength;
                formulaDataInfoDto.GroupLength = formulaDataInfo.GroupLength;
                formulaDataInfoDto.IsDataGroup = formulaDataInfo.IsDataGroup;
                formulaDataInfoDto.GroupLength = formulaDataInfo.GroupLength;
                formulaDataInfoDto.Id = formulaDataInfo.Id;
                formulaDataInfoDto.Version = 2;
                if (formulaDataInfo.Address != null)
                {
                    // The DTO is brand new, so its Address is always null here and a fresh
                    // AddressInfoDto is created for the save.
                    if (formulaDataInfoDto.Address == null)
                    {
                        formulaDataInfoDto.Address = new FenviDor.Models.HMI.AddressInfoDto();
                    }
                    formulaDataInfo.Address.Save(formulaDataInfoDto.Address);
                }
                formulaDataInfoDto.IndexAddress = formulaDataInfo.IndexAddress;
                formulaDataInfoDto.IntergerPlace = formulaDataInfo.IntergerPlace;
                formulaDataInfoDto.DecimalPlace = formulaDataInfo.DecimalPlace;
                formulaDataInfoDto.IsLeadZero = formulaDataInfo.IsLeadZero;
                formulaDataInfoDto.DisContinNumber = formulaDataInfo.DisContinNumber;
                formulaDataInfoDto.IsEnterAddress = formulaDataInfo.IsEnterAddress;
                formulaDataInfoDto.MinLimit = formulaDataInfo.MinLimit.SaveTo();
                formulaDataInfoDto.MaxLimit = formulaDataInfo.MaxLimit.SaveTo();
                formulaDataInfoDto.InputMinValue = formulaDataInfo.InputMinValue;
                formulaDataInfoDto.InputMaxValue = formulaDataInfo.InputMaxValue;
                formulaDataInfoDto.SerialNumber = formulaDataInfo.SerialNumber;
                formulaDataInfoDto.UnionKey = formulaDataInfo.UnionKey;
                formulaDataInfoDto.MainAddress = formulaDataInfo.MainAddress;
                formulaDataInfoDto.RecipeAddress = formulaDataInfo.RecipeAddress;
                formulaDataInfoDto.AddressRawNumber = formulaDataInfo.AddressRawNumber;
                formulaDataInfoDto.Encoding = formulaDataInfo.Encoding.SaveTo();
                formulaDataInfoDto.RecipePath = formulaDataInfo.RecipePath;
                formulaDataInfoDto.IsNumericalLimit = formulaDataInfo.IsNumericalLimit;
                formulaDataInfoDtos.Add(formulaDataInfoDto);
            }

            return formulaDataInfoDtos;
        }

        /// <summary>
        /// 数据转成Dto
        /// </summary>
        /// <param name="item"></param>
        public static FormulaDataInfoDto FormulaDataToDto(FormulaDataInfo item)
        {
            // Single-item form of FormulaDataListTo, copying the same set of fields into a new
            // version-2 DTO.
            var formulaDataInfoDto = new FormulaDataInfoDto();
            formulaDataInfoDto.Name = item.Name;
            formulaDataInfoDto.AdressNum = item.AdressNum;
            formulaDataInfoDto.DataType = item.DataType.ToDto();
            formulaDataInfoDto.StringLength = item.StringLength;
            formulaDataInfoDto.GroupLength = item.GroupLength;
            formulaDataInfoDto.IsDataGroup = item.IsDataGroup;
            formulaDataInfoDto.GroupLength = item.GroupLength;
            formulaDataInfoDto.Id = item.Id;
            formulaDataInfoDto.Version = 2;
            if (item.Address != null)
            {
                if (formulaDataInfoDto.Address == null)
                {
                    formulaDataInfoDto.Address = new AddressInfoDto();
                }
                item.Address.Save(formulaDataInfoDto.Address);
            }
            formulaDataInfoDto.IndexAddress = item.IndexAddress;
            formulaDataInfoDto.IntergerPlace = item.IntergerPlace;
            formulaDataInfoDto.DecimalPlace = item.DecimalPlace;
            formulaDataInfoDto.IsLeadZero = item.IsLeadZero;
            formulaDataInfoDto.DisContinNumber = item.DisContinNumber;
            formulaDataInfoDto.IsEnterAddress = item.IsEnterAddress;
            formulaDataInfoDto.MinLimit = item.MinLimit.SaveTo();
            formulaDataInfoDto.MaxLimit = item.MaxLimit.SaveTo();
            formulaDataInfoDto.InputMinValue = item.InputMinValue;
            formulaDataInfoDto.InputMaxValue = item.InputMaxValue;
            formulaDataInfoDto.SerialNumber = item.SerialNumber;
            formulaDataInfoDto.UnionKey = item.UnionKey;
            formulaDataInfoDto.MainAddress = item.MainAddress;
            formulaDataInfoDto.RecipeAddress = item.RecipeAddress;
            formulaDataInfoDto.AddressRawNumber = item.AddressRawNumber;
            formulaDataInfoDto.Encoding = item.Encoding.SaveTo();
            formulaDataInfoDto.RecipePath = item.RecipePath;
            formulaDataInfoDto.IsNumericalLimit = item.IsNumericalLimit;

            return formulaDataInfoDto;
        }
        #region 获取最大最小值
        /// <summary>
        /// 获取最大最小值
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="integerValue">整数值</param>
        /// <param name="decimalValue">小数值</param>
        /// <param name="dataType">类型</param>
        public static void GetMinMaxValue(out object min, out object max, int integerValue, int decimalValue, DataType dataType)
        {
            // These defaults are what an unlisted type such as String or Bool gets: min 0 and max
            // 1.
            min = 0;
            max = 1;
            // The integer-type cases treat integer plus decimal places as one digit count; 4 and 2
            // give 6.
            var dataValue = integerValue + decimalValue;
            switch (dataType)
            {
                case DataType.BCD16:
                    // BCD bounds are limited by their all-nines maximum: a digit count of 3 gives
                    // 999, and 4 gives the full 9999.
                    max = (ushort)GetActualValue("9999", dataValue);
                    min = UInt16.MinValue;
                    break;
                case DataType.BCD32:
                    max = (uint)GetActualValue("99999999", dataValue);
                    min = UInt32.MinValue;
                    break;
                case DataType.Int16:
                    // GetActualValue drops the sign, so the minimum is negated here. A digit count
                    // of 5 gives -32768 to 32767, and 3 gives -999 to 999.
                    min = (short)(-GetActualValue(Int16.MinValue.ToString(), dataValue));
                    max = (short)GetActualValue(Int16.MaxValue.ToString(), dataValue);
                    break;
                case DataType.UInt16:
                    min = UInt16.MinValue;
                    max = (ushort)GetActualValue(UInt16.MaxValue.ToString(), dataValue);
                    break;
                case DataType.Int32:
                    min = (int)(-GetActualValue(Int32.MinValue.ToString(), dataValue));
                    max = (int)GetActualValue(Int32.MaxValue.ToString(), dataValue);
                    break;
                case DataType.UInt32:
                    min = UInt32.MinValue;
                    max = (uint)GetActualValue(UInt32.MaxValue.ToString(), dataValue);
                    break;
                case DataType.Hex16:
                    min = UInt32.MinValue;
                    // Hex and Binary bounds use only integerValue, not the combined digit count,
                    // and their minimum is a boxed uint 0.
                    max = GetHexValue(UInt16.MaxValue.ToString("X"), integerValue, "Hex");
                    break;
                case DataType.Hex32:
                    min = UInt32.MinValue;
                    // For Hex32, 8 digits gives the full 0xFFFFFFFF, and 2 digits gives 255.
                    max = GetHexValue(UInt32.MaxValue.ToString("X"), integerValue, "Hex");
                    break;
                case DataType.Binary16:
                    min = UInt32.MinValue;
                    // Binary bounds treat integerValue as a bit count: 16 for Binary16 gives
                    // 65535, and 8 gives 255.
                    max = GetHexValue(UInt16.MaxValue.ToString("X"), integerValue, "Bin");
                    break;
                case DataType.Binary32:
                    min = UInt32.MinValue;
                    max = GetHexValue(UInt32.MaxValue.ToString("X"), integerValue, "Bin");
                    break;
                case DataType.Single:
                    // Single is symmetric around zero: 4 integer and 2 decimal places give plus or
                    // minus 9999.99.
                    min = -GetSingleValue("1000000000", integerValue, decimalValue);
                    max = GetSingleValue("1000000000", integerValue, decimalValue);
                    break;
                case DataType.Double:
                    // Double uses a 20-digit reference, so 20 integer digits return plus or minus
                    // 10 to the power of 19 and fewer digits return a run of nines.
                    min = -GetDoubleValue("10000000000000000000", integerValue, decimalValue);
                    max = GetDoubleValue("10000000000000000000", integerValue, decimalValue);
                    break;
                case DataType.UInt64:
                    min = UInt64.MinValue;
                    max = (ulong)GetActualValue(UInt64.MaxValue.ToString(), dataValue);
                    break;
                case DataType.Int64:
                    // Int64 keeps the sign inside GetInt64Value: a digit count of 4 gives -9999 to
                    // 9999, and 19 gives the full range.
                    min = GetInt64Value(Int64.MinValue, dataValue);
                    max = GetInt64Value(Int64.MaxValue, dataValue);
                    break;
            }
        }
        #endregion
        #region 获取实际的值
        /// <summary>
        /// 获取实际的值
        /// </summary>
        /// <param name="value"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        private static double GetActualValue(string value, int count)
        {
            string doubleValue = string.Empty;
            // Digits are counted without a minus sign. When the count equals the requested digit
            // count, the value is returned without its sign. For "65535" with count 5 that is
            // 65535, and with count 4 it is 9999.
            var temp = value.Replace("-", "").Length;
            if (temp == count)
            {
                return Convert.ToDouble(value.Replace("-", ""));
            }
            // A count greater than the digit count, or a count of 0, leaves the string empty and
            // returns 0.0; for Int16 with 6 digits both bounds become 0.
            if (temp >= count)
            {
                for (int i = 0; i < count; i++)
                {
                    doubleValue += "9";
                }
            }
            if (!string.IsNullOrEmpty(doubleValue))
            {
                return Convert.ToDouble(doubleValue);
            }
            return 0.0;
        }

        /// <summary>
        /// 获取实际的值
        /// </summary>
        /// <param name="value"></param>
        /// <param name="intBit">整数位</param>
        /// <param name="type">类型</param>
        /// <returns></returns>
        private static uint GetHexValue(string value, int intBit, string type)
        {
            uint tempValue;
            int hexLength = value.Length;
            var tempMaxValue = string.Empty;
            if (type == "Hex")
            {
                // An exact digit match returns the full value: "FFFF" with 4 digits gives 65535.
                if (hexLength == intBit)
                {
                    tempValue = Convert.ToUInt32(value, 16);
                    return tempValue;
                }
                // Otherwise one F per requested digit: 2 digits give "FF", which is 255. A digit
                // count larger than the value's length also produces that many Fs.
                for (int i = 0; i < intBit; i++)
                {
                    tempMaxValue += "F";
                }
                tempValue = Convert.ToUInt32(tempMaxValue, 16);
                return tempValue;
            }
            if (type == "Bin")
            {
                // For binary, a bit count equal to four times the hex length returns the full
                // value: 16 bits for "FFFF".
                if ((hexLength * 4) == intBit)
                {
                    tempValue = Convert.ToUInt32(value, 16);
                    return tempValue;
                }
                // Otherwise one 1 per requested bit is parsed in base 2, so 8 bits give 255.
                for (int i = 0; i < intBit; i++)
                {
                    tempMaxValue += "1";
                }
                tempValue = Convert.ToUInt32(tempMaxValue, 2);
                return tempValue;
            }
            // Reached only for a type string other than "Hex" or "Bin", which this class never
            // passes; the value is parsed as binary digits.
            tempValue = Convert.ToUInt32(value, 2);
            return tempValue;
        }

        /// <summary>
        /// 获取实际的值
        /// </summary>
        /// <param name="value"></param>
        /// <param name="intBit">整数位</param>
        /// <param name="decBit">小数位</param>
        /// <returns></returns>
        private static float GetSingleValue(string value, int intBit, int decBit)
        {
            string singleValue = string.Empty;
            var temp = value.Replace("-", "").Length;
            // An exact integer-digit match returns the whole reference value and ignores decimal
            // places: 10 digits give 1000000000.
            if (temp == intBit)
            {
                return Convert.ToSingle(value);
            }
            // With more integer digits than the reference, no integer part is built, so 12 integer
            // and 2 decimal places yield ".99", which is 0.99.
            if (temp > intBit)
            {
                for (int i = 0; i < intBit; i++)
                {
                    singleValue += "9";
                }
            }
            // Decimal places add a fractional run of nines: 4 and 2 give "9999.99".
            if (decBit > 0)
            {
                singleValue += ".";
                for (int i = 0; i < decBit; i++)
                {
                    singleValue += "9";
                }
            }
            // With no integer and no decimal digits the result is 0.
            if (string.IsNullOrEmpty(singleValue))
            {
                return 0;
            }
            return Convert.ToSingle(singleValue);
        }
        /// <summary>
        /// 获取实际的值
        /// </summary>
        /// <param name="value"></param>
        /// <param name="intBit">整数位</param>
        /// <param name="decBit">小数位</param>
        /// <returns></returns>
        private static double GetDoubleValue(string value, int intBit, int decBit)
        {
            string doubleValue = string.Empty;
            var temp = value.Replace("-", "").Length;
            // Same construction as GetSingleValue over a 20-digit reference, returning a double; 3
            // integer and 1 decimal place give 999.9.
            if (temp == intBit)
            {
                return Convert.ToDouble(value);
            }
            if (temp > intBit)
            {
                for (int i = 0; i < intBit; i++)
                {
                    doubleValue += "9";
                }
            }
            if (decBit > 0)
            {
                doubleValue += ".";
                for (int i = 0; i < decBit; i++)
                {
                    doubleValue += "9";
                }
            }
            if (string.IsNullOrEmpty(doubleValue))
            {
                return 0;
            }
            return Convert.ToDouble(doubleValue);
        }
        /// <summary>
        /// 获取实际的值
        /// </summary>
        /// <param name="value"></param>
        /// <param name="count">整数位</param>
        /// <returns></returns>
        private static long GetInt64Value(long value, int count)
        {
            string doubleValue = string.Empty;
            var temp = value.ToString().Replace("-", "").Length;
            // The sign is ignored when counting, so for Int64.MinValue a count of 19 returns the
            // value itself.
            if (temp == count)
            {
                return value;
            }
            // A count of 0 enters this branch but adds no digits.
            if (temp >= count)
            {
                for (int i = 0; i < count; i++)
                {
                    doubleValue += "9";
                }
            }
            // An empty string (count 0, or more than 19 digits) returns 1 for both the minimum and
            // the maximum.
            if (string.IsNullOrEmpty(doubleValue))
            {
                return 1;
            }
            // The sign of the reference value is reapplied, so the minimum with 4 digits becomes
            // -9999.
            return Convert.ToInt64(doubleValue) * (value < 0 ? -1 : 1);
        }

        /// <summary>
        /// 设置地址所占有的字数量
        /// </summary>
        /// <param name="addressInfoDto"></param>
        /// <param name="dataTypeDto"></param>
        /// <returns></returns>
        private static Int32 SetAddressCount(FenviDor.Models.HMI.AddressInfoDto addressInfoDto,
            FenviDor.Models.HMI.DataTypeDto dataTypeDto)
        {
            // A missing address counts as one unit.
            if (addressInfoDto == null)
            {
                return 1;
            }
            var address = addressInfoDto.ToNewAddress();
            int addrWidth = 1;
            // Bit and Byte widths count as 1, Word as 2 and DWord as 4; any other width keeps 1.
            switch (address.Raw.AddressWidth.Value)
            {
                case FenviDor.Hmi.Address.AddressWidthTypeDto.Bit:
                    addrWidth = 1;
                    break;
                case FenviDor.Hmi.Address.AddressWidthTypeDto.Byte:

                    addrWidth = 1;
                    break;
                case FenviDor.Hmi.Address.AddressWidthTypeDto.Word:
                    addrWidth = 2;
                    break;
                case FenviDor.Hmi.Address.AddressWidthTypeDto.DWord:
                    addrWidth = 4;
                    break;
            }
            // Each data type is given a size in the same units, 1, 2 or 4; DateTime and any type
            // not listed keep 1.
            int dataTypeMemory = 1;
            switch (dataTypeDto)
            {
                case FenviDor.Models.HMI.DataTypeDto.UInt16:
                case FenviDor.Models.HMI.DataTypeDto.Int16:
                case FenviDor.Models.HMI.DataTypeDto.Int64:
                case FenviDor.Models.HMI.DataTypeDto.Hex16:
                case FenviDor.Models.HMI.DataTypeDto.Binary16:
                    dataTypeMemory = 1;
                    break;

                case FenviDor.Models.HMI.DataTypeDto.UInt32:
                case FenviDor.Models.HMI.DataTypeDto.Int32:
                case FenviDor.Models.HMI.DataTypeDto.UInt64:
                case FenviDor.Models.HMI.DataTypeDto.Real:
                case FenviDor.Models.HMI.DataTypeDto.Hex32:
                case FenviDor.Models.HMI.DataTypeDto.Binary32:
                    dataTypeMemory = 2;
                    break;
                case FenviDor.Models.HMI.DataTypeDto.LReal:
                case FenviDor.Models.HMI.DataTypeDto.ULLong:
                case FenviDor.Models.HMI.DataTypeDto.LLong:
                    dataTypeMemory = 4;
                    break;
                case FenviDor.Models.HMI.DataTypeDto.DateTime:
                    break;

            }
            // Rounds the division up: size 2 on width 4 gives 0 remainder 2, so 1; size 4 on width
            // 2 gives 2; size 2 on width 1 gives 2.
            if (dataTypeMemory % addrWidth != 0)
            {
                return dataTypeMemory / addrWidth + 1;
            }
            return dataTypeMemory / addrWidth;
        }
        #endregion


        /// <summary>
        /// Carries one column's or group entry's settings into RecipeVerify, so columns and group
        /// entries are checked by the same code.
        /// </summary>
        public class RecipeVerifyModel
        {
            /// <summary>
            /// 整数位
            /// </summary>
            public int IntergerPlace { get; set; }

            /// <summary>
            /// 小数位
            /// </summary>
            public int DecimalPlace { get; set; }

            /// <summary>
            /// 配方Id
            /// </summary>
            public string FormulaId { get; set; }

            /// <summary>
            /// 数据Id
            /// </summary>
            public Guid DataId { get; set; }

            /// <summary>
            /// 数据项名称
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// 数据类型
            /// </summary>
            public DataType DataType { get; set; }

            /// <summary>
            /// 是否依据数据类型验证
            /// </summary>
            public bool IsNumericalLimit { get; set; }

            /// <summary>
            /// 数据上限类型
            /// </summary>
            public VariableType MaxVariableType { get; set; }

            /// <summary>
            /// 数据上限
            /// </summary>
            public object MaxVariable { get; set; }

            /// <summary>
            /// 数据下限类型
            /// </summary>
            public VariableType MinVariableType { get; set; }

            /// <summary>
            /// 数据下限
            /// </summary>
            public object MinVariable { get; set; }

            /// <summary>
            /// 数据长度
            /// </summary>
            public int StringLength { get; set; }
        }
    }
}
