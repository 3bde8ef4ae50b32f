/*
 * Models a character-type address mark: a child AddressInfo, Unicode and byte-exchange flags, and
 * a character count, loaded from and saved to CharAddressInfoDto. New and fetched instances come
 * through the CSLA data portal into Child_Create or Child_Fetch, which both build the child
 * address with its data type hidden; Save writes the same values back into a DTO. Whenever the
 * count, the Unicode flag or the child's device or address type changes, the number of words on
 * the child address is recomputed from the character count. A business rule reports an error while
 * the child's abbreviation is empty.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Model;
using FenviDor.Reference;
using ICSharpCode.Core;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// 字符地址信息类
    /// </summary>
    [Serializable]
    public class CharAddressInfo : XmlModelBase<CharAddressInfo>, ICharAddressModel
    {
        #region Fields

        /// <summary>
        /// 地址信息
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> AddressInfoProperty =
            RegisterProperty<AddressInfo>(
                c => c.AddressInfo, RelationshipTypes.Child);

        /// <summary>
        /// 是否为UNICODE
        /// </summary>
        public static readonly PropertyInfo<bool> IsUnicodeProperty =
            RegisterProperty<bool>(c => c.IsUnicode);

        /// <summary>
        /// 是否国标高低位交换
        /// </summary>
        public static readonly PropertyInfo<bool> IsGbHighLowExchangeProperty =
            RegisterProperty<bool>(c => c.IsGbHighLowExchange);

        /// <summary>
        /// 是否高低字节交换并且高位在前
        /// </summary>
        public static readonly PropertyInfo<bool> IsHighLowExchangeProperty =
            RegisterProperty<bool>(c => c.IsHighLowExchange);

        /// <summary>
        /// 地址标记的字符个数保存
        /// </summary>
        public static readonly PropertyInfo<int> WordCountProperty =
            RegisterProperty<int>(c => c.WordCount);

        #endregion Fields

        #region Public Properties

        /// <summary>
        /// 地址标记数据类型
        /// </summary>
        [NotNull]
        public AddressInfo AddressInfo
        {
            get
            {
                return GetProperty(AddressInfoProperty);
            }

            // The setter is private, so the child address is only replaced during create and
            // fetch; LoadProperty stores it without running rules or change handling.
            private set
            {
                LoadProperty(AddressInfoProperty, value);
            }
        }

        /// <summary>
        /// 是否Unicode标记数据
        /// </summary>
        public bool IsUnicode
        {
            get
            {
                return GetProperty(IsUnicodeProperty);
            }

            set
            {
                SetProperty(IsUnicodeProperty, value);
            }
        }

        /// <summary>
        /// 是否国标高低位交换
        /// </summary>
        public bool IsGbHighLowExchange
        {
            get
            {
                return GetProperty(IsGbHighLowExchangeProperty);
            }

            set
            {
                SetProperty(IsGbHighLowExchangeProperty, value);
            }
        }

        /// <summary>
        /// 是否高低字节交换并且高位在前
        /// </summary>
        public bool IsHighLowExchange
        {
            get
            {
                return GetProperty(IsHighLowExchangeProperty);
            }

            set
            {
                SetProperty(IsHighLowExchangeProperty, value);
            }
        }

        /// <summary>
        /// 地址标记数据类型的字符个数保存
        /// </summary>
        public int WordCount
        {
            get
            {
                return GetProperty(WordCountProperty);
            }

            set
            {
                SetProperty(WordCountProperty, value);
            }
        }

        #endregion Public Properties

        /// <summary>
        /// 初始化引用属性
        /// </summary>
        /// <param name="referenceRelations">引用关系的集合</param>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            // The base relations are kept, and the child address is added as an Address-type
            // reference relation next to them.
            base.InitializeReferenceRelations(referenceRelations);

            referenceRelations.Add(new ReferenceRelationInfo(
                AddressInfoProperty,
                Hmi.Reference.ReferenceTypes.Address));
        }

        /// <summary>
        /// 增加BusinessRule
        /// </summary>
        protected override void AddBusinessRules()
        {
            // The empty-abbreviation check on AddressInfoProperty is the only rule this class
            // attaches.
            AddAddressRule();
        }

        /// <summary>
        /// 当属性已经改变，更新通知
        /// </summary>
        /// <param name="property">IPropertyInfo </param>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            // The base handling runs first, and the dependent updates below follow it.
            base.PropertyHasChanged(property);
            if (property == WordCountProperty || property == IsUnicodeProperty)
            {
                // The word count is recomputed before the exchange flags are cleared. When Unicode
                // is switched on, this sends the unchanged character count to the child.
                RefresheWordCount();
            }

            // Switching Unicode on clears both byte-exchange flags. Their setters re-enter this
            // method, but neither property matches a check here, so the recursion stops after one
            // level. Switching Unicode off leaves the flags as they are.
            if (property == IsUnicodeProperty && IsUnicode)
            {
                IsGbHighLowExchange = false;
                IsHighLowExchange = false;
            }
        }

        /// <summary>
        /// 根据IsUnicode或者AddressInfo属性变化去更新WordCount的值
        /// </summary>
        private void RefresheWordCount()
        {
            if (IsUnicode)
            {
                // In Unicode mode the character count is passed to the child unchanged, so 5 stays
                // 5.
                AddressInfo.SetWordCount(WordCount);
            }
            else
            {
                // Otherwise the count is halved and rounded up. WordCount 5 gives 5 / 2 = 2, and
                // the remainder of 1 raises it to 3. WordCount 4 gives 2, and 0 gives 0.
                int count = WordCount / 2;

                if (WordCount % 2 != 0)
                {
                    count++;
                }

                AddressInfo.SetWordCount(count);
            }
        }

        /// <summary>
        /// OnChildChanged
        /// </summary>
        /// <param name="e">ChildChangedEventArgs args</param>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // Changes from any other kind of child make the cast yield null and are only passed on
            // to the base.
            AddressInfo addressInfo = e.ChildObject as AddressInfo;

            if (addressInfo != null)
            {
                // Only the instance currently held in AddressInfo triggers the updates below.
                if (addressInfo == AddressInfo)
                {
                    // The address rule reads the abbreviation, so it runs again when that changes.
                    if (e.PropertyChangedArgs.PropertyName == AddressInfo.AbbreviationProperty.Name)
                    {
                        BusinessRules.CheckRules(AddressInfoProperty);
                    }

                    // IsValid is raised on every change of the own address, so bindings re-read
                    // this object's validity after the child changes.
                    OnPropertyChanged("IsValid");

                    if (e.PropertyChangedArgs.PropertyName == AddressInfo.DeviceIdProperty.Name
                        || e.PropertyChangedArgs.PropertyName == AddressInfo.AddressTypeProperty.Name)
                    {
                        // After a device or address type change, the word count derived from
                        // WordCount and IsUnicode is sent to the child again.
                        RefresheWordCount();
                    }
                }
            }

            // The base is called last, so the change still travels on to the parent after the
            // local updates.
            base.OnChildChanged(e);
        }

        /// <summary>
        /// 增加数据类型约束
        /// </summary>
        /// <remarks>
        /// 例如: {1H} 该字符类型只能是无名称地址，如果不是将提示
        /// </remarks>
        private void AddAddressRule()
        {
            var rule = new Lambda(
                AddressInfoProperty,
                t =>
                {
                    // The rule receives its target untyped. Any target that is not a
                    // CharAddressInfo passes without error.
                    var charAddressInfo = t.Target as CharAddressInfo;

                    // The rule fails only when the address has an empty abbreviation.
                    if (charAddressInfo != null && charAddressInfo.AddressInfo.Abbreviation == string.Empty)
                    {
                        // The error text is resolved from a resource key through StringParser.
                        t.AddErrorResult(
                            StringParser.Parse("${res:FenviDor.Models.HMI.AddressInfo_AddressReferenceIsRequired}"));
                    }
                });
            BusinessRules.AddRule(rule);
        }

        #region CreateAsChild

        /// <summary>
        /// 创建CharAddressInfo类的新实例作为另一个字类型的新对象
        /// </summary>
        /// <returns>CharAddressInfo类的新实例作为另一个字类型的新对象</returns>
        /// <remarks>
        /// This method will be called by the parent object
        /// </remarks>
        public static CharAddressInfo CreateAsChild()
        {
            // DataPortal.CreateChild builds a new instance and runs Child_Create on it.
            return DataPortal.CreateChild<CharAddressInfo>();
        }

        /// <summary>
        /// 子对象的实体内创建对象
        /// </summary>
        protected override void Child_Create()
        {
            // Inside BypassPropertyChecks the setters neither run rules nor raise
            // PropertyHasChanged. So setting WordCount = 1 here does not push a recomputed word
            // count to the new address.
            using (BypassPropertyChecks)
            {
                // The default child is the word address returned by AddressInfoDto.GetWordAddress.
                AddressInfo = AddressInfo.CreateAsChild(AddressInfoDto.GetWordAddress());
                // The child's data type is hidden on both the create and the fetch path.
                AddressInfo.DataTypeIsVisible = false;
                WordCount = 1;
            }

            // The base create runs only after the defaults are in place, so anything it does sees
            // the finished object.
            base.Child_Create();
        }

        #endregion CreateAsChild

        #region Fetch

        /// <summary>
        /// Fetch as Child
        /// </summary>
        /// <param name="charAddressInfoDto">Dto字符地址数据</param>
        /// <returns>CharAddressInfo类的新实例作为另一个字类型的新对象</returns>
        /// <remarks>
        /// This method will be called by the parent object when retrieving its child data.
        /// </remarks>
        public static CharAddressInfo FetchAsChild(CharAddressInfoDto charAddressInfoDto)
        {
            // DataPortal.FetchChild hands the DTO to Child_Fetch on a new instance.
            return DataPortal.FetchChild<CharAddressInfo>(charAddressInfoDto);
        }

        /// <summary>
        /// 子对象的实体内创建对象
        /// 重载是在从数据库读取数据时被调用的
        /// </summary>
        /// <param name="charAddressInfoDto">Dto字符地址数据</param>
        [UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch(CharAddressInfoDto charAddressInfoDto)
        {
            // A null DTO is rejected before any property is touched.
            if (charAddressInfoDto == null)
            {
                throw new ArgumentNullException("CharAddressInfoDto");
            }

            using (BypassPropertyChecks)
            {
                // A DTO without an address falls back to the same word address as Child_Create, so
                // fetch always yields a child address.
                if (charAddressInfoDto.AddressInfo != null)
                {
                    AddressInfo = AddressInfo.FetchAsChild(charAddressInfoDto.AddressInfo);
                }
                else
                {
                    AddressInfo = AddressInfo.CreateAsChild(AddressInfoDto.GetWordAddress());
                }

                AddressInfo.DataTypeIsVisible = false;
                // These values are copied under bypass, so IsUnicode = true here does not clear
                // the exchange flags read next. Stored flag combinations are kept exactly as
                // saved.
                IsUnicode = charAddressInfoDto.IsUnicode;
                IsGbHighLowExchange = charAddressInfoDto.IsGbHighLowExchange;
                IsHighLowExchange = charAddressInfoDto.IsHighLowExchange;
                WordCount = charAddressInfoDto.WordCount;
            }

            // OnFetched is called once every value is loaded and the bypass block has ended.
            OnFetched();
        }

        #endregion Fetch

        #region Save

        /// <summary>
        /// Save
        /// </summary>
        /// <param name="charAddressInfoDto">Dto字符地址数据</param>
        public void Save(CharAddressInfoDto charAddressInfoDto)
        {
            if (charAddressInfoDto == null)
            {
                throw new ArgumentNullException("CharAddressInfoDto");
            }

            // A missing nested DTO is created so the child address has a target to save into. The
            // other DTO fields are simply overwritten.
            if (charAddressInfoDto.AddressInfo == null)
            {
                charAddressInfoDto.AddressInfo = new AddressInfoDto();
            }

            AddressInfo.Save(charAddressInfoDto.AddressInfo);
            charAddressInfoDto.IsUnicode = IsUnicode;
            charAddressInfoDto.IsGbHighLowExchange = IsGbHighLowExchange;
            charAddressInfoDto.IsHighLowExchange = IsHighLowExchange;
            charAddressInfoDto.WordCount = WordCount;
        }
        #endregion Save

        /// <summary>
        /// This explicit interface member exposes the same child address as IWritableAddress to
        /// ICharAddressModel callers.
        /// </summary>
        IWritableAddress ICharAddressModel.AddressInfo
        {
            get { return AddressInfo; }
        }
    }
}
