/*
 * Wraps one combination type of the MQTT data configuration as a CSLA business object with
 * validated Name, Format and Describe properties. FetchAsChild sends a DTO through DataPortal into
 * Child_Fetch, which copies its fields in with property checks bypassed. CreateAsChild reaches
 * Child_Create, which fills in empty defaults instead. Edits made afterwards run the Lambda rules
 * registered in AddBusinessRules. Save copies the current values back into a DTO supplied by the
 * caller.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Torvoto.Annotations;
using System.Reflection;
using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;

using FenviDor.IotMqtt.DataConfigDto;
using ICSharpCode.Core;
using FenviDor.Model;

namespace FenviDor.Components.Parts.IOT.MQTT.DataConfig
{
    /// <summary>
    /// 组合类型模型
    /// </summary>
    public class CombinationTypeInfo : XmlModelBase<CombinationTypeInfo>
    {
        #region 属性
        /// <summary>
        /// IsSelected and ConnId are never set in Child_Create or Child_Fetch and never written in
        /// Save, so their values exist only in memory on this object.
        /// </summary>
        public static readonly PropertyInfo<bool> IsSelectedProperty = RegisterProperty<bool>(c => c.IsSelected);
        public bool IsSelected
        {
            get { return GetProperty(IsSelectedProperty); }
            set { SetProperty(IsSelectedProperty, value); }
        }

        public static readonly PropertyInfo<int> IdProperty = RegisterProperty<int>(c => c.Id);
        public int Id
        {
            get { return GetProperty(IdProperty); }
            set { SetProperty(IdProperty, value); }
        }

        public static readonly PropertyInfo<int> ConnIdProperty = RegisterProperty<int>(c => c.ConnId);
        public int ConnId {
            get { return GetProperty(ConnIdProperty); }
            set { SetProperty(ConnIdProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsSystemProperty = RegisterProperty<bool>(c => c.IsSystem);

        public bool IsSystem
        {
            get { return GetProperty(IsSystemProperty); }
            set { SetProperty(IsSystemProperty, value); }
        }

        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);
        public string Name
        {
            get { return GetProperty(NameProperty); }
            set { SetProperty(NameProperty, value); }
        }

        public static readonly PropertyInfo<string> FormatProperty = RegisterProperty<string>(c => c.Format);
        public string Format
        {
            get { return GetProperty(FormatProperty); }
            set { SetProperty(FormatProperty, value); }
        }

        public static readonly PropertyInfo<string> DescribeProperty = RegisterProperty<string>(c => c.Describe);
        public string Describe
        {
            get { return GetProperty(DescribeProperty); }
            set { SetProperty(DescribeProperty, value); }
        }
        #endregion

        #region 验证

        /// <summary>
        /// Registers this class's rules before calling the base, so the Name, Format and Describe
        /// checks are in place alongside whatever rules the base adds.
        /// </summary>
        protected override void AddBusinessRules()
        {
            CombinationTypeRule();

            base.AddBusinessRules();
        }

        private void CombinationTypeRule()
        {

            // Name fails when it is null, empty or only whitespace, and otherwise when it is
            // longer than 32 characters. For example, "   " gets the not-null message, a
            // 33-character name gets the length message, and a 32-character name passes.
            var nameOfRule = new Lambda(NameProperty, t =>
            {
                var combinationTypeInfo = (CombinationTypeInfo)t.Target;
                if (string.IsNullOrWhiteSpace(combinationTypeInfo.Name))
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.Formula.FormulaDataInfo.NameNotNull}"));
                }
                else
                {
                    if (combinationTypeInfo.Name.Length > 32)
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.mqtt.The.name.can.entered.with.maximum.of.characters.32.chu}"));

                }
            });
            BusinessRules.AddRule(nameOfRule);

            // Format must be non-empty and must parse as JSON. The parsed token is thrown away,
            // because only whether parsing succeeds matters.
            var formatOfRule = new Lambda(FormatProperty, t =>
            {
                var combinationTypeInfo = (CombinationTypeInfo)t.Target;
                if (string.IsNullOrEmpty(combinationTypeInfo.Format))
                {
                    t.AddErrorResult(StringParser.Parse("${res:iotmqtt.data.configuration.Configuration.format.cannot.be.empty}"));
                }
                else
                {
                    // Any exception from JToken.Parse becomes a validation error rather than
                    // propagating. For example, "{\"a\":1}" passes, while "{a:" and a
                    // whitespace-only string both fail here, since IsNullOrEmpty does not catch
                    // whitespace.
                    try
                    {
                        //将字符串转为JSON格式Token
                        var jtoken = JToken.Parse(combinationTypeInfo.Format);
                    }
                    catch
                    {
                        t.AddErrorResult(StringParser.Parse("${res:iotmqtt.data.configuration.Please.fill.in.a.valid.Json.format}"));
                    }
                }
            });
            BusinessRules.AddRule(formatOfRule);

            // Describe has no emptiness check, only a length limit: 200 characters pass and 201
            // fail.
            var remarkOfRule = new Lambda(DescribeProperty, t =>
            {
                if (((CombinationTypeInfo)t.Target).Describe.Length > 200)
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.mqtt.The.Describe.can.entered.with.maximum.of.characters.200.chu}"));
            });
            BusinessRules.AddRule(remarkOfRule);

        }

        /// <summary>
        /// 属性变化前
        /// </summary>
        /// <param name="propertyName"></param>
        protected override void OnPropertyChanging(string propertyName)
        {
            // Passes straight through to the base with no extra behaviour.
            base.OnPropertyChanging(propertyName);
        }

        /// <summary>
        /// 属性变化后
        /// </summary>
        /// <param name="propertyName"></param>
        protected override void OnPropertyChanged(string propertyName)
        {
            // Passes straight through to the base with no extra behaviour.
            base.OnPropertyChanged(propertyName);
        }

        #endregion

        #region 工厂方法

        /// <summary>
        /// 创建实例（标识为子）
        /// </summary>
        /// <returns></returns>
        public static CombinationTypeInfo CreateAsChild()
        {
            // DataPortal.CreateChild builds a child object and runs Child_Create on it.
            return DataPortal.CreateChild<CombinationTypeInfo>();
        }

        /// <summary>
        /// 创建子
        /// </summary>
        [UsedImplicitly]
        [Obfuscation]
        private void Child_Create()
        {
            {
                // Defaults are assigned inside BypassPropertyChecks so that setting them does not
                // run the rules or property checks one by one. A new object therefore starts with
                // an empty Name and Format, which the rules will reject once they run.
                using (BypassPropertyChecks)
                {
                    Id = 0;
                    Name = "";
                    Format = "";
                    Describe = "";
                    IsSystem = false;
                }
            }

            // The base call comes after the defaults, so the base logic sees the filled-in values.
            base.Child_Create();
        }

        /// <summary>
        /// 创建实例（标识为子）
        /// </summary>
        /// <returns></returns>
        public static CombinationTypeInfo FetchAsChild(CombinationTypeDto combinationTypeDto)
        {
            // DataPortal.FetchChild passes the DTO on to Child_Fetch.
            return DataPortal.FetchChild<CombinationTypeInfo>(combinationTypeDto);
        }

        /// <summary>
        /// 创建子
        /// </summary>
        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(CombinationTypeDto combinationTypeDto)
        {
            // A null DTO is rejected before any property is touched, so no partial state is left
            // behind.
            if (combinationTypeDto == null)
            {
                throw new ArgumentNullException("combinationTypeDto");
            }


            // DTO values are copied without rule checks, so stored data is loaded exactly as given
            // even if it would fail validation.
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
        /// 保存，解析Info--> Dto
        /// </summary>
        /// <param name="combinationTypeDto"></param>
        public void Save(CombinationTypeDto combinationTypeDto)
        {
            // Writes into the caller's DTO without checking whether this object is valid. A null
            // DTO causes a NullReferenceException on the first assignment.
            combinationTypeDto.Id = Id;
            combinationTypeDto.Name = Name;
            combinationTypeDto.Format = Format;
            combinationTypeDto.Describe = Describe;
            combinationTypeDto.IsSystem = IsSystem;
        }

        #endregion
    }
}
