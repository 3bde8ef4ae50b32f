/*
 * Models a PLC trigger setting as a serializable CSLA child object: condition type, trigger mode,
 * auto-reset flag and a child collection of graphics visibility conditions. It is built either
 * fresh through CreateAsChild or from a DTO through FetchAsChild, and Save writes its values back
 * into a DTO the caller supplies. Both construction paths end by subscribing to the collection's
 * CollectionChanged event. Two business rules tie the collection to the condition type, so the
 * object is invalid when the type requires conditions but none are listed.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.PLCControl;
using FenviDor.Model;
using FenviDor.Services.Fs;

namespace FenviDor.Models.HMI
{
    [Serializable]
    public class PLCTriggerConditionInfo : XmlModelBase<PLCTriggerConditionInfo>, IPLCTriggerConditionModel
    {
        /// <summary>
        /// 触发条件
        /// </summary>
        public PLCTriggerConditionType Condition
        {
            get { return GetProperty(ConditionProperty); }
            set { SetProperty(ConditionProperty, value); }
        }

        /// <summary>
        /// 触发模式
        /// </summary>
        public TriggerMode TriggerMode
        {
            get { return GetProperty(TriggerModeProperty); }
            set { SetProperty(TriggerModeProperty, value); }
        }

        /// <summary>
        /// 自动复位
        /// </summary>
        public bool IsAutoReset
        {
            get { return GetProperty(IsAutoResetProperty); }
            set { SetProperty(IsAutoResetProperty, value); }
        }

        /// <summary>
        /// 基于条件显示控件
        /// </summary>
        public GraphicsVisibilityConditionCollection ConditionControls
        {
            get
            {
                return GetProperty(ConditionControlsProperty);
            }
            set
            {
                SetProperty(ConditionControlsProperty, value);
            }
        }

        #region IPLCTriggerConditionModel

        /// <summary>
        /// Exposes the same collection through the interface as a read-only sequence of condition
        /// models.
        /// </summary>
        System.Collections.Generic.IEnumerable<IGraphicsConditionModel> IPLCTriggerConditionModel.ConditionControls
        {
            get
            {
                return ConditionControls;
            }
        }

        #endregion

        /// <summary>
        /// Private, so instances come only from the factory methods, which go through the data
        /// portal.
        /// </summary>
        private PLCTriggerConditionInfo()
        {
        }

        public static PLCTriggerConditionInfo CreateAsChild()
        {
            return DataPortal.CreateChild<PLCTriggerConditionInfo>();
        }

        /// <summary>
        /// A new object starts with the Indifferent condition and an empty child collection;
        /// TriggerMode and IsAutoReset keep their default values.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                Condition = PLCTriggerConditionType.Indifferent;
                ConditionControls = GraphicsVisibilityConditionCollection.CreateAsChild();
                // Attaches the handler to the collection that was just assigned, so later adds and
                // removes reach ConditionControls_CollectionChanged.
                BindEvents();
            }
            base.Child_Create();
        }

        /// <summary>
        /// Attaches the collection handler on the fetch path, where Child_Create does not run.
        /// </summary>
        protected override void OnFetched()
        {
            base.OnFetched();
            BindEvents();
        }

        private void BindEvents()
        {
            ConditionControls.CollectionChanged += ConditionControls_CollectionChanged;
        }

        private void ConditionControls_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove actions pass ConditionControlsProperty to
            // CheckRulesAndNotifyChanged; Replace, Move and Reset events are ignored. Adding the
            // first item or removing the last one flips the outcome of the required-list rule.
            if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Remove)
            {
                CheckRulesAndNotifyChanged(ConditionControlsProperty);
            }
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            AddConditionControlsValidation();
        }

        private void AddConditionControlsValidation()
        {
            //PLC触发条件改变时，检测条件控件列表
            var lambda = new Lambda(ConditionProperty, t =>
            {
            })
            {
                //受影响属性
                AffectedProperties = { ConditionControlsProperty }
            };
            // The first rule has an empty body. Its only effect is to list
            // ConditionControlsProperty as affected, so a change of Condition also reruns the
            // rules of ConditionControls.
            BusinessRules.AddRule(lambda);
            //条件类型为按条件触发时条件控件列表不能为空
            var conditionRequiredLambda = new Lambda(ConditionControlsProperty, t =>
            {
                // The message is read from its resource key on every run, before the check decides
                // whether it is needed.
                var message = StringParser.Parse("${res:PLCTriggerCondition.ConditionRequired}");
                var target = (PLCTriggerConditionInfo)t.Target;
                // Example: Condition set to Condition with zero controls adds this error, while
                // Indifferent with zero controls, or Condition with one control, adds none.
                if (target.Condition == PLCTriggerConditionType.Condition && target.ConditionControls.Count == 0)
                {
                    t.AddErrorResult(message);
                }
            });
            BusinessRules.AddRule(conditionRequiredLambda);
        }


        /// <summary>
        /// Builds the object from a saved DTO through the data portal, which calls the private
        /// Child_Fetch below.
        /// </summary>
        public static PLCTriggerConditionInfo FetchAsChild(PLCTriggerConditionInfoDto pLCTriggerConditionInfoDto)
        {
            return DataPortal.FetchChild<PLCTriggerConditionInfo>(pLCTriggerConditionInfoDto);
        }

        [Obfuscation, UsedImplicitly]
        private void Child_Fetch(PLCTriggerConditionInfoDto pLCTriggerConditionInfoDto)
        {
            // A null DTO throws instead of producing a default object; a null list inside the DTO
            // is handled below.
            if (pLCTriggerConditionInfoDto == null)
            {
                throw new ArgumentNullException("pLCTriggerConditionInfoDto");
            }
            using (BypassPropertyChecks)
            {
                Condition = pLCTriggerConditionInfoDto.Condition.FromDto();
                TriggerMode = pLCTriggerConditionInfoDto.TriggerMode.FromDto();
                IsAutoReset = pLCTriggerConditionInfoDto.IsAutoReset;
                // When the DTO has no list, the property receives an empty collection.
                if (pLCTriggerConditionInfoDto.ConditionControls != null)
                {
                    ConditionControls = GraphicsVisibilityConditionCollection.FetchAsChild(pLCTriggerConditionInfoDto.ConditionControls);
                }
                else
                {
                    ConditionControls = GraphicsVisibilityConditionCollection.CreateAsChild();
                }
            }
            // Calls OnFetched once all values are loaded, which attaches the collection handler to
            // the collection assigned above.
            OnFetched();
        }

        /// <summary>
        /// 保存
        /// </summary>
        public void Save(PLCTriggerConditionInfoDto pLCTriggerConditionInfoDto)
        {
            if (pLCTriggerConditionInfoDto == null)
            {
                throw new ArgumentNullException("pLCTriggerConditionInfoDto");
            }
            // Save only writes into the given DTO. Its existing ConditionControls list is reused
            // when present, and a new list sized to the current count is created only when that
            // list is null.
            pLCTriggerConditionInfoDto.Condition = Condition.ToDto();
            pLCTriggerConditionInfoDto.TriggerMode = FenviDor.Hmi.TriggerModeExtension.ToDto(TriggerMode);
            pLCTriggerConditionInfoDto.IsAutoReset = IsAutoReset;
            // If ConditionControls is null, the DTO's list is left as it was.
            if (ConditionControls != null)
            {
                if (pLCTriggerConditionInfoDto.ConditionControls == null)
                {
                    pLCTriggerConditionInfoDto.ConditionControls = new System.Collections.Generic.List<GraphicsVisibilityConditionInfoDto>(ConditionControls.Count);
                }
                ConditionControls.Save(pLCTriggerConditionInfoDto.ConditionControls);
            }
        }

        public static readonly PropertyInfo<PLCTriggerConditionType> ConditionProperty =
            RegisterProperty<PLCTriggerConditionType>(c => c.Condition);

        public static readonly PropertyInfo<TriggerMode> TriggerModeProperty =
            RegisterProperty<TriggerMode>(c => c.TriggerMode);

        public static readonly PropertyInfo<bool> IsAutoResetProperty =
            RegisterProperty<bool>(c => c.IsAutoReset);

        /// <summary>
        /// Registered as a child relationship, so CSLA treats the collection as a child object of
        /// this one rather than as a plain value.
        /// </summary>
        public static readonly PropertyInfo<GraphicsVisibilityConditionCollection>
            ConditionControlsProperty = RegisterProperty<GraphicsVisibilityConditionCollection>(c => c
                .ConditionControls, RelationshipTypes.Child);
    }
}
