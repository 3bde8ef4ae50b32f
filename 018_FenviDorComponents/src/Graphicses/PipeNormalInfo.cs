/*
 * Holds the design-time settings of a plain pipe graphic (position, style, colours, diameter, wall
 * thickness, an optional fill-colour address and a nested flow-effect object) as CSLA child
 * business objects and copies them to and from their DTOs. New objects get defaults in
 * Child_Create, loaded ones are filled from a DTO in Child_Fetch, and Save writes back into a
 * caller-supplied DTO. After creation, fetch or deserialization, Init hooks the PropertyChanged
 * event of each child address, so edits inside the address re-run the address rules of its owner.
 * Validation is done with CSLA lambda rules plus Dependency rules that re-check one property when
 * another changes.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Model;
using ICSharpCode.Core;
using GraphicsPosition = FenviDor.GraphicsDesign.GraphicsPosition;
using GraphicsPositionDto = FenviDor.GraphicsDesign.GraphicsPositionDto;
using FenviDor.Models.HMI;
using AddressInfo = FenviDor.Models.HMI.AddressInfo;
using AddressInfoDto = FenviDor.Models.HMI.AddressInfoDto;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// Each pipe owns one PipeFlowEffectInfo and up to two AddressInfo children, all registered as
    /// child relationships, so their state and validity are tracked by CSLA together with the
    /// pipe's own.
    /// </summary>
    [Serializable]
    public class PipeNormalInfo : XmlModelBase<PipeNormalInfo>
    {
        #region Business Properties

        /// <summary>
        /// Registered as a child so the position object takes part in the parent's edit and
        /// validity tracking; its setter is private because it is only replaced during create and
        /// fetch.
        /// </summary>
        public static readonly PropertyInfo<GraphicsPosition> PositionProperty =
            RegisterProperty<GraphicsPosition>(c => c.Position, RelationshipTypes.Child);
        public GraphicsPosition Position
        {
            get { return GetProperty(PositionProperty); }
            private set { SetProperty(PositionProperty, value); }
        }

        public static readonly PropertyInfo<PipeStyleType> PipeStyleTypeProperty =
            RegisterProperty<PipeStyleType>(c => c.PipeStyleType);
        public PipeStyleType PipeStyleType
        {
            get { return GetProperty(PipeStyleTypeProperty); }
            set { SetProperty(PipeStyleTypeProperty, value); }
        }

        public static readonly PropertyInfo<string> BorderColorProperty =
            RegisterProperty<string>(c => c.BorderColor);
        public string BorderColor
        {
            get { return GetProperty(BorderColorProperty); }
            set { SetProperty(BorderColorProperty, value); }
        }

        public static readonly PropertyInfo<string> FillColorProperty =
            RegisterProperty<string>(c => c.FillColor);
        public string FillColor
        {
            get { return GetProperty(FillColorProperty); }
            set { SetProperty(FillColorProperty, value); }
        }

        public static readonly PropertyInfo<int> DiameterProperty =
            RegisterProperty<int>(c => c.Diameter);
        public int Diameter
        {
            get { return GetProperty(DiameterProperty); }
            set { SetProperty(DiameterProperty, value); }
        }

        public static readonly PropertyInfo<int> ThicknessProperty =
            RegisterProperty<int>(c => c.Thickness);
        public int Thickness
        {
            get { return GetProperty(ThicknessProperty); }
            set { SetProperty(ThicknessProperty, value); }
        }

        /// <summary>
        /// When true, the fill colour is meant to be driven by FillColorChangeableAddress, and the
        /// address rule starts requiring a usable address.
        /// </summary>
        public static readonly PropertyInfo<bool> IsFillColorChangeableProperty =
            RegisterProperty<bool>(c => c.IsFillColorChangeable);
        public bool IsFillColorChangeable
        {
            get { return GetProperty(IsFillColorChangeableProperty); }
            set { SetProperty(IsFillColorChangeableProperty, value); }
        }

        public static readonly PropertyInfo<string> ChangeableFillColorProperty =
            RegisterProperty<string>(c => c.ChangeableFillColor);
        public string ChangeableFillColor
        {
            get { return GetProperty(ChangeableFillColorProperty); }
            set { SetProperty(ChangeableFillColorProperty, value); }
        }

        /// <summary>
        /// Private setter: the address object is only assigned in Child_Create or Child_Fetch,
        /// where Init then hooks its PropertyChanged event.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> FillColorChangeableAddressProperty =
            RegisterProperty<AddressInfo>(c => c.FillColorChangeableAddress, RelationshipTypes.Child);
        public AddressInfo FillColorChangeableAddress
        {
            get { return GetProperty(FillColorChangeableAddressProperty); }
            private set { SetProperty(FillColorChangeableAddressProperty, value); }
        }

        /// <summary>
        /// The backing field is named FlowEffectProperty while the property is PipeFlowEffect; the
        /// registration lambda ties them together.
        /// </summary>
        public static readonly PropertyInfo<PipeFlowEffectInfo> FlowEffectProperty =
            RegisterProperty<PipeFlowEffectInfo>(c => c.PipeFlowEffect, RelationshipTypes.Child);
        public PipeFlowEffectInfo PipeFlowEffect
        {
            get { return GetProperty(FlowEffectProperty); }
            private set { SetProperty(FlowEffectProperty, value); }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Private so instances come only through CreateAsChild or FetchAsChild via the data
        /// portal.
        /// </summary>
        private PipeNormalInfo() { }

        public static PipeNormalInfo CreateAsChild()
        {
            return DataPortal.CreateChild<PipeNormalInfo>();
        }
        #endregion

        #region Implemention of Interface & Overrides

        /// <summary>
        /// BypassPropertyChecks suppresses rule checks and change notices while the defaults are
        /// set; base.Child_Create then checks all rules once. With these defaults every rule
        /// passes: IsFillColorChangeable is false, Diameter 22 is at least 6, and Thickness 1 lies
        /// between 0 and 22 / 2 - 2 = 9.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                Position = GraphicsPosition.CreateAsChild();
                BorderColor = "Black";
                FillColor = "Gray";
                Diameter = 22;
                Thickness = 1;
                ChangeableFillColor = "White";
                // A new pipe always starts with an address object set to a word address. Its
                // abbreviation is filled in later.
                FillColorChangeableAddress = AddressInfo.CreateAsChild();
                FillColorChangeableAddress.AddressType = AddressType.Word;
                PipeFlowEffect = PipeFlowEffectInfo.CreateAsChild();
                // Must run after the address is assigned, otherwise there is no object to hook.
                Init();
            }

            base.Child_Create();
        }

        /// <summary>
        /// Child_Fetch calls this after copying the DTO, so the handler is attached to the freshly
        /// fetched address.
        /// </summary>
        protected override void OnFetched()
        {
            base.OnFetched();

            Init();
        }

        /// <summary>
        /// CSLA does not carry event handlers through serialization, so the address subscription is
        /// restored after a copy is deserialized.
        /// </summary>
        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);

            Init();
        }

        /// <summary>
        /// When the address is null, no handler is attached, and later edits have nothing to
        /// forward until a new address is hooked.
        /// </summary>
        private void Init()
        {
            if (FillColorChangeableAddress != null)
            {
                FillColorChangeableAddress.PropertyChanged += FillColorChangeableAddress_PropertyChanged;
            }
        }

        /// <summary>
        /// Routes any change inside the child address back to this object's address property, so
        /// the address rule is evaluated again and listeners see the property as changed.
        /// </summary>
        private void FillColorChangeableAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(FillColorChangeableAddressProperty);
        }

        /// <summary>
        /// Lets callers force a full validation, for example after a fetch, since Child_Fetch sets
        /// its values with rule checks bypassed.
        /// </summary>
        public void CheckRules()
        {
            BusinessRules.CheckRules();
        }

        /// <summary>
        /// Each Dependency makes a change to the first property re-run the rules of the second.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // Toggling IsFillColorChangeable re-checks the address rule, so an address error
            // appears or clears at once.
            BusinessRules.AddRule(new Dependency(IsFillColorChangeableProperty, FillColorChangeableAddressProperty));
            AddFillColorChangeableAddressRule();

            // Thickness is bounded by Diameter, so changing the diameter must re-check thickness
            // too.
            BusinessRules.AddRule(new Dependency(DiameterProperty, ThicknessProperty));
            AddDiameterRule();
            AddThicknessRule();
        }

        /// <summary>
        /// Reports an error on the address property only when the fill colour is switched to
        /// address-driven and the address is missing or has an empty abbreviation; when
        /// IsFillColorChangeable is false, any address is accepted.
        /// </summary>
        private void AddFillColorChangeableAddressRule()
        {
            var lambda = new Lambda(FillColorChangeableAddressProperty, t =>
            {
                var pipeNormalInfo = t.Target as PipeNormalInfo;
                if (pipeNormalInfo.IsFillColorChangeable)
                {
                    if (pipeNormalInfo.FillColorChangeableAddress == null || pipeNormalInfo.FillColorChangeableAddress.Abbreviation == string.Empty)
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Graphicses.FillColorAddressIsNotNull}"));
                    }
                }
            });
            BusinessRules.AddRule(lambda);
        }

        /// <summary>
        /// The minimum diameter is 6; below that no thickness can pass the thickness rule, since 6
        /// / 2 - 2 = 1.
        /// </summary>
        private void AddDiameterRule()
        {
            var lambda = new Lambda(DiameterProperty, t =>
            {
                if ((t.Target as PipeNormalInfo).Diameter < 6)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Graphicses.PipeDiameterMinValue}"));
                }
            });
            BusinessRules.AddRule(lambda);
        }

        /// <summary>
        /// Thickness must lie between 0 and Diameter / 2 - 2, using integer division.
        /// </summary>
        private void AddThicknessRule()
        {
            var lambda = new Lambda(ThicknessProperty, t =>
            {
                var pipeNormalInfo = t.Target as PipeNormalInfo;
                // Example: Diameter 22 gives 11 - 2 = 9; Diameter 7 gives 3 - 2 = 1, because 7 / 2
                // truncates to 3.
                int maxValue = pipeNormalInfo.Diameter / 2 - 2;
                // The negative check comes first, so a negative value gets only the minimum
                // message, never the maximum one.
                if (pipeNormalInfo.Thickness < 0)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Graphicses.PipeThicknessMinValue}"));
                }
                else if (pipeNormalInfo.Thickness > maxValue)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Graphicses.PipeThicknessMaxValue}"));
                }
            });
            BusinessRules.AddRule(lambda);
        }

        #endregion

        #region Data Portal

        /// <summary>
        /// Builds a pipe object from a DTO through the data portal, which calls Child_Fetch.
        /// </summary>
        public static PipeNormalInfo FetchAsChild(PipeNormalInfoDto pipeNormalInfoDto)
        {
            return DataPortal.FetchChild<PipeNormalInfo>(pipeNormalInfoDto);
        }

        /// <summary>
        /// A null DTO child leaves the matching property unset; it is not replaced with a default,
        /// unlike in Child_Create.
        /// </summary>
        [Obfuscation]
        void Child_Fetch(PipeNormalInfoDto pipeNormalInfoDto)
        {
            if (pipeNormalInfoDto == null)
            {
                throw new ArgumentNullException("pipeNormalInfoDto");
            }

            // Values are copied with rule checks suppressed, so invalid loaded values remain in
            // place until CheckRules is called.
            using (BypassPropertyChecks)
            {
                if(pipeNormalInfoDto.Position != null)
                {
                    Position = GraphicsPosition.FetchAsChild(pipeNormalInfoDto.Position);
                }
                // FromDto converts the DTO form of the style enum into the model form; Save uses
                // ToDto for the opposite direction.
                PipeStyleType = pipeNormalInfoDto.PipeStyleType.FromDto();
                BorderColor = pipeNormalInfoDto.BorderColor;
                FillColor = pipeNormalInfoDto.FillColor;
                Diameter = pipeNormalInfoDto.Diameter;
                Thickness = pipeNormalInfoDto.Thickness;
                IsFillColorChangeable = pipeNormalInfoDto.IsFillColorChangeable;
                ChangeableFillColor = pipeNormalInfoDto.ChangeableFillColor;
                if (pipeNormalInfoDto.FillColorChangeableAddress != null)
                {
                    FillColorChangeableAddress = AddressInfo.FetchAsChild(pipeNormalInfoDto.FillColorChangeableAddress);
                }
                if (pipeNormalInfoDto.PipeFlowEffect != null)
                {
                    PipeFlowEffect = PipeFlowEffectInfo.FetchAsChild(pipeNormalInfoDto.PipeFlowEffect);
                }
            }

            // Called explicitly so Init runs once all children from the DTO are in place.
            OnFetched();
        }

        /// <summary>
        /// Writes into an existing DTO instead of building a new one, creating nested DTOs only
        /// when they are missing.
        /// </summary>
        public void Save(PipeNormalInfoDto pipeNormalInfoDto)
        {
            if (pipeNormalInfoDto == null)
            {
                throw new ArgumentNullException("pipeNormalInfoDto");
            }
            // When this object has no position, the DTO's position is left as it was, not cleared;
            // the same holds for both child objects below.
            if (Position != null)
            {
                if (pipeNormalInfoDto.Position == null)
                {
                    pipeNormalInfoDto.Position = new GraphicsPositionDto();
                }
                Position.Save(pipeNormalInfoDto.Position);
            }
            pipeNormalInfoDto.PipeStyleType = PipeStyleType.ToDto();
            pipeNormalInfoDto.BorderColor = BorderColor;
            pipeNormalInfoDto.FillColor = FillColor;
            pipeNormalInfoDto.Diameter = Diameter;
            pipeNormalInfoDto.Thickness = Thickness;
            pipeNormalInfoDto.IsFillColorChangeable = IsFillColorChangeable;
            pipeNormalInfoDto.ChangeableFillColor = ChangeableFillColor;
            if (FillColorChangeableAddress != null)
            {
                if (pipeNormalInfoDto.FillColorChangeableAddress == null)
                {
                    pipeNormalInfoDto.FillColorChangeableAddress = new AddressInfoDto();
                }
                // The address object fills its own DTO, so its fields are handled by
                // AddressInfo.Save.
                FillColorChangeableAddress.Save(pipeNormalInfoDto.FillColorChangeableAddress);
            }
            if (PipeFlowEffect != null)
            {
                if (pipeNormalInfoDto.PipeFlowEffect == null)
                {
                    pipeNormalInfoDto.PipeFlowEffect = new PipeFlowEffectInfoDto();
                }
                PipeFlowEffect.Save(pipeNormalInfoDto.PipeFlowEffect);
            }
        }

        #endregion
    }

    /// <summary>
    /// Flow animation settings for a pipe; its address rule depends on two flags here,
    /// IsFlowControl and IsEnableFlowEffect.
    /// </summary>
    [Serializable]
    public class PipeFlowEffectInfo : XmlModelBase<PipeFlowEffectInfo>
    {
        public static readonly PropertyInfo<bool> IsEnableFlowEffectProperty =
            RegisterProperty<bool>(c => c.IsEnableFlowEffect);
        public bool IsEnableFlowEffect
        {
            get { return GetProperty(IsEnableFlowEffectProperty); }
            set { SetProperty(IsEnableFlowEffectProperty, value); }
        }

        public static readonly PropertyInfo<PipeFlowDirectionType> PipeFlowDirectionTypeProperty =
            RegisterProperty<PipeFlowDirectionType>(c => c.PipeFlowDirectionType);
        public PipeFlowDirectionType PipeFlowDirectionType
        {
            get { return GetProperty(PipeFlowDirectionTypeProperty); }
            set { SetProperty(PipeFlowDirectionTypeProperty, value); }
        }

        public static readonly PropertyInfo<PipeFlowSpeedType> PipeFlowSpeedTypeProperty =
            RegisterProperty<PipeFlowSpeedType>(c => c.PipeFlowSpeedType);
        public PipeFlowSpeedType PipeFlowSpeedType
        {
            get { return GetProperty(PipeFlowSpeedTypeProperty); }
            set { SetProperty(PipeFlowSpeedTypeProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsFlowControlProperty =
            RegisterProperty<bool>(c => c.IsFlowControl);
        public bool IsFlowControl
        {
            get { return GetProperty(IsFlowControlProperty); }
            set { SetProperty(IsFlowControlProperty, value); }
        }

        public static readonly PropertyInfo<AddressInfo> FlowControlAddressProperty =
            RegisterProperty<AddressInfo>(c => c.FlowControlAddress, RelationshipTypes.Child);
        /// <summary>
        /// Unlike the pipe's fill-colour address, this setter is public.
        /// </summary>
        public AddressInfo FlowControlAddress
        {
            get { return GetProperty(FlowControlAddressProperty); }
            set { SetProperty(FlowControlAddressProperty, value); }
        }

        public static readonly PropertyInfo<PipeFlowArrowStyleType> PipeFlowArrowStyleTypeProperty =
            RegisterProperty<PipeFlowArrowStyleType>(c => c.PipeFlowArrowStyleType);
        public PipeFlowArrowStyleType PipeFlowArrowStyleType
        {
            get { return GetProperty(PipeFlowArrowStyleTypeProperty); }
            set { SetProperty(PipeFlowArrowStyleTypeProperty, value); }
        }

        public static readonly PropertyInfo<string> ArrowColorProperty =
            RegisterProperty<string>(c => c.ArrowColor);
        public string ArrowColor
        {
            get { return GetProperty(ArrowColorProperty); }
            set { SetProperty(ArrowColorProperty, value); }
        }

        #region Constructors

        private PipeFlowEffectInfo() { }

        public static PipeFlowEffectInfo CreateAsChild()
        {
            return DataPortal.CreateChild<PipeFlowEffectInfo>();
        }
        #endregion

        #region Implemention of Interface & Overrides

        /// <summary>
        /// Only direction, address and arrow colour get explicit defaults; the flags start false,
        /// so the address rule passes at creation.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                PipeFlowDirectionType = PipeFlowDirectionType.TopLeftToLowerRight;
                FlowControlAddress = AddressInfo.CreateAsChild();
                // New flow control addresses start as word addresses, matching the fill colour
                // address of the pipe.
                FlowControlAddress.AddressType = AddressType.Word;
                ArrowColor = "White";
                // Hooks the new address before base.Child_Create checks the rules.
                Init();
            }

            base.Child_Create();
        }

        protected override void OnFetched()
        {
            base.OnFetched();

            Init();
        }

        /// <summary>
        /// Restores the address subscription, which CSLA does not carry through serialization.
        /// </summary>
        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);

            Init();
        }

        private void Init()
        {
            if (FlowControlAddress != null)
            {
                FlowControlAddress.PropertyChanged += FlowControlAddress_PropertyChanged;
            }
        }

        /// <summary>
        /// Forwards edits inside the flow-control address so its rule is re-evaluated.
        /// </summary>
        private void FlowControlAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(FlowControlAddressProperty);
        }

        public void CheckRules()
        {
            BusinessRules.CheckRules();
        }

        /// <summary>
        /// Both flags feed the address rule, so each gets its own Dependency to re-check the
        /// address when it flips.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            BusinessRules.AddRule(new Dependency(IsEnableFlowEffectProperty, FlowControlAddressProperty));

            BusinessRules.AddRule(new Dependency(IsFlowControlProperty, FlowControlAddressProperty));
            AddFlowControlAddressRule();
        }

        /// <summary>
        /// The address is required only when both the flow effect and flow control are on; if
        /// either is off, a missing or blank address is accepted.
        /// </summary>
        private void AddFlowControlAddressRule()
        {
            var lambda = new Lambda(FlowControlAddressProperty, t =>
            {
                var pipeNormalInfo = t.Target as PipeFlowEffectInfo;
                // Example: IsEnableFlowEffect true, IsFlowControl true, and an address with an
                // empty abbreviation give the error; switching IsFlowControl to false clears it
                // through the Dependency.
                if (pipeNormalInfo.IsFlowControl && pipeNormalInfo.IsEnableFlowEffect)
                {
                    if (pipeNormalInfo.FlowControlAddress == null || pipeNormalInfo.FlowControlAddress.Abbreviation == string.Empty)
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Graphicses.FlowControlAddressIsNotNull}"));
                    }
                }
            });
            BusinessRules.AddRule(lambda);
        }

        #endregion

        #region Data Portal

        public static PipeFlowEffectInfo FetchAsChild(PipeFlowEffectInfoDto pipeFlowEffectInfoDto)
        {
            return DataPortal.FetchChild<PipeFlowEffectInfo>(pipeFlowEffectInfoDto);
        }

        /// <summary>
        /// A null DTO address leaves FlowControlAddress unset, so Init hooks nothing and the
        /// address rule reports an error if both flags are on.
        /// </summary>
        [Obfuscation]
        void Child_Fetch(PipeFlowEffectInfoDto pipeFlowEffectInfoDto)
        {
            if (pipeFlowEffectInfoDto == null)
            {
                throw new ArgumentNullException("pipeFlowEffectInfoDto");
            }

            using (BypassPropertyChecks)
            {
                IsEnableFlowEffect = pipeFlowEffectInfoDto.IsEnableFlowEffect;
                PipeFlowDirectionType = pipeFlowEffectInfoDto.PipeFlowDirectionType.FromDto();
                PipeFlowSpeedType = pipeFlowEffectInfoDto.PipeFlowSpeedType.FromDto();
                IsFlowControl = pipeFlowEffectInfoDto.IsFlowControl;
                if (pipeFlowEffectInfoDto.FlowControlAddress != null)
                {
                    FlowControlAddress = AddressInfo.FetchAsChild(pipeFlowEffectInfoDto.FlowControlAddress);
                }
                PipeFlowArrowStyleType = pipeFlowEffectInfoDto.PipeFlowArrowStyleType.FromDto();
                ArrowColor = pipeFlowEffectInfoDto.ArrowColor;
            }

            // Runs Init after the address from the DTO is assigned.
            OnFetched();
        }

        /// <summary>
        /// Mirrors Child_Fetch field by field; a missing FlowControlAddress leaves the DTO's
        /// address untouched.
        /// </summary>
        public void Save(PipeFlowEffectInfoDto pipeFlowEffectInfoDto)
        {
            if (pipeFlowEffectInfoDto == null)
            {
                throw new ArgumentNullException("pipeFlowEffectInfoDto");
            }
            pipeFlowEffectInfoDto.IsEnableFlowEffect = IsEnableFlowEffect;
            pipeFlowEffectInfoDto.PipeFlowDirectionType = PipeFlowDirectionType.ToDto();
            pipeFlowEffectInfoDto.PipeFlowSpeedType = PipeFlowSpeedType.ToDto();
            pipeFlowEffectInfoDto.IsFlowControl = IsFlowControl;
            // Creates the nested DTO on demand, so a DTO passed in empty is still filled
            // completely.
            if (FlowControlAddress != null)
            {
                if (pipeFlowEffectInfoDto.FlowControlAddress == null)
                {
                    pipeFlowEffectInfoDto.FlowControlAddress = new AddressInfoDto();
                }
                FlowControlAddress.Save(pipeFlowEffectInfoDto.FlowControlAddress);
            }
            pipeFlowEffectInfoDto.PipeFlowArrowStyleType = PipeFlowArrowStyleType.ToDto();
            pipeFlowEffectInfoDto.ArrowColor = ArrowColor;
        }

        #endregion
    }
}
