/*
 * Holds the settings of a pipeline part's flow blocks: flow-area and block sizes, block direction,
 * a constant speed or a speed address, and optional trigger conditions. Instances come from
 * CreateAsChild with fixed defaults or from FetchAsChild, whose Child_Fetch first upgrades an
 * older FlowBlockNormalInfoDto to version 2. Save writes the values back. Business rules require
 * an address when speed comes from variables and at least one condition when condition flow is on,
 * and they keep the flow area within the parent PipelineInfo's size minus its wall thickness.
 * Property changes, child changes and reference events re-run these rules.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.Components.Parts.PipelinePart;
using FenviDor.Hmi.Components.Parts.PipelinePart.FlowBlock;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Reference;
using FenviDor.HMIWizard;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using FenviDor.Services.Fs;

namespace FenviDor.Components.Parts.PipelinePart
{
    [Serializable]
    public class FlowBlockNormalInfo : XmlModelBase<FlowBlockNormalInfo>, IFlowBlockNormalModel
    {
        public static readonly PropertyInfo<int> FlowAreaWidthProperty = RegisterProperty<int>(c => c.FlowAreaWidth);

        public int FlowAreaWidth
        {
            get { return GetProperty(FlowAreaWidthProperty); }
            set { SetProperty(FlowAreaWidthProperty, value); }
        }

        public static readonly PropertyInfo<int> FlowAreaLengthProperty = RegisterProperty<int>(c => c.FlowAreaLength);

        public int FlowAreaLength
        {
            get { return GetProperty(FlowAreaLengthProperty); }
            set { SetProperty(FlowAreaLengthProperty, value); }
        }


        public static readonly PropertyInfo<int> FlowBlockWidthProperty = RegisterProperty<int>(c => c.FlowBlockWidth);

        public int FlowBlockWidth
        {
            get { return GetProperty(FlowBlockWidthProperty); }
            set { SetProperty(FlowBlockWidthProperty, value); }
        }

        /// <summary>
        /// Although named for a length, this property backs FlowBlockSpace, and Save and
        /// Child_Fetch map it to the DTO's FlowBlockLength field.
        /// </summary>
        public static readonly PropertyInfo<int> FlowBlockLengthProperty = RegisterProperty<int>(c => c.FlowBlockSpace);

        public int FlowBlockSpace
        {
            get { return GetProperty(FlowBlockLengthProperty); }
            set { SetProperty(FlowBlockLengthProperty, value); }
        }

        /// <summary>
        /// The setter is private, so the address object is only replaced in Child_Create and
        /// Child_Fetch; elsewhere it is edited in place, and OnChildChanged picks up those edits.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> FlowDirAddressProperty = RegisterProperty<AddressInfo>(c => c.FlowDirAddress);

        [NotNull]
        public AddressInfo FlowDirAddress
        {
            get { return GetProperty(FlowDirAddressProperty); }
            private set { SetProperty(FlowDirAddressProperty, value); }
        }

        public static readonly PropertyInfo<FlowBlockDirectionType> FlowBlockDirectionProperty = RegisterProperty<FlowBlockDirectionType>(c => c.FlowBlockDirection);

        public FlowBlockDirectionType FlowBlockDirection
        {
            get { return GetProperty(FlowBlockDirectionProperty); }
            set { SetProperty(FlowBlockDirectionProperty, value); }
        }

        public static readonly PropertyInfo<StationNoType> SpeedTypeProperty = RegisterProperty<StationNoType>(c => c.SpeedType);

        public StationNoType SpeedType
        {
            get { return GetProperty(SpeedTypeProperty); }
            set { SetProperty(SpeedTypeProperty, value); }
        }

        /// <summary>
        /// Selects where the speed comes from: Constant uses ConstantSpeed, while Variables makes
        /// FlowDirAddress effective and required.
        /// </summary>
        public static readonly PropertyInfo<FenviDor.GraphicsDesigner.Presentation.Shapes.ValuesType> SpeedTypesProperty = RegisterProperty<FenviDor.GraphicsDesigner.Presentation.Shapes.ValuesType>(c => c.SpeedTypes);

        public FenviDor.GraphicsDesigner.Presentation.Shapes.ValuesType SpeedTypes
        {
            get { return GetProperty(SpeedTypesProperty); }
            set { SetProperty(SpeedTypesProperty, value); }
        }

        public static readonly PropertyInfo<int> ConstantSpeedProperty = RegisterProperty<int>(c => c.ConstantSpeed);

        public int ConstantSpeed
        {
            get { return GetProperty(ConstantSpeedProperty); }
            set { SetProperty(ConstantSpeedProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsUseConditionFlowProperty = RegisterProperty<bool>(c => c.IsUseConditionFlow);

        public bool IsUseConditionFlow
        {
            get { return GetProperty(IsUseConditionFlowProperty); }
            set { SetProperty(IsUseConditionFlowProperty, value); }
        }

        /// <summary>
        /// Registered as a child relationship, so changes inside the collection reach
        /// OnChildChanged, which re-runs the at-least-one-condition rule.
        /// </summary>
        public static readonly PropertyInfo<GraphicsVisibilityConditionCollection> TriggerConditionsProperty =
            RegisterProperty<GraphicsVisibilityConditionCollection>(c => c.TriggerConditions,
                RelationshipTypes.Child);

        public GraphicsVisibilityConditionCollection TriggerConditions
        {
            get { return GetProperty(TriggerConditionsProperty); }
            private set { SetProperty(TriggerConditionsProperty, value); }
        }

        /// <summary>
        /// The explicit interface members expose the same address and condition objects through the
        /// narrower interface types.
        /// </summary>
        IWritableAddress IFlowBlockNormalModel.FlowDirAddress
        {
            get { return FlowDirAddress; }
        }

        IEnumerable<IGraphicsConditionModel> IFlowBlockNormalModel.TriggerConditions
        {
            get { return TriggerConditions; }
        }

        private FlowBlockNormalInfo()
        {
        }

        /// <summary>
        /// FlowDirAddress counts as effective only while SpeedTypes is Variables; the other
        /// properties defer to the base class.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == FlowDirAddressProperty)
            {
                return SpeedTypes == FenviDor.GraphicsDesigner.Presentation.Shapes.ValuesType.Variables;
            }
            return base.IsPropertyEffective(property);
        }

        protected override void AddBusinessRules()
        {
            // Changing SpeedTypes re-runs FlowDirAddress's rules, so the empty-address error
            // appears or clears as soon as the speed source switches.
            BusinessRules.AddRule(new Dependency(SpeedTypesProperty, FlowDirAddressProperty));

            // Likewise, toggling IsUseConditionFlow re-runs the TriggerConditions rule without the
            // collection having to change.
            BusinessRules.AddRule(new Dependency(IsUseConditionFlowProperty, TriggerConditionsProperty));
            BusinessRules.AddRule(new Lambda(FlowDirAddressProperty, c =>
            {
                var target = (FlowBlockNormalInfo)c.Target;
                if (target.SpeedTypes == FenviDor.GraphicsDesigner.Presentation.Shapes.ValuesType.Constant)
                {
                    return;
                }
                // A Constant source has already returned, so in effect this reports an error only
                // when SpeedTypes is Variables and the address is empty.
                if (target.IsPropertyEffective(FlowDirAddressProperty) && target.FlowDirAddress.IsEmpty)
                {
                    c.AddErrorResult(FlowDirAddressProperty, StringParser.Parse("${res:FenviDor.Components.Parts.TimerPart.TriggerAndBreak.AddressNotNull}"));
                }
            }));
            // With condition flow on and zero conditions, the rule adds an error; with it off, an
            // empty collection is accepted.
            BusinessRules.AddRule(new Lambda(TriggerConditionsProperty, t =>
            {
                var flow = (FlowBlockNormalInfo)t.Target;
                if (flow.IsUseConditionFlow && flow.TriggerConditions.Count == 0)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.TimerPart.TriggerAndBreak.ConditionOne}"));
                }
            }));
            // Both flow-area rules need a PipelineInfo parent. Without one they return early and
            // add nothing.
            AddFlowAreaLengthPropertyRule();
            AddFlowAreaWidthPropertyRule();
            base.AddBusinessRules();
        }

        private void AddFlowAreaLengthPropertyRule()
        {
            // The error is raised when FlowAreaLength exceeds the pipeline's extent along the
            // flow. For example, a Horizontal pipeline 200 wide accepts the default length of 180
            // but rejects 201.
            var rule = new Lambda(FlowAreaLengthProperty, t =>
            {
                var target = t.Target as FlowBlockNormalInfo;
                var pipeline = target?.Parent as PipelineInfo;
                if (pipeline == null)
                {
                    return;
                }
                // For these five directions (straight horizontal and the elbows) the flow runs along the element's width. So the length
                // is bounded by Position.Width, and for Vertical it is bounded by Position.Height. Any
                // other direction gets no length check.
                if (pipeline.PipelineSettings.PipeDirection == PipelineDirectionType.Horizontal ||
                    pipeline.PipelineSettings.PipeDirection == PipelineDirectionType.UpperLeft ||
                    pipeline.PipelineSettings.PipeDirection == PipelineDirectionType.UpperRight ||
                    pipeline.PipelineSettings.PipeDirection == PipelineDirectionType.BottomLeft ||
                    pipeline.PipelineSettings.PipeDirection == PipelineDirectionType.BottomRight)
                {
                    if (target.FlowAreaLength > pipeline.DisplaySettings.Position.Width)
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FlowAreaLengthLessThanControlWidth}"));
                    }
                }
                // For Vertical, the same bound uses Position.Height. A direction outside these six
                // produces no error here.
                if (pipeline.PipelineSettings.PipeDirection == PipelineDirectionType.Vertical &&
                    target.FlowAreaLength > pipeline.DisplaySettings.Position.Height)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FlowAreaLengthLessThanControlHeight}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        private void AddFlowAreaWidthPropertyRule()
        {
            // The flow area's width must fit across the pipe inside both walls, so twice
            // PipeTickness is subtracted from the cross dimension.
            var rule = new Lambda(FlowAreaWidthProperty, t =>
            {
                var target = t.Target as FlowBlockNormalInfo;
                var pipeline = target?.Parent as PipelineInfo;
                if (pipeline == null)
                {
                    return;
                }
                if (pipeline.PipelineSettings.PipeDirection == PipelineDirectionType.Horizontal ||
                    pipeline.PipelineSettings.PipeDirection == PipelineDirectionType.UpperLeft ||
                    pipeline.PipelineSettings.PipeDirection == PipelineDirectionType.UpperRight ||
                    pipeline.PipelineSettings.PipeDirection == PipelineDirectionType.BottomLeft ||
                    pipeline.PipelineSettings.PipeDirection == PipelineDirectionType.BottomRight)
                {
                    // Example: a Horizontal pipeline with Position.Height 40 and PipeTickness 5
                    // allows at most 40 - 5*2 = 30, so the default width of 5 passes and 31 fails.
                    if (target.FlowAreaWidth > pipeline.DisplaySettings.Position.Height - pipeline.PipelineSettings.PipeTickness * 2)
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FlowAreaWidthLessThanControlHeight}"));
                    }
                }
                // For Vertical, the cross dimension is Position.Width, reduced in the same way.
                if (pipeline.PipelineSettings.PipeDirection == PipelineDirectionType.Vertical &&
                    target.FlowAreaWidth > pipeline.DisplaySettings.Position.Width - pipeline.PipelineSettings.PipeTickness * 2)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FlowAreaWidthLessThanControlHeight}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Public so other code can re-run both size rules, for instance after the parent
        /// pipeline's size or direction changes, since these rules read values this object does not
        /// own.
        /// </summary>
        public void CheckFlowAreaRule()
        {
            BusinessRules.CheckRules(FlowAreaLengthProperty);
            BusinessRules.CheckRules(FlowAreaWidthProperty);
        }

        /// <summary>
        /// Size edits re-run their rule explicitly after the base handling, so a new length or
        /// width is checked at once against the parent's current dimensions.
        /// </summary>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);
            if (property == FlowAreaLengthProperty)
            {
                BusinessRules.CheckRules(FlowAreaLengthProperty);
            }
            else if (property == FlowAreaWidthProperty)
            {
                BusinessRules.CheckRules(FlowAreaWidthProperty);
            }
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // Only notifications that carry both a child and property-change arguments are handled
            // here. All others go straight to the base handler.
            if (e.ChildObject != null && e.PropertyChangedArgs != null)
            {
                if (e.ChildObject == FlowDirAddress)
                {
                    // An "Abbreviation" change or an empty property name, which conventionally
                    // means the whole object changed, is routed through PropertyHasChanged for
                    // FlowDirAddressProperty so the address rule sees the edited address.
                    if (e.PropertyChangedArgs.PropertyName == "Abbreviation" ||
                        e.PropertyChangedArgs.PropertyName == string.Empty)
                    {
                        PropertyHasChanged(FlowDirAddressProperty);
                    }
                }
                else if (e.ChildObject == TriggerConditions)
                {
                    // Only "Count" changes, which are adds and removes, re-run the
                    // at-least-one-condition rule and raise a change notice; edits inside a
                    // condition do not.
                    if (e.PropertyChangedArgs.PropertyName == "Count")
                    {
                        CheckRulesAndNotifyChanged(TriggerConditionsProperty);
                    }
                }
            }
            base.OnChildChanged(e);
        }

        /// <summary>
        /// DataPortal.CreateChild dispatches to Child_Create with the same two arguments.
        /// </summary>
        [NotNull]
        public static FlowBlockNormalInfo CreateAsChild(double defaultPipeWidth, double defaultLength)
        {
            return DataPortal.CreateChild<FlowBlockNormalInfo>(defaultPipeWidth, defaultLength);
        }

        protected void Child_Create(double defaultPipeWidth, double defaultLength)
        {
            // BypassPropertyChecks lets the defaults be assigned without running rules or raising
            // change notifications for each setter.
            using (BypassPropertyChecks)
            {
                FlowAreaLength = 180;
                FlowAreaWidth = 5;
                FlowBlockSpace = 8;
                FlowBlockWidth = 12;
                // The new address is set up as a Word address of 3 words, and its
                // DataTypeIsVisible and WordCountIsVisible flags are cleared. Speed starts as
                // Constant at 5, so the address is not yet required.
                FlowDirAddress = AddressInfo.CreateAsChild();
                FlowDirAddress.AddressType = AddressType.Word;
                FlowDirAddress.SetWordCount(3);
                FlowDirAddress.DataTypeIsVisible = false;
                FlowDirAddress.WordCountIsVisible = false;
                SpeedTypes = FenviDor.GraphicsDesigner.Presentation.Shapes.ValuesType.Constant;
                ConstantSpeed = 5;
                TriggerConditions = GraphicsVisibilityConditionCollection.CreateAsChild();
            }
            // The base creation step runs only after every default, including both child objects,
            // has been assigned.
            base.Child_Create();
        }

        /// <summary>
        /// The argument is checked here before DataPortal.FetchChild dispatches to Child_Fetch.
        /// </summary>
        [NotNull]
        public static FlowBlockNormalInfo FetchAsChild([NotNull] FlowBlockNormalInfoDto flowBlockNormalInfoDto)
        {
            if (flowBlockNormalInfoDto == null)
            {
                throw new ArgumentNullException("flowBlockNormalInfoDto");
            }
            return DataPortal.FetchChild<FlowBlockNormalInfo>(flowBlockNormalInfoDto);
        }

        [UsedImplicitly, Obfuscation]
        private void Child_Fetch([NotNull] FlowBlockNormalInfoDto flowBlockNormalInfoDto)
        {
            if (flowBlockNormalInfoDto == null)
            {
                throw new ArgumentNullException("flowBlockNormalInfoDto");
            }
            // A DTO below version 1 is given the Variables speed source, condition flow off and an
            // empty condition list, and is marked version 2. The version-2 step below is therefore
            // skipped, and the DTO's SpeedType is ignored.
            if (flowBlockNormalInfoDto.Version < 1)
            {
                flowBlockNormalInfoDto.SpeedTypes = FenviDor.GraphicsDesigner.Presentation.Shapes.ValuesTypeDto.Variables;
                flowBlockNormalInfoDto.IsUseConditionFlow = false;
                flowBlockNormalInfoDto.TriggerConditions = new List<GraphicsVisibilityConditionInfoDto>();
                flowBlockNormalInfoDto.Version = 2;
            }
            // A version-1 DTO derives SpeedTypes from SpeedType: Constant maps to Constant and
            // Variable maps to Variables. Any other SpeedType leaves SpeedTypes as it was read.
            // This step mutates the caller's DTO.
            if (flowBlockNormalInfoDto.Version < 2)
            {
                switch (flowBlockNormalInfoDto.SpeedType)
                {
                    case StationNoTypeDto.Constant:
                        flowBlockNormalInfoDto.SpeedTypes = FenviDor.GraphicsDesigner.Presentation.Shapes.ValuesTypeDto.Constant;
                        break;
                    case StationNoTypeDto.Variable:
                        flowBlockNormalInfoDto.SpeedTypes = FenviDor.GraphicsDesigner.Presentation.Shapes.ValuesTypeDto.Variables;
                        break;
                }
            }
            // Values are loaded with checks bypassed, so rules and notifications do not fire
            // during loading.
            using (BypassPropertyChecks)
            {
                FlowAreaLength = flowBlockNormalInfoDto.FlowAreaLength;
                FlowAreaWidth = flowBlockNormalInfoDto.FlowAreaWidth;
                // The DTO's FlowBlockLength field feeds FlowBlockSpace, mirroring Save.
                FlowBlockSpace = flowBlockNormalInfoDto.FlowBlockLength;
                FlowBlockWidth = flowBlockNormalInfoDto.FlowBlockWidth;
                FlowDirAddress = AddressInfo.FetchAsChild(flowBlockNormalInfoDto.FlowDirAddress);
                FlowBlockDirection = flowBlockNormalInfoDto.FlowBlockDirection.FromDto();
                SpeedTypes = flowBlockNormalInfoDto.SpeedTypes.FromDto();
                IsUseConditionFlow = flowBlockNormalInfoDto.IsUseConditionFlow;
                // Child collections and the address are rebuilt through their own FetchAsChild
                // factories from the DTO's nested data.
                TriggerConditions = GraphicsVisibilityConditionCollection.FetchAsChild(flowBlockNormalInfoDto.TriggerConditions);
                ConstantSpeed = flowBlockNormalInfoDto.ConstantSpeed;
            }
        }

        /// <summary>
        /// Save copies state into a caller-supplied DTO and does not create a new one.
        /// </summary>
        public void Save([NotNull] FlowBlockNormalInfoDto flowBlockNormalInfoDto)
        {
            if (flowBlockNormalInfoDto == null)
            {
                throw new ArgumentNullException("flowBlockNormalInfoDto");
            }
            // Missing nested DTOs are created first, because the child Save methods write into an
            // existing target.
            if (flowBlockNormalInfoDto.FlowDirAddress == null)
            {
                flowBlockNormalInfoDto.FlowDirAddress = new AddressInfoDto();
            }
            FlowDirAddress.Save(flowBlockNormalInfoDto.FlowDirAddress);
            flowBlockNormalInfoDto.FlowAreaLength = FlowAreaLength;
            flowBlockNormalInfoDto.FlowAreaWidth = FlowAreaWidth;
            flowBlockNormalInfoDto.FlowBlockLength = FlowBlockSpace;
            flowBlockNormalInfoDto.FlowBlockWidth = FlowBlockWidth;
            flowBlockNormalInfoDto.FlowBlockDirection = FlowBlockDirection.ToDto();
            flowBlockNormalInfoDto.SpeedTypes = SpeedTypes.ToDto();
            flowBlockNormalInfoDto.ConstantSpeed = ConstantSpeed;
            if (flowBlockNormalInfoDto.TriggerConditions == null)
            {
                flowBlockNormalInfoDto.TriggerConditions = new List<GraphicsVisibilityConditionInfoDto>();
            }
            TriggerConditions.Save(flowBlockNormalInfoDto.TriggerConditions);
            flowBlockNormalInfoDto.IsUseConditionFlow = IsUseConditionFlow;
            // Version is always written as 2, so a saved DTO skips both upgrade steps when it is
            // fetched again.
            flowBlockNormalInfoDto.Version = 2;
        }

        /// <summary>
        /// Once the object is referenced in a project, the address and flow-area rules are re-run
        /// against the current state.
        /// </summary>
        protected override void OnReferenced(IHmiProject projectContext)
        {
            base.OnReferenced(projectContext);
            BusinessRules.CheckRules(FlowDirAddressProperty);
            CheckFlowAreaRule();
        }

        /// <summary>
        /// When the object is unreferenced, the same rules run again so their results match the new
        /// state.
        /// </summary>
        protected override void OnUnReferenced()
        {
            base.OnUnReferenced();
            BusinessRules.CheckRules(FlowDirAddressProperty);
            CheckFlowAreaRule();
        }

        /// <summary>
        /// A relation of type Address is registered between FlowDirAddressProperty and
        /// SpeedTypesProperty, on top of the relations the base class supplies.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(FlowDirAddressProperty, SpeedTypesProperty, ReferenceTypes.Address));
        }
    }
}
