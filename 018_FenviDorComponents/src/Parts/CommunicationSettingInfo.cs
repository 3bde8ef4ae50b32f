/*
 * Holds a communication setting's visibility choice as a CSLA child business object: a
 * VisibilityType plus a child GraphicsVisibilityInfo whose Enabled flag follows whether the type
 * is Condition. New instances come from CreateAsChild and loaded ones from FetchAsChild, both
 * through the data portal into Child_Create or Child_Fetch, and Save writes the state back into a
 * DTO. Changes to VisibilityType, and any change bubbling up from the child, rerun the Enabled
 * sync. ConditionVisibilityRule then checks that a Condition choice names at least one control
 * condition.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Rules;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Components.Graphicses.CommunicationSetting;
using FenviDor.Hmi.Components.Graphicses.GraphicsVisibilityConditionSetting;
using FenviDor.Hmi.Components.Graphicses.VisiblityCommonSetting;
using FenviDor.Hmi.Reference;
using FenviDor.Model;
using FenviDor.Reference;

namespace FenviDor.Components.Parts
{
    /// <summary>
    /// 通讯配置信息
    /// </summary>
    /// <seealso cref="FenviDor.Model.XmlModelBase{CommunicationSettingInfo}" />
    /// <seealso cref="FenviDor.Hmi.Components.Graphicses.CommunicationSetting.ICommunicationSettingModel" />
    [Serializable]
    public class CommunicationSettingInfo
        : XmlModelBase<CommunicationSettingInfo>
        , ICommunicationSettingModel
    {
        /// <summary>
        /// The visibility type property
        /// </summary>
        public static readonly PropertyInfo<VisibilityType> VisibilityTypeProperty = RegisterProperty<VisibilityType>(c => c.VisibilityType);
        /// <summary>
        /// 可见性方式。
        /// </summary>
        public VisibilityType VisibilityType
        {
            get { return GetProperty(VisibilityTypeProperty); }
            set { SetProperty(VisibilityTypeProperty, value); }
        }


        /// <summary>
        /// The visibility information property
        /// </summary>
        public static readonly PropertyInfo<GraphicsVisibilityInfo> VisibilityInfoProperty = RegisterProperty<GraphicsVisibilityInfo>(c => c.VisibilityInfo, RelationshipTypes.Child);
        /// <summary>
        /// 图形显示条件信息。
        /// </summary>
        public GraphicsVisibilityInfo VisibilityInfo
        {
            get { return GetProperty(VisibilityInfoProperty); }
            set { SetProperty(VisibilityInfoProperty, value); }
        }

        /// <summary>
        /// Explicit interface implementation, so callers that see only the visibility-setting
        /// interface get the child as its graphics visibility model; through that interface it is
        /// read-only.
        /// </summary>
        IGraphicsVisibilityModel IVisiblitySettingModel.VisibilityInfo
        {
            get { return VisibilityInfo; }
        }

        /// <summary>
        /// Private, so instances are made only through the data portal factory methods below.
        /// </summary>
        private CommunicationSettingInfo()
        {
            
        }

        /// <summary>
        /// 创建作为子对象的 <see cref="CommunicationSettingInfo" /> 的新实例。
        /// </summary>
        /// <returns></returns>
        public static CommunicationSettingInfo CreateAsChild()
        {
            // The data portal constructs the object and then calls Child_Create, which fills in
            // the child visibility info.
            return DataPortal.CreateChild<CommunicationSettingInfo>();
        }

        protected override void Child_Create()
        {
            // BypassPropertyChecks keeps the assignments below from running rules and
            // PropertyHasChanged while the object is being set up.
            using (BypassPropertyChecks)
            {
                VisibilityInfo = GraphicsVisibilityInfo.CreateAsChild();
                // The child starts disabled here and is switched on only once VisibilityType is
                // set to Condition through PropertyHasChanged.
                VisibilityInfo.Enabled = false;
            }
            base.Child_Create();
        }

        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            // Keeps the child's Enabled flag equal to "type is Condition": switching to Condition
            // sets it true, and switching to any other type sets it false. VisibilityInfo must
            // already exist when this runs.
            if (property == VisibilityTypeProperty)
            {
                VisibilityInfo.Enabled = VisibilityType == VisibilityType.Condition;
            }
            base.PropertyHasChanged(property);
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // The rule is attached to VisibilityTypeProperty, so it runs when that property
            // changes and its error is shown there.
            BusinessRules.AddRule(new ConditionVisibilityRule(VisibilityTypeProperty));
        }

        /// <summary>
        /// Any change inside the child is routed as a VisibilityType change, which re-syncs Enabled
        /// and reruns the rules on VisibilityType. For example, clearing the last control condition
        /// in the child brings back the rule error.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            PropertyHasChanged(VisibilityTypeProperty);
        }

        /// <summary>
        /// 初始化引用关联。
        /// </summary>
        /// <param name="referenceRelations"></param>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            // Records VisibilityInfoProperty against VisibilityTypeProperty as a reference
            // relation, with null as the third argument.
            referenceRelations.Add(new ReferenceRelationInfo(VisibilityInfoProperty, VisibilityTypeProperty, null));
        }

        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // VisibilityInfo counts as effective only in Condition mode; every other property
            // falls back to the base decision.
            if (property == VisibilityInfoProperty)
            {
                return VisibilityType == VisibilityType.Condition;
            }
            return base.IsPropertyEffective(property);
        }

        /// <summary>
        /// 获取作为子对象的 <see cref="CommunicationSettingInfo"/> 的新实例。
        /// </summary>
        public static CommunicationSettingInfo FetchAsChild(CommunicationSettingInfoDto communicationSettingInfoDto)
        {
            return DataPortal.FetchChild<CommunicationSettingInfo>(communicationSettingInfoDto);
        }
        /// <summary>
        /// Reached by the data portal from FetchAsChild; it is private and found by reflection,
        /// which is why it carries UsedImplicitly.
        /// </summary>
        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(CommunicationSettingInfoDto communicationSettingInfoDto)
        {
            if (communicationSettingInfoDto == null) throw new ArgumentNullException("communicationSettingInfoDto");
            using (BypassPropertyChecks)
            {
                // VisibilityType is read first because the fallback branch below uses it to decide
                // Enabled.
                VisibilityType = communicationSettingInfoDto.VisibilityType.FromDto();
                // When the DTO has no VisibilityInfo, a new child is created, enabled only when
                // VisibilityType is Condition.
                if (communicationSettingInfoDto.VisibilityInfo != null)
                {
                    VisibilityInfo = GraphicsVisibilityInfo.FetchAsChild(communicationSettingInfoDto.VisibilityInfo);
                }
                else
                {
                    VisibilityInfo = GraphicsVisibilityInfo.CreateAsChild();
                    VisibilityInfo.Enabled = VisibilityType == VisibilityType.Condition;
                }
            }
        }

        #region Public Methods

        /// <summary>
        /// Writes the current state into an existing DTO and creates the nested visibility DTO on
        /// demand, so a DTO loaded without one gains it. If VisibilityInfo is null, the DTO's
        /// existing visibility entry is left as it was.
        /// </summary>
        public void Save(CommunicationSettingInfoDto communicationSettingInfoDto)
        {
            if (communicationSettingInfoDto == null) throw new ArgumentNullException("communicationSettingInfoDto");
            communicationSettingInfoDto.VisibilityType = VisibilityType.ToDto();
            if (VisibilityInfo != null)
            {
                if (communicationSettingInfoDto.VisibilityInfo == null)
                {
                    communicationSettingInfoDto.VisibilityInfo = new GraphicsVisibilityInfoDto();
                }
                VisibilityInfo.Save(communicationSettingInfoDto.VisibilityInfo);
            }
        }

        #endregion Public Methods
    }
}
