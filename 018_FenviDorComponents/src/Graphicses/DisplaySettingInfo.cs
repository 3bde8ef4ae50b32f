/*
 * Holds a graphic's visibility mode and the visibility condition that goes with it, and moves both
 * to and from DisplaySettingInfoDto. VisibilityType picks the mode, and the child
 * GraphicsVisibilityInfo is enabled and counted as effective only while that mode is Condition.
 * Instances come from CreateAsChild or FetchAsChild, which go through the CSLA data portal to
 * Child_Create or Child_Fetch. Both of these leave a VisibilityInfo in place, which
 * OnPropertyChanged relies on. Changes inside the condition re-check the rule registered on
 * VisibilityType, and Save copies state into a DTO the caller supplies.
 */
namespace FenviDor.Components.Graphicses
{
    using Csla;
    using Csla.Core;
    using FenviDor.Hmi.Components.Graphicses;
    using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
    using FenviDor.Hmi.Components.Graphicses.GraphicsVisibilityConditionSetting;
    using FenviDor.Hmi.Components.Graphicses.VisiblityCommonSetting;
    using FenviDor.Hmi.Reference;
    using FenviDor.Model;
    using FenviDor.Reference;
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using Torvoto.Annotations;

    [Serializable]
    public class DisplaySettingInfo : XmlModelBase<DisplaySettingInfo>, IDisplaySettingModel, IVisiblitySettingModel
    {
        /// <summary>
        /// Registered CSLA managed property. OnPropertyChanged compares against its Name to keep
        /// VisibilityInfo.Enabled in step with the mode.
        /// </summary>
        public static readonly PropertyInfo<VisibilityType> VisibilityTypeProperty = RegisterProperty<VisibilityType>(c => c.VisibilityType);
        public VisibilityType VisibilityType
        {
            get { return GetProperty(VisibilityTypeProperty); }
            set { SetProperty(VisibilityTypeProperty, value); }
        }

        /// <summary>
        /// The manual display flags (display, flash, acousto-optic); not part of the saved form.
        /// </summary>
        public FenviDor.Components.Common.Condition.ManualDisplayDto ManualDisplay { get; set; }

        /// <summary>
        /// Registered as a child relationship, so the condition's edit state and validity roll up
        /// into this object.
        /// </summary>
        public static readonly PropertyInfo<GraphicsVisibilityInfo> VisibilityInfoProperty = RegisterProperty<GraphicsVisibilityInfo>(c => c.VisibilityInfo, RelationshipTypes.Child);
        public GraphicsVisibilityInfo VisibilityInfo
        {
            get { return GetProperty(VisibilityInfoProperty); }
            set { SetProperty(VisibilityInfoProperty, value); }
        }
        IGraphicsVisibilityModel IVisiblitySettingModel.VisibilityInfo
        {
            get { return VisibilityInfo; }
        }

        /// <summary>
        /// Private, so instances are built only through the data portal factories below.
        /// </summary>
        private DisplaySettingInfo()
        {
        }

        public static DisplaySettingInfo CreateAsChild()
        {
            return DataPortal.CreateChild<DisplaySettingInfo>();
        }

        /// <summary>
        /// Runs on CreateAsChild. The condition starts disabled. The assignments run under
        /// BypassPropertyChecks so no property checks apply while the object is built.
        /// base.Child_Create comes last, after the child exists.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                VisibilityInfo = GraphicsVisibilityInfo.CreateAsChild();
                VisibilityInfo.Enabled = false;
            }

            base.Child_Create();
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            // Example: setting VisibilityType to Condition enables the condition, and setting any
            // other value disables it.
            if (propertyName == VisibilityTypeProperty.Name)
            {
                // Creation and fetch both supply a VisibilityInfo, so it is not null here.
                VisibilityInfo.Enabled = (VisibilityType == VisibilityType.Condition);
            }
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // The rule is attached to VisibilityType, so its result is reported on that property
            // rather than on the child.
            BusinessRules.AddRule(new Rules.ConditionVisibilityRule(VisibilityTypeProperty));
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);

            // Any change raised by the condition object passes VisibilityTypeProperty to
            // CheckRulesAndNotifyChanged, so the rule on that property is looked at again after
            // edits inside the child.
            if (e.ChildObject is GraphicsVisibilityInfo)
            {
                CheckRulesAndNotifyChanged(VisibilityTypeProperty);
            }
        }

        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            // Records VisibilityInfo as related to VisibilityType for the base class's reference
            // handling.
            referenceRelations.Add(new ReferenceRelationInfo(VisibilityInfoProperty, VisibilityTypeProperty));
        }

        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // Example: with VisibilityType Condition the condition counts. With any other type it
            // is reported as not effective, though it is still kept and saved.
            if (property == VisibilityInfoProperty)
            {
                return VisibilityType == VisibilityType.Condition;
            }
            return base.IsPropertyEffective(property);
        }

        public static DisplaySettingInfo FetchAsChild(DisplaySettingInfoDto displaySettingInfoDto)
        {
            return DataPortal.FetchChild<DisplaySettingInfo>(displaySettingInfoDto);
        }

        [Obfuscation(Exclude = true)]
        [UsedImplicitly]
        private void Child_Fetch(DisplaySettingInfoDto displaySettingInfoDto)
        {
            if (displaySettingInfoDto == null)
            {
                throw new ArgumentNullException("displaySettingInfoDto");
            }

            using (this.BypassPropertyChecks)
            {
                // A condition present in the DTO is fetched as it is. Otherwise a fresh one is
                // created and enabled only when the loaded type is Condition.
                this.VisibilityType = VisibilityTypeExtension.FromDto(displaySettingInfoDto.VisibilityType);
                // When the DTO has no condition, a new one is created so that OnPropertyChanged
                // always has a VisibilityInfo to update.
                if (displaySettingInfoDto.VisibilityInfo != null)
                {
                    this.VisibilityInfo = GraphicsVisibilityInfo.FetchAsChild(displaySettingInfoDto.VisibilityInfo);
                }
                else
                {
                    this.VisibilityInfo = GraphicsVisibilityInfo.CreateAsChild();
                    this.VisibilityInfo.Enabled = (this.VisibilityType == VisibilityType.Condition);
                }
            }
        }

        public void Save(DisplaySettingInfoDto displaySettingInfoDto)
        {
            if (displaySettingInfoDto == null)
            {
                throw new ArgumentNullException("displaySettingInfoDto");
            }

            // Writes into the caller's DTO in place. An existing nested condition DTO is reused
            // and overwritten, and a null VisibilityInfo leaves the DTO's condition untouched.
            displaySettingInfoDto.VisibilityType = VisibilityTypeExtension.ToDto(VisibilityType);
            if (VisibilityInfo != null)
            {
                if (displaySettingInfoDto.VisibilityInfo == null)
                {
                    displaySettingInfoDto.VisibilityInfo = new GraphicsVisibilityInfoDto();
                }
                VisibilityInfo.Save(displaySettingInfoDto.VisibilityInfo);
            }
        }
    }
}
