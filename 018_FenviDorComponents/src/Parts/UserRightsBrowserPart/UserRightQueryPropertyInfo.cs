/*
 * Holds the query settings of the user-rights dialog: the IsUsedQuery and UserQuery flags, plus
 * two child addresses. One is a bit address that triggers the query, and the other is a word
 * register that receives its Int32 result. Creation and fetching both assign the two addresses and
 * then call Init, which turns every change inside an address into a rule check on the owning
 * property. Those rules report an error on an address when both flags are on and its abbreviation
 * is empty, and IsPropertyEffective ties the addresses' relevance to IsUsedQuery. FetchAsChild and
 * Save copy everything to and from UserRightQueryPropertyInfoDto.
 */
using System;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;

using FenviDor.Model;
using FenviDor.Hmi.Address;
using FenviDor.Reference;
using FenviDor.Models;
using FenviDor.Models.HMI;
using FenviDor.Hmi.Models;

using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart.QueryProperty;
using FenviDor.Hmi.Reference;
using ICSharpCode.Core;
using System.Collections.Generic;

namespace FenviDor.Components.Parts.UserRightsBrowserPart
{
    /// <summary>
    /// 用户权限对话框中查询属性定义对象
    /// </summary>
    [Serializable]
    public class UserRightQueryPropertyInfo : XmlModelBase<UserRightQueryPropertyInfo>, IUserRightQueryPropertyModel
    {
        #region Business Properties

        /// <summary>
        /// 是否使用查询
        /// </summary>
        public static readonly PropertyInfo<bool> IsUsedQueryProperty =
            RegisterProperty<bool>(c => c.IsUsedQuery);

        /// <summary>
        /// 是否使用查询
        /// </summary>
        public bool IsUsedQuery
        {
            get
            {
                return GetProperty(IsUsedQueryProperty);
            }
            set
            {
                SetProperty(IsUsedQueryProperty, value);
            }
        }

        /// <summary>
        /// 用户查询
        /// </summary>
        public static readonly PropertyInfo<bool> UserQueryProperty =
            RegisterProperty<bool>(c => c.UserQuery);

        /// <summary>
        /// Together with IsUsedQuery, this decides whether the two addresses must be filled in.
        /// Child_Create turns it on by default.
        /// </summary>
        public bool UserQuery
        {
            get
            {
                return GetProperty(UserQueryProperty);
            }
            set
            {
                SetProperty(UserQueryProperty, value);
            }
        }

        /// <summary>
        /// 查询消息偏置
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> QueryTriggerBitProperty =
            RegisterProperty<AddressInfo>(c => c.QueryTriggerBit, RelationshipTypes.Child);
        /// <summary>
        /// 查询消息偏置
        /// </summary>
        public AddressInfo QueryTriggerBit
        {
            get { return GetProperty(QueryTriggerBitProperty); }
            // Only the class itself can replace the address. Callers change the address's own
            // fields, and those changes reach the rules through the handlers that Init attaches.
            private set { SetProperty(QueryTriggerBitProperty, value); }
        }

        /// <summary>
        /// 查询返回结果寄存器
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> QueryRegisterProperty =
            RegisterProperty<AddressInfo>(c => c.QueryRegister, RelationshipTypes.Child);
        /// <summary>
        /// 查询返回结果寄存器
        /// </summary>
        public AddressInfo QueryRegister
        {
            get { return GetProperty(QueryRegisterProperty); }
            set { SetProperty(QueryRegisterProperty, value); }
        }

        /// <summary>
        /// 返回查询消息偏值寄存器查询地址
        /// </summary>
        IWritableAddress IUserRightQueryPropertyModel.QueryTriggerBit
        {
            // These explicit interface members hand the same AddressInfo objects, typed as
            // IWritableAddress, to code that only sees IUserRightQueryPropertyModel.
            get { return this.QueryTriggerBit; }
        }

