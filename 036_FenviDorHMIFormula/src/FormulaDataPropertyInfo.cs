/*
 * Holds the variable settings of one recipe as a CSLA child object: a list of recipe data items,
 * the command operation address, the recipe name, several flags and an initial validation result.
 * Child_Create builds defaults, Child_Fetch copies values in from a FormulaDataPropertyInfoDto,
 * and Save copies them back out to a DTO the caller supplies, stamping version 10. Child_Fetch
 * forces init enabled for DTOs older than version 10, so the version Save writes decides how later
 * loads treat that flag. The command address has its recipe-device display turned off on create,
 * fetch, save and child change, and its data-type and word-count displays hidden on create and
 * fetch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Formula;
using FenviDor.Models.HMI;
using FenviDor.Model;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Collections;

namespace FenviDor.HMI.Formula
{
    /// <summary>
    /// 配方变量基础信息
    /// </summary>
    [Serializable]
    public class FormulaDataPropertyInfo : XmlModelBase<FormulaDataPropertyInfo>, IFormulaDataPropertyModel
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        private FormulaDataPropertyInfo()
        { }

        #region 属性: 初始校验

        /// <summary>
        /// 初始校验: 元祖中item1表示是否合法, item2表示错误信息
        /// </summary>
        public static readonly PropertyInfo<Tuple<bool, string>> InitValidationProperty =
            RegisterProperty<Tuple<bool, string>>(c => c.InitValidation);

        /// <summary>
        /// 初始校验: 元祖中item1表示是否合法, item2表示错误信息
        /// </summary>
        public Tuple<bool, string> InitValidation
        {
            get { return GetProperty(InitValidationProperty); }
            set { SetProperty(InitValidationProperty, value); }
        }
        #endregion

        #region 属性: 版本

        /// <summary>
        /// 版本
        /// </summary>
        public static readonly PropertyInfo<int> VersionProperty =
            RegisterProperty<int>(c => c.Version);

        /// <summary>
        /// 版本
        /// </summary>
        public int Version
        {
            // Save overwrites this with 10 before copying it to the DTO; Child_Fetch only reads
            // the DTO's version to decide the IsInitEnabled upgrade and never stores it here.
            get { return GetProperty(VersionProperty); }
            set { SetProperty(VersionProperty, value); }
        }

        #endregion

        #region 属性: 启用初始化

        /// <summary>
        /// 初始化数据文件
        /// </summary>
        public static readonly PropertyInfo<bool> IsInitEnabledProperty =
            RegisterProperty<bool>(c => c.IsInitEnabled);

        /// <summary>
        /// 初始化数据文件
        /// </summary>
        public bool IsInitEnabled
        {
            // Set to true on create, and a fetched DTO whose Version is below 10 is forced to true
            // before being copied here.
            get { return GetProperty(IsInitEnabledProperty); }
            set { SetProperty(IsInitEnabledProperty, value); }
        }

        #endregion

        #region 属性: 显示配方名变量

        /// <summary>
        /// 显示配方名变量
        /// </summary>
        public static readonly PropertyInfo<bool> isRecipeNameShowProperty =
            RegisterProperty<bool>(c => c.IsSetRecipeName);

        /// <summary>
        /// 显示配方名变量
        /// </summary>
        public bool IsSetRecipeName
        {
            // Copied straight to and from the DTO's IsSetRecipeName; it is not set on create, so a
            // new object starts with the default false.
            get { return GetProperty(isRecipeNameShowProperty); }
            set { SetProperty(isRecipeNameShowProperty, value); }
        }

        #endregion

        #region 属性: 指令操作变量

        /// <summary>
        /// 指令操作变量
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> CommandOperationAddressProperty =
            RegisterProperty<AddressInfo>(c => c.CommandOperationAddress, RelationshipTypes.Child);
        /// <summary>
        /// 指令操作变量
        /// </summary>
        public AddressInfo CommandOperationAddress
        {
            // Registered as a child relationship, so edits inside the address reach OnChildChanged
            // below, which turns its recipe-device display off again.
            get { return GetProperty(CommandOperationAddressProperty); }
            set { SetProperty(CommandOperationAddressProperty, value); }
        }

        #endregion

        #region 属性: 配方的非连续位置数量

        /// <summary>
        /// 配方的非连续位置数量
        /// </summary>
        public static readonly PropertyInfo<int> DisContinNumberRecipeProperty =
            RegisterProperty<int>(c => c.DisContinNumber);
        /// <summary>
        /// 配方的非连续位置数量
        /// </summary>
        public int DisContinNumber
        {
            // Set to 0 on create and copied unchanged on fetch and save; no range is enforced
            // here.
            get { return GetProperty(DisContinNumberRecipeProperty); }
            set { SetProperty(DisContinNumberRecipeProperty, value); }
        }

        #endregion

        #region 属性: 是否为配方

        public static readonly PropertyInfo<bool> IsRecipeProperty =
            RegisterProperty<bool>(c => c.IsRecipe);

        /// <summary>
        /// Set true on create and read from the DTO on fetch, but Save sets it back to true before
        /// writing, so a saved DTO carries true.
        /// </summary>
        public bool IsRecipe
        {
            get { return GetProperty(IsRecipeProperty); }
            set { SetProperty(IsRecipeProperty, value); }
        }

        #endregion

        #region 属性: 配方老数据是否可见

        public static readonly PropertyInfo<bool> OldDataVisiblityProperty =
            RegisterProperty<bool>(c => c.OldDataVisiblity);


        /// <summary>
        /// 配方老数据是否可见
        /// </summary>
        public bool OldDataVisiblity
        {
            // Not set on create, so it starts as false; fetch and save copy it unchanged.
            get { return GetProperty(OldDataVisiblityProperty); }
            set { SetProperty(OldDataVisiblityProperty, value); }
        }

        #endregion

        #region 属性: 配方变量集合

        /// <summary>
        /// 配方变量集合
        /// </summary>
        public static readonly PropertyInfo<FormulaDataInfoCollection> FormulaDataInfosProperty =
            RegisterProperty<FormulaDataInfoCollection>(c => c.FormulaDataInfos, RelationshipTypes.Child);
        /// <summary>
        /// 配方变量集合
        /// </summary>
        public FormulaDataInfoCollection FormulaDataInfos
        {
            get { return GetProperty(FormulaDataInfosProperty); }
            set { SetProperty(FormulaDataInfosProperty, value); }
        }


        /// <summary>
        /// Interface view of the same collection: the getter hands out the concrete collection, and
        /// the setter refills it instead of swapping the instance, except that null sets the
        /// property to null.
        /// </summary>
        IEnumerable<IFormulaDataModel> IFormulaDataPropertyModel.FormulaDataInfos
        {
            get
            {
                return FormulaDataInfos;
            }
            set
            {
                if (value == null)
                {
                    FormulaDataInfos = null;
                    return;
                }

                // The sequence is copied first, since it may be built from this collection.
                var items = value.ToList();

                // Clear and refill keeps the existing child collection instance; a missing
                // collection is created first.
                if (FormulaDataInfos == null)
                {
                    FormulaDataInfos = FormulaDataInfoCollection.CreateAsChild();
                }
                FormulaDataInfos.Clear();

                items.ForEach(item =>
                {
                    // The as cast turns any item that is not a FormulaDataInfo into null before it
                    // is added.
                    FormulaDataInfos.Add(item as FormulaDataInfo);
                });
            }
        }

        #endregion

        #region 属性:配方名称

        public static readonly PropertyInfo<string> FormulaNameProperty =
            RegisterProperty<string>(c => c.FormulaName);


        /// <summary>
        /// 配方名称
        /// </summary>
        public string FormulaName
        {
            // FormulaInfo copies its NormalInfo name into this whenever that child changes, so it
            // follows the recipe's general name.
            get { return GetProperty(FormulaNameProperty); }
            set { SetProperty(FormulaNameProperty, value); }
        }

        #endregion

        public static FormulaDataPropertyInfo CreateAsChild()
        {
            // Runs Child_Create below through the CSLA data portal as a child object.
            return DataPortal.CreateChild<FormulaDataPropertyInfo>();
        }

        protected override void Child_Create()
        {
            // BypassPropertyChecks lets SetProperty assign the defaults without authorization and
            // rule checks running for each one.
            using (BypassPropertyChecks)
            {
                // A new instance starts with exactly one default data item, not an empty list.
                FormulaDataInfos = FormulaDataInfoCollection.CreateAsChild();
                var formulaData = FormulaDataInfo.CreateAsChild();
                FormulaDataInfos.Add(formulaData);

                #region 添加非连续位置的默认数量

                DisContinNumber = 0;
                #endregion

                #region 添加指令操作变量

                // The new address gets the same hidden display flags that Child_Fetch applies to a
                // fetched one.
                CommandOperationAddress = AddressInfo.CreateAsChild();
                CommandOperationAddress.ShowRecipeDevice = false;

                CommandOperationAddress.ShowRecipeDevice = false;
                CommandOperationAddress.DataTypeIsVisible = false;
                CommandOperationAddress.WordCountIsVisible = false;

                #endregion

                IsInitEnabled = true;
                IsRecipe = true;
                // A passing result with an empty message, so the rule in InitValidationRule
                // reports no error for a new object.
                InitValidation = Tuple.Create(true, string.Empty);
            }
            base.Child_Create();
        }

        public static FormulaDataPropertyInfo FetchAsChild(FormulaDataPropertyInfoDto formulaDataPropertyInfoDto)
        {
            // Runs Child_Fetch through the data portal; a null DTO makes Child_Fetch throw
            // ArgumentNullException.
            return DataPortal.FetchChild<FormulaDataPropertyInfo>(formulaDataPropertyInfoDto);
        }

        [Obfuscation]
        private void Child_Fetch(FormulaDataPropertyInfoDto formulaDataPropertyInfoDto)
        {
            if (formulaDataPropertyInfoDto == null)
            {
                throw new ArgumentNullException("formulaDataPropertyInfoDto");
            }

            using (BypassPropertyChecks)
            {
                // Upgrade step that changes the DTO itself, so the caller's DTO also sees the new
                // value. Example: Version 9 with IsInitEnabled false loads as true; Version 10
                // with false stays false.
                if (formulaDataPropertyInfoDto.Version < 10)
                {
                    formulaDataPropertyInfoDto.IsInitEnabled = true;
                }

                // When the DTO has no item list the collection is not assigned, so
                // FormulaDataInfos keeps whatever it held, which is null on a freshly fetched
                // object.
                if (formulaDataPropertyInfoDto.FormulaDataInfos != null)
                {
                    FormulaDataInfos = FormulaDataInfoCollection.FetchAsChild(formulaDataPropertyInfoDto.FormulaDataInfos);
                }

                FormulaName = formulaDataPropertyInfoDto.FormulaName;

                #region 是否为配方

                IsRecipe = formulaDataPropertyInfoDto.IsRecipe;

                #endregion

                #region 是否为配方老数据可见
                OldDataVisiblity = formulaDataPropertyInfoDto.OldDataVisiblity;
                #endregion

                #region 非连续性位置的数量
                DisContinNumber = formulaDataPropertyInfoDto.DisContinNumber;
                #endregion

                #region 禁止位域

                // A missing command address is replaced by a new default one, so after fetch
                // CommandOperationAddress is not null.
                if (formulaDataPropertyInfoDto.CommandOperationAddress == null)
                {
                    CommandOperationAddress = AddressInfo.CreateAsChild();
                    CommandOperationAddress.ShowRecipeDevice = false;
                    CommandOperationAddress.DataTypeIsVisible = false;
                    CommandOperationAddress.WordCountIsVisible = false;
                }
                else
                {
                    // The stored data type is overwritten with Int in the DTO before the address
                    // is fetched, whatever value it held.
                    formulaDataPropertyInfoDto.CommandOperationAddress.DataType = DataTypeDto.Int;
                    CommandOperationAddress =
                        AddressInfo.FetchAsChild(formulaDataPropertyInfoDto.CommandOperationAddress);
                    CommandOperationAddress.ShowRecipeDevice = false;
                    CommandOperationAddress.DataTypeIsVisible = false;
                    CommandOperationAddress.WordCountIsVisible = false;
                }


                #endregion

                IsSetRecipeName = formulaDataPropertyInfoDto.IsSetRecipeName;

                IsInitEnabled = formulaDataPropertyInfoDto.IsInitEnabled;

                // A null pair in the DTO is filled with a passing, message-free result, both in
                // the DTO and here, so the validation rule has a pair to read.
                if (formulaDataPropertyInfoDto.InitValidation == null)
                {
                    formulaDataPropertyInfoDto.InitValidation = Tuple.Create(true, string.Empty);
                }
                InitValidation = formulaDataPropertyInfoDto.InitValidation;
            }
        }

        /// <summary>
        /// Fills an existing DTO in place; the item list and address DTOs are created only when
        /// missing. A null DTO throws ArgumentNullException.
        /// </summary>
        public void Save(FormulaDataPropertyInfoDto formulaDataPropertyInfoDto)
        {
            if (formulaDataPropertyInfoDto == null)
            {
                throw new ArgumentNullException("formulaDataPropertyInfoDto");
            }

            // Without an item collection on this object, the DTO's list is left as it was.
            if (FormulaDataInfos != null)
            {
                if (formulaDataPropertyInfoDto.FormulaDataInfos == null)
                {
                    formulaDataPropertyInfoDto.FormulaDataInfos =
                        new List<FormulaDataInfoDto>(FormulaDataInfos.Count);
                }
                FormulaDataInfos.Save(formulaDataPropertyInfoDto.FormulaDataInfos);
            }

            formulaDataPropertyInfoDto.FormulaName = FormulaName;

            #region 配方标识

            // IsRecipe is reset to true on this object as part of saving, so the DTO gets true
            // whatever the property held before.
            IsRecipe = true;
            formulaDataPropertyInfoDto.IsRecipe = IsRecipe;

            #endregion

            #region 配方老数据可见性
            formulaDataPropertyInfoDto.OldDataVisiblity = OldDataVisiblity;
            #endregion

            #region 配方非连续性的数据数目
            formulaDataPropertyInfoDto.DisContinNumber = DisContinNumber;
            #endregion

            #region 禁用位域
            if (CommandOperationAddress != null)
            {
                if (formulaDataPropertyInfoDto.CommandOperationAddress == null)
                {
                    formulaDataPropertyInfoDto.CommandOperationAddress = new AddressInfoDto();
                }
                // The recipe-device display is turned off again before the address writes itself
                // to the DTO.
                CommandOperationAddress.ShowRecipeDevice = false;
                CommandOperationAddress.Save(formulaDataPropertyInfoDto.CommandOperationAddress);

            }


            #endregion
            formulaDataPropertyInfoDto.IsSetRecipeName = IsSetRecipeName;

            formulaDataPropertyInfoDto.IsInitEnabled = IsInitEnabled;

            // Tuple is a reference type, so the DTO and this object end up holding the same pair
            // instance.
            formulaDataPropertyInfoDto.InitValidation = InitValidation;

            // Version 10 puts the DTO past the upgrade in Child_Fetch, so the next load keeps the
            // stored IsInitEnabled instead of forcing true.
            Version = 10;
            formulaDataPropertyInfoDto.Version = Version;
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            // Only a change raised by the command address itself gets extra handling here; changes
            // from the item collection go to the base handler alone.
            if (e.ChildObject == CommandOperationAddress)
            {
                CommandOperationAddress.ShowRecipeDevice = false;
                CheckRulesAndNotifyChanged(CommandOperationAddressProperty);
            }
        }

        protected override void OnPropertyChanged(IPropertyInfo propertyInfo)
        {
            base.OnPropertyChanged(propertyInfo);
        }

        protected override void AddBusinessRules()
        {
            #region 添加 初始化 校验规则

            InitValidationRule();

            #endregion

            base.AddBusinessRules();
        }

        #region 属性: 初始校验 => 校验规则

        private void InitValidationRule()
        {
            // The rule only reads the stored pair: an error is added when Item1 is false and Item2
            // has text, using Item2 as the message. Example: (false, "x") breaks the rule, while
            // (false, "") and (true, "x") do not.
            BusinessRules.AddRule(new Lambda(InitValidationProperty, t =>
            {
                var target = (t.Target as FormulaDataPropertyInfo);
                if (!target.InitValidation.Item1 && !string.IsNullOrEmpty(target.InitValidation.Item2))
                {
                    t.AddErrorResult(target.InitValidation.Item2);
                }
            }));
        }

        #endregion
        /// <summary>
        /// Gives the command address out as IWritableAddress; the value is null only while the
        /// address is unset.
        /// </summary>
        public IWritableAddress ICommandOperationAddress
        {
            get
            {
                return CommandOperationAddress;
            }
        }
    }
}
