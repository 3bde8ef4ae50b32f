/*
 * NumberInfo is a CSLA child business object for a number that is either a constant or a variable
 * bound to an address. CreateAsChild builds one with default values, FetchAsChild loads one from a
 * NumberInfoDto, and Save writes it back to a DTO. A lambda rule on Variable reports an error when
 * the number is enabled, is of variable type and its address has an empty abbreviation. Dependency
 * rules rerun that check when Enable or Type changes, and OnChildChanged reruns it when the
 * address itself is edited.
 */
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Number;
using FenviDor.Hmi.Reference;
using FenviDor.Model;
using FenviDor.Reference;
using System;
using System.Collections.Generic;
using System.Globalization;
using ICSharpCode.Core;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// 数字的信息。
    /// </summary>
    [Serializable]
    public class NumberInfo : XmlModelBase<NumberInfo>, INumberModel
    {

        #region 属性

        /// <summary>
        /// Resolved once from a resource key when the class is initialized, and used as the error
        /// text of the variable rule.
        /// </summary>
        private static string ADDRESS_IS_NOT_EMPTY = StringParser.Parse("${res:FenviDor.Models.HMI_NumberInfo_ADDRESS_IS_NOT_EMPTY}");

        /// <summary>
        /// 指定属性。
        /// </summary>
        public static readonly PropertyInfo<NumberType> TypeProperty = RegisterProperty<NumberType>(c => c.Type);
        /// <summary>
        /// 获取或设置数字类型。
        /// </summary>
        public NumberType Type
        {
            get { return GetProperty(TypeProperty); }
            set { SetProperty(TypeProperty, value);}
        }

        /// <summary>
        /// 指定属性。
        /// </summary>
        public static readonly PropertyInfo<double> ConstantProperty = RegisterProperty<double>(c => c.Constant);
        /// <summary>
        /// 获取或设置数字常量。
        /// </summary>
        public double Constant
        {
            get { return GetProperty(ConstantProperty); }
            set { SetProperty(ConstantProperty, value);}
        }

        /// <summary>
        /// 指定属性。
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> VariableProperty = RegisterProperty<AddressInfo>(c => c.Variable, RelationshipTypes.Child);
        /// <summary>
        /// 获取或设置数字变量对应的地址。
        /// </summary>
        public AddressInfo Variable
        {
            get { return GetProperty(VariableProperty); }
            // The setter is private, so the address is replaced only by Child_Create, Child_Fetch,
            // or LoadAddressProperty through SetProperty.
            private set { SetProperty(VariableProperty, value);}
        }

        /// <summary>
        /// 指定属性。
        /// </summary>
        public static readonly PropertyInfo<bool> EnableProperty = RegisterProperty<bool>(c => c.Enable);
        /// <summary>
        /// 获取或设置是否启用此数字。
        /// </summary>
        public bool Enable
        {
            get { return GetProperty(EnableProperty); }
            set { SetProperty(EnableProperty, value);}
        }

        /// <summary>
        /// 获取地址。
        /// </summary>
        IWritableAddress INumberModel.Variable
        {
            get
            {
                // Exposes the AddressInfo child as an IWritableAddress for callers that use the
                // INumberModel interface.
                return this.Variable;
            }
        }
   
        #endregion

        #region 创建与加载

        /// <summary>
        /// Not public, so instances come only from the DataPortal factory methods CreateAsChild and
        /// FetchAsChild.
        /// </summary>
        NumberInfo()
        {
        }

        /// <summary>
        /// 创建此类型作为模型片段的子成员。
        /// </summary>
        public static NumberInfo CreateAsChild()
        {
            return DataPortal.CreateChild<NumberInfo>();
        }

        /// <summary>
        /// 创建子成员记忆体。
        /// </summary>
        protected override void Child_Create()
        {
            // BypassPropertyChecks stores the defaults without running validation rules for each
            // assignment.
            using (BypassPropertyChecks)
            {
                Enable = true;
                Type = NumberType.Constant;
                // The defaults are an enabled constant of 1 with an empty address. Variable is
                // therefore never null after creation, and the variable rule can read
                // Variable.Abbreviation once Type is switched to Variable.
                Constant = 1;
                Variable = AddressInfo.CreateAsChild();
            }

            base.Child_Create();
        }

        /// <summary>
        /// 当子模型变化时发生。
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            // An edit inside the address child, such as filling in its abbreviation, rechecks the
            // Variable rules. The empty-address error then clears or appears without Variable
            // itself being replaced.
            if (e.ChildObject == this.Variable)
            {
                this.CheckRulesAndNotifyChanged(VariableProperty);
            }
        }

        /// <summary>
        /// 添加业务规则。
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // A change to Enable or Type reruns the rules of VariableProperty. For example,
            // switching Type from Constant to Variable while the abbreviation is empty raises the
            // error at once.
            BusinessRules.AddRule(new Dependency(EnableProperty, VariableProperty));
            BusinessRules.AddRule(new Dependency(TypeProperty, VariableProperty));

            AddVariableBusinessRule();
        }

        /// <summary>
        /// 添加变量规则。
        /// </summary>
        private void AddVariableBusinessRule()
        {
            var rule = new Lambda(VariableProperty, ctx =>
                {
                    // If the rule target is not a NumberInfo, the rule adds no result.
                    var item = ctx.Target as NumberInfo;
                    if (item == null)
                    {
                        return;
                    }

                    // An error is added only for Enable=true, Type=Variable and an empty or null
                    // abbreviation. A disabled number or a constant passes whatever its address
                    // holds.
                    if (item.Enable && item.Type == NumberType.Variable && string.IsNullOrEmpty(item.Variable.Abbreviation))
                    {
                        ctx.AddErrorResult(ADDRESS_IS_NOT_EMPTY);
                    }
                });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// 输出对象的字符串形式。
        /// </summary>
        /// <returns>字符串形式。</returns>
        public override string ToString()
        {
            if (this.Type == NumberType.Variable)
            {
                // For a variable number the text is the address abbreviation, and Constant is
                // ignored.
                return this.Variable.Abbreviation;
            }
            else
            {
                // The invariant culture gives the same text on every locale. For example, 2.5
                // becomes "2.5", never "2,5".
                return this.Constant.ToString(CultureInfo.InvariantCulture);
            }
        }


        #endregion

        #region IXmlModel

        /// <summary>
        /// 初始化引用关系。
        /// </summary>
        /// <param name="referenceRelations">要初始化的引用关系列表。</param>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            // Records Variable as an address reference, paired with TypeProperty.
            referenceRelations.Add(new ReferenceRelationInfo(VariableProperty, TypeProperty, ReferenceTypes.Address));
        }

        /// <summary>
        /// 判断指定的属性是否有效。
        /// </summary>
        /// <param name="property">要判断的属性。</param>
        /// <returns>如果指定的属性有效，那么返回true，否则返回false。</returns>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == VariableProperty)
            {
                // Variable counts as effective only while Type is Variable. All other properties
                // defer to the base class.
                return this.Type == NumberType.Variable;
            }
            return base.IsPropertyEffective(property);
        }

        #endregion

        #region 加载

        /// <summary>
        /// 创建此类型作为模型片段的子成员。
        /// </summary>
        /// <param name="numberInfoDto">要加载的DTO。</param>
        public static NumberInfo FetchAsChild(NumberInfoDto numberInfoDto)
        {
            return DataPortal.FetchChild<NumberInfo>(numberInfoDto);
        }

        /// <summary>
        /// 作为子成员加载记忆体。
        /// </summary>
        /// <param name="numberInfoDto">要加载的DTO。</param>
        [System.Reflection.Obfuscation]
        private void Child_Fetch(NumberInfoDto numberInfoDto)
        {
            if (numberInfoDto == null)
            {
                throw new ArgumentNullException("numberInfoDto");
            }

            using (BypassPropertyChecks)
            {
                // FromDto converts the DTO form of the type, and Save uses ToDto for the reverse
                // conversion.
                this.Type = NumberTypeExtension.FromDto(numberInfoDto.Type);
                this.Constant = numberInfoDto.Constant;

                // When the DTO has no address, an empty one is created as in Child_Create, since
                // fetching does not run Child_Create.
                if (numberInfoDto.Variable != null)
                {
                    // If the DTO has no address, an empty one is created just as in Child_Create.
                    // Variable is therefore non-null after a fetch too.
                    this.Variable = AddressInfo.FetchAsChild(numberInfoDto.Variable);
                }
                else
                {
                    this.Variable = AddressInfo.CreateAsChild();
                }

                this.Enable = numberInfoDto.Enable;
            }
        }

        #endregion

        #region 保存

        /// <summary>
        /// 保存数据到DTO。
        /// </summary>
        /// <param name="numberInfoDto">要保存到的DTO。</param>
        public void Save(NumberInfoDto numberInfoDto)
        {
            if (numberInfoDto == null)
            {
                throw new ArgumentNullException("numberInfoDto");
            }

            numberInfoDto.Type = this.Type.ToDto();
            numberInfoDto.Constant = this.Constant;
            // If Variable is null, the DTO's existing Variable is left unchanged. Otherwise a DTO
            // address is created on demand and then filled by AddressInfo.Save.
            if (this.Variable != null)
            {
                if (numberInfoDto.Variable == null)
                {
                    numberInfoDto.Variable = new AddressInfoDto();
                }
                this.Variable.Save(numberInfoDto.Variable);
            }
            numberInfoDto.Enable = this.Enable;
        }

        #endregion


        #region Load
        
        public void LoadAddressProperty(IAddress address)
        {
            // Stores the given address as the Variable child outside BypassPropertyChecks, so the
            // normal SetProperty handling for VariableProperty applies.
            this.SetProperty(VariableProperty, address);
        }
        #endregion
    }
}