        IWritableAddress IUserRightQueryPropertyModel.QueryRegister
        {
            get { return this.QueryRegister; }
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// 初始化
        /// </summary>
        private UserRightQueryPropertyInfo()
        { }

        /// <summary>
        /// 创建实例
        /// </summary>
        public static UserRightQueryPropertyInfo CreateAsChild()
        {
            return DataPortal.CreateChild<UserRightQueryPropertyInfo>();
        }

        protected override void Child_Create()
        {
            // Property checks are bypassed here, so none of the business rules run while the
            // defaults are assigned.
            using (BypassPropertyChecks)
            {
                //查询结果寄存器，默认为 Int32 类型的模拟量地址
                this.QueryRegister = AddressInfo.CreateAsChild();
                this.QueryRegister.AddressType = AddressType.Word;
                this.QueryRegister.DataTypeCase = DataTypeCase.Int32;

                //查询触发偏置，采用位地址
                this.QueryTriggerBit = AddressInfo.CreateAsChild();
                this.QueryTriggerBit.AddressType = AddressType.Bit;

                // Init must come after both addresses exist because it subscribes to their
                // PropertyChanged events, and a null address would throw here.
                Init();

                //默认采用用户查询方式
                this.UserQuery = true;
            }
            base.Child_Create();
        }

        protected override void OnFetched()
        {
            base.OnFetched();
            // Attaches the address handlers after loading. Child_Fetch calls this method itself
            // once both addresses are assigned.
            Init();
        }

        protected override void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            base.OnDeserialized(context);
            // A deserialized copy gets the handlers attached again, so edits to its addresses
            // still reach the rules.
            Init();
        }

        private void Init()
        {
            // Any change inside an address becomes a rule check and change notification for the
            // owning property. So editing only an address's abbreviation re-evaluates the rules in
            // AddBusinessRules.
            QueryTriggerBit.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(QueryTriggerBit_PropertyChanged);
            QueryRegister.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(QueryRegister_PropertyChanged);
        }

        void QueryTriggerBit_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(QueryTriggerBitProperty);
        }

