/*
 * A CSLA child business object for a named combination type whose Format must hold JSON text.
 * Values come in through the private Child_Fetch, which the data portal calls when FetchAsChild
 * runs. They go back out through Save into a DTO the caller supplies. CreateAsChild instead
 * reaches Child_Create, which sets empty defaults. AddBusinessRules registers three lambda rules,
 * on Name, Format and Describe, and StringParser resolves their error texts from resource keys.
 * IsSelected and ConnId are not part of the DTO mapping, so they live only on the in-memory
 * object.
 */
using System;
using Newtonsoft.Json.Linq;
using Csla;
using Csla.Rules;
using CommonRules = Csla.Rules.CommonRules;
using ICSharpCode.Core;
using FenviDor.Model;

namespace FenviDor.Models.HMI.MqttModel
{
    public class CombinationTypeInfo : XmlModelBase<CombinationTypeInfo>
    {
        #region Property Definitions

        /// <summary>
        /// 选择
        /// </summary>
        public static readonly PropertyInfo<bool> IsSelectedProperty =
            RegisterProperty<bool>(c => c.IsSelected);

        /// <summary>
        /// 选择
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return GetProperty(IsSelectedProperty);
            }
            set
            {
                SetProperty(IsSelectedProperty, value);
            }
        }


        /// <summary>
        /// Id属性
        /// </summary>
        public static readonly PropertyInfo<Int32> IdProperty =
            RegisterProperty<Int32>(c => c.Id);

        /// <summary>
        /// Id属性
        /// </summary>
        public int Id
        {
            get
            {
                return GetProperty(IdProperty);
            }
            set
            {
                SetProperty(IdProperty, value);
            }
        }

        /// <summary>
        /// ConnId属性
        /// </summary>
        public static readonly PropertyInfo<Int32> ConnIdProperty =
            RegisterProperty<Int32>(c => c.ConnId);

        /// <summary>
        /// ConnId属性
        /// </summary>
        public int ConnId
        {
            get
            {
                return GetProperty(ConnIdProperty);
            }
            set
            {
                SetProperty(ConnIdProperty, value);
            }
        }

        /// <summary>
        /// 是否为系统类型
        /// </summary>
        public static readonly PropertyInfo<bool> IsSystemProperty =
            RegisterProperty<bool>(c => c.IsSystem);

        /// <summary>
        /// 是否为系统类型
        /// </summary>
        public bool IsSystem
        {
            get
            {
                return GetProperty(IsSystemProperty);
            }
            set
            {
                SetProperty(IsSystemProperty, value);
            }
        }



        /// <summary>
        /// Name属性
        /// </summary>
        public static readonly PropertyInfo<string> NameProperty =
            RegisterProperty<string>(c => c.Name);

        /// <summary>
        /// Name属性
        /// </summary>
        public string Name
        {
            get
            {
                return GetProperty(NameProperty);
            }
            set
            {
                SetProperty(NameProperty, value);
            }
        }

        /// <summary>
        /// Format属性
        /// </summary>
        public static readonly PropertyInfo<string> FormatProperty =
            RegisterProperty<string>(c => c.Format);

        /// <summary>
        /// Format属性
        /// </summary>
        public string Format
        {
            get
            {
                return GetProperty(FormatProperty);
            }
            set
            {
                SetProperty(FormatProperty, value);
            }
        }

        /// <summary>
        /// Describe属性
        /// </summary>
        public static readonly PropertyInfo<string> DescribeProperty =
            RegisterProperty<string>(c => c.Describe);

        /// <summary>
        /// Describe属性
        /// </summary>
        public string Describe
        {
            get
            {
                return GetProperty(DescribeProperty);
            }
            set
            {
                SetProperty(DescribeProperty, value);
            }
        }

        #endregion

        #region OverrideMethod

        /// <summary>
        /// Adds this class's three rules first and then lets the base class add any rules of its
        /// own.
        /// </summary>
        protected override void AddBusinessRules()
        {
             CombinationTypeRule();
             base.AddBusinessRules();
        }

        /// <summary>
        /// 验证规则
        /// </summary>
        private void CombinationTypeRule()
        {
            // Name rule: null, empty or whitespace-only text reports the not-null message and
            // returns, so only a present name is length-checked. For example, a 33-character name
            // fails the 32-character limit and a 32-character name passes.
            var ruleName = new CommonRules.Lambda(NameProperty,
            t =>
            {
                var target = (CombinationTypeInfo)t.Target;
                if (string.IsNullOrWhiteSpace(target.Name))
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.Formula.FormulaDataInfo.NameNotNull}"));
                    return;
                }
                if (target.Name.Length > 32)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.mqtt.The.name.can.entered.with.maximum.of.characters.32.chu}"));
                }
            });
            this.BusinessRules.AddRule(ruleName);

            // Format rule: null or empty text is rejected first. Otherwise the text must parse as
            // any JSON token, so an object like {"a":1}, an array or a bare number such as 12 all
            // pass. Text like abc makes JToken.Parse throw, and the catch turns that into the
            // invalid-JSON error.
            var ruleFormat = new CommonRules.Lambda(FormatProperty,
            t =>
            {
                var target = (CombinationTypeInfo)t.Target;
                if (string.IsNullOrEmpty(target.Format))
                {
                    // 格式不能为空
                    t.AddErrorResult(StringParser.Parse("${res:iotmqtt.data.configuration.Configuration.format.cannot.be.empty}"));
                    return;
                }
                try
                {
                    JToken.Parse(target.Format);
                }
                catch
                {
                    // 请填写有效Json格式
                    t.AddErrorResult(StringParser.Parse("${res:iotmqtt.data.configuration.Please.fill.in.a.valid.Json.format}"));
                }
            });
            this.BusinessRules.AddRule(ruleFormat);

            // Describe rule: more than 200 characters is an error. Unlike Name there is no
            // emptiness check, so an empty description passes.
            var ruleDescribe = new CommonRules.Lambda(DescribeProperty,
            t =>
            {
                var target = (CombinationTypeInfo)t.Target;
                if (target.Describe.Length > 200)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.mqtt.The.Describe.can.entered.with.maximum.of.characters.200.chu}"));
                }
            });
            this.BusinessRules.AddRule(ruleDescribe);
        }

        protected override void OnPropertyChanging(string propertyName)
        {
            base.OnPropertyChanging(propertyName);
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
        }
        #endregion

        #region Factory Methods
        /// <summary>
        /// 创建子对象
        /// </summary>
        public static CombinationTypeInfo CreateAsChild()
        {
            // Goes through the data portal, which in turn runs the private Child_Create below.
            return DataPortal.CreateChild<CombinationTypeInfo>();
        }
        /// <summary>
        /// 初始化创建
        /// </summary>
        [Torvoto.Annotations.UsedImplicitly]
        [System.Reflection.Obfuscation]
        private void Child_Create()
        {
            // Defaults are written with property checks bypassed, so rules do not run on each
            // assignment. IsSelected and ConnId are not set here and keep their type defaults,
            // false and 0.
            using (BypassPropertyChecks)
            {
                Id = 0;
                Name = "";
                Format = "";
                Describe = "";
                IsSystem = false;
            }
            // Runs last, after all five defaults are in place.
            base.Child_Create();
        }

        #endregion

        #region Serieralize
        /// <summary>
        /// 创建子对象
        /// </summary>
        public static CombinationTypeInfo FetchAsChild(IotMqtt.DataConfigDto.CombinationTypeDto combinationTypeDto)
        {
            // The data portal routes the DTO to the private Child_Fetch overload that takes a
            // CombinationTypeDto.
            return DataPortal.FetchChild<CombinationTypeInfo>(combinationTypeDto);
        }

        /// <summary>
        /// 将反射到的数据映射过来（开发人员可手动控制）
        /// </summary>
        [System.Reflection.Obfuscation]
        [Torvoto.Annotations.UsedImplicitly]
        private void Child_Fetch(IotMqtt.DataConfigDto.CombinationTypeDto combinationTypeDto)
        {
            // A null DTO is rejected before any property is written, so the object is never left
            // half filled.
            if (combinationTypeDto == null)
            {
                throw new ArgumentNullException("combinationTypeDto");
            }

            // Copies the five mapped fields without triggering rules. IsSelected and ConnId keep
            // the values they already had.
            using (BypassPropertyChecks)
            {
                Id = combinationTypeDto.Id;
                Name = combinationTypeDto.Name;
                Format = combinationTypeDto.Format;
                Describe = combinationTypeDto.Describe;
                IsSystem = combinationTypeDto.IsSystem;
            }
        }

        /// <summary>
        /// 保存（序列化）
        /// </summary>
        public void Save(IotMqtt.DataConfigDto.CombinationTypeDto combinationTypeDto)
        {
            // Writes the same five fields into the caller's DTO as they stand, whether or not the
            // rules currently report errors. After Save followed by FetchAsChild only those five
            // survive, and IsSelected and ConnId come back as false and 0.
            combinationTypeDto.Id = this.Id;
            combinationTypeDto.Name = this.Name;
            combinationTypeDto.Format = this.Format;
            combinationTypeDto.Describe = this.Describe;
            combinationTypeDto.IsSystem = this.IsSystem;
        }
        #endregion
    }
}