        void QueryRegister_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(QueryRegisterProperty);
        }

        #endregion

        #region Business Rules

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            #region QueryTriggerBitProperty 添加有效性规则。当启用使用查询,使用查询且查询消息偏置未指定时报错
            // A change to IsUsedQuery re-runs the rules of UserQuery and QueryTriggerBit, and a
            // change to UserQuery re-runs those of QueryTriggerBit. Toggling either flag therefore
            // refreshes the error.
            BusinessRules.AddRule(new Dependency(IsUsedQueryProperty, UserQueryProperty, QueryTriggerBitProperty));
            BusinessRules.AddRule(new Dependency(UserQueryProperty, QueryTriggerBitProperty));
            BusinessRules.AddRule(new Lambda(QueryTriggerBitProperty, t =>
            {
                UserRightQueryPropertyInfo users = t.Target as UserRightQueryPropertyInfo;
                // Example: IsUsedQuery true, UserQuery true and an empty abbreviation give the
                // error; setting either flag to false clears it on the next check. The address is
                // dereferenced, so it must not be null here.
                if (users.IsUsedQuery && users.UserQuery && string.IsNullOrEmpty(users.QueryTriggerBit.Abbreviation))
                {
                    string message = StringParser.Parse("${res:FenviDor.Components.Parts.UserRightsBrowserPart.UserRightQueryPropertyInfo.LabelQueryTriggerBitError}");
                    t.AddErrorResult(message);
                }
            }));
            #endregion

            #region QueryRegisterProperty 添加有效性规则。当启用使用查询,使用查询且查询返回结果寄存器未指定时报错
            // This repeats the trigger-bit pattern for the result register.
            BusinessRules.AddRule(new Dependency(IsUsedQueryProperty, UserQueryProperty, QueryRegisterProperty));
            BusinessRules.AddRule(new Dependency(UserQueryProperty, QueryRegisterProperty));
            BusinessRules.AddRule(new Lambda(QueryRegisterProperty, t =>
            {
                UserRightQueryPropertyInfo users = t.Target as UserRightQueryPropertyInfo;
                if (users.IsUsedQuery && users.UserQuery && string.IsNullOrEmpty(users.QueryRegister.Abbreviation))
                {
                    string message = StringParser.Parse("${res:FenviDor.Components.Parts.UserRightsBrowserPart.UserRightQueryPropertyInfo.LabelQueryRegisterBitError}");
                    t.AddErrorResult(message);
                }
            }));
            #endregion
        }
        #endregion


        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            // Adds one address-type reference relation for each address property, each paired with
            // IsUsedQueryProperty.
            referenceRelations.Add(new ReferenceRelationInfo(QueryTriggerBitProperty, IsUsedQueryProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(QueryRegisterProperty, IsUsedQueryProperty, ReferenceTypes.Address));
        }

        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // The addresses count as effective only while IsUsedQuery is true; unlike the
            // validation rules, UserQuery plays no part here. Any other property uses the base
            // decision.
            if (property == QueryTriggerBitProperty)
                return IsUsedQuery;
            if (property == QueryRegisterProperty)
                return IsUsedQuery;

            return base.IsPropertyEffective(property);
        }

        /// <summary>
        /// 从DTO中加载
        /// </summary>
        public static UserRightQueryPropertyInfo FetchAsChild(UserRightQueryPropertyInfoDto userRightQueryPropertyInfoDto)
        {
            // The data portal builds the object through the private constructor and calls
            // Child_Fetch with this DTO.
            return DataPortal.FetchChild<UserRightQueryPropertyInfo>(userRightQueryPropertyInfoDto);
        }

        /// <summary>
        /// 从DTO加载数据
        /// </summary>
        [Obfuscation]
        private void Child_Fetch(UserRightQueryPropertyInfoDto userRightQueryPropertyInfoDto)
        {
            // A null DTO throws instead of producing an empty object.
            if (userRightQueryPropertyInfoDto == null)
                throw new ArgumentNullException("userRightQueryPropertyInfoDto");
            using (BypassPropertyChecks)
            {
                // Everything is assigned inside the bypass, so no rule runs against partially
                // loaded addresses.
                this.IsUsedQuery = userRightQueryPropertyInfoDto.IsUsedQuery;
                this.UserQuery = userRightQueryPropertyInfoDto.UserQuery;
                // A missing address in the DTO is replaced by a new default address, so Init in
                // OnFetched always finds both addresses.
                if (userRightQueryPropertyInfoDto.QueryTriggerBit != null)
                {
                    this.QueryTriggerBit = AddressInfo.FetchAsChild(userRightQueryPropertyInfoDto.QueryTriggerBit);
                }
                else
                {
                    this.QueryTriggerBit = AddressInfo.CreateAsChild();
                    // A replacement trigger bit is a bit address, the same as in Child_Create.
                    this.QueryTriggerBit.AddressType = AddressType.Bit;
                }
                if (userRightQueryPropertyInfoDto.QueryRegister != null)
                {
                    this.QueryRegister = AddressInfo.FetchAsChild(userRightQueryPropertyInfoDto.QueryRegister);
                    // The loaded data type is overwritten with Int32, so the result register is
                    // always Int32 whatever the DTO held; its address type is kept as loaded.
                    this.QueryRegister.DataTypeCase = DataTypeCase.Int32;
                }
                else
                {
                    this.QueryRegister = AddressInfo.CreateAsChild();
                    this.QueryRegister.AddressType = AddressType.Word;
                    this.QueryRegister.DataTypeCase = DataTypeCase.Int32;
                }
            }
            // Runs OnFetched, and with it Init, only after both addresses are set and outside the
            // bypass block.
            this.OnFetched();
        }

        /// <summary>
        /// 保存至Dto
        /// </summary>
        public void Save(UserRightQueryPropertyInfoDto userRightQueryPropertyInfoDto)
        {
            if (userRightQueryPropertyInfoDto == null)
                throw new ArgumentNullException("userRightQueryPropertyInfoDto");
            // The flags are always written. Each address is written only when present, and the
            // DTO's address object is created on demand and then filled through AddressInfo.Save.
            userRightQueryPropertyInfoDto.IsUsedQuery = this.IsUsedQuery;
            userRightQueryPropertyInfoDto.UserQuery = this.UserQuery;
            if (this.QueryTriggerBit != null)
            {
                if (userRightQueryPropertyInfoDto.QueryTriggerBit == null)
                    userRightQueryPropertyInfoDto.QueryTriggerBit = new AddressInfoDto();
                this.QueryTriggerBit.Save(userRightQueryPropertyInfoDto.QueryTriggerBit);
            }
            if (this.QueryRegister != null)
            {
                if (userRightQueryPropertyInfoDto.QueryRegister == null)
                    userRightQueryPropertyInfoDto.QueryRegister = new AddressInfoDto();
                this.QueryRegister.Save(userRightQueryPropertyInfoDto.QueryRegister);
            }
        }

    }
}
