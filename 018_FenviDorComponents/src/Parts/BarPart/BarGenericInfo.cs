/*
 * Holds the editable settings of a bar graphic as a CSLA child object: its shape, type, clavate
 * and sector directions, a fixed origin, a sector angle, a read address, and three numbers,
 * Minimun, Maximun and OriginVariable. A new instance gets its child objects and defaults from
 * Child_Create. A stored instance is rebuilt from a BarGenericInfoDto through FetchAsChild and
 * Child_Fetch, and Save writes it back into the same DTO shape. Business rules require Minimun to
 * be strictly below Maximun when both are constants, and OnChildChanged reruns those rules when
 * either number is edited in place.
 */
namespace FenviDor.Components.Parts.BarPart
{
    using System;
    using System.Collections.Generic;
    using Csla;
    using Csla.Core;
    using Csla.Rules;
    using Csla.Rules.CommonRules;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Components.Parts.BarPart.BarGeneric;
    using FenviDor.Hmi.Number;
    using FenviDor.Hmi.Reference;
    using FenviDor.Model;
    using FenviDor.Models.HMI;
    using FenviDor.Reference;
    using ICSharpCode.Core;

    /// <summary>
    /// 表示一个通用柱状图的信息
    /// </summary>
    [Serializable]
    public class BarGenericInfo : XmlModelBase<BarGenericInfo>, IBarGenericModel
    {
        /// <summary>
        /// Goes through the CSLA data portal as a child object, so Child_Create runs and every
        /// child object exists on the returned instance.
        /// </summary>
        public static BarGenericInfo CreateAsChild()
        {
            return DataPortal.CreateChild<BarGenericInfo>();
        }

        /// <summary>
        /// Private, so instances come only from the data portal factories CreateAsChild and
        /// FetchAsChild.
        /// </summary>
        private BarGenericInfo()
        {

        }

        #region Properties
        /// <summary>
        /// Each registered property is read and written through GetProperty and SetProperty, so
        /// rule checking and change notification apply unless BypassPropertyChecks is active.
        /// </summary>
        public static readonly PropertyInfo<BarShape> BarShapeProperty = RegisterProperty<BarShape>(c => c.BarShape);

        public BarShape BarShape
        {
            get { return GetProperty(BarShapeProperty); }
            set { SetProperty(BarShapeProperty, value); }
        }


        public static readonly PropertyInfo<BarType> BarTypeProperty = RegisterProperty<BarType>(c => c.BarType);

        public BarType BarType
        {
            get { return GetProperty(BarTypeProperty); }
            set { SetProperty(BarTypeProperty, value); }
        }


        public static readonly PropertyInfo<BarClavateDirection> ClavateDirectionProperty = RegisterProperty<BarClavateDirection>(c => c.ClavateDirection);

        public BarClavateDirection ClavateDirection
        {
            get { return GetProperty(ClavateDirectionProperty); }
            set { SetProperty(ClavateDirectionProperty, value); }
        }

        public static readonly PropertyInfo<BarSectorDirection> SectorDirectionProperty = RegisterProperty<BarSectorDirection>(c => c.SectorDirection);
        
        public BarSectorDirection SectorDirection
        {
            get { return GetProperty(SectorDirectionProperty); }
            set { SetProperty(SectorDirectionProperty, value); }
        }


        /// <summary>
        /// For a sector bar loaded from an older DTO, Child_Fetch copies this value into the
        /// OriginVariable constant.
        /// </summary>
        public static readonly PropertyInfo<double> OriginProperty = RegisterProperty<double>(c => c.Origin);

        public double Origin
        {
            get { return GetProperty(OriginProperty); }
            set { SetProperty(OriginProperty, value); }
        }

        #region Angle
        private static string Minimun_Must_Less_Then_Maximun = StringParser.Parse("${res:FenviDor.Components.Error.MinimumMustLessThanMaximum}");

        private static string LowerLimit_Must_Less_Then_UpperLimit = StringParser.Parse("${res:FenviDor.Components.Error.LowerLimitMustLessThenUpperLimit}");

        /// <summary>
        /// Registered as a child relationship, so CSLA tracks the angle object's edits and validity
        /// as part of this object; the private setter means only Child_Create and Child_Fetch
        /// replace it.
        /// </summary>
        public static readonly PropertyInfo<BarSecterAngle> AngleProperty = RegisterProperty<BarSecterAngle>(c => c.Angle, RelationshipTypes.Child);
        
        public BarSecterAngle Angle
        {
            get { return GetProperty(AngleProperty); }
            private set { SetProperty(AngleProperty, value); }
        }

        #endregion
        #region ReadAddress
        /// <summary>
        /// InitializeReferenceRelations also registers this child as an address reference, and
        /// IsPropertyEffective treats it as effective.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> ReadAddressProperty = RegisterProperty<AddressInfo>(c => c.ReadAddress, RelationshipTypes.Child);

        public AddressInfo ReadAddress
        {
            get { return GetProperty(ReadAddressProperty); }
            private set { SetProperty(ReadAddressProperty, value); }
        }

        #endregion

        #region Minimun
    
        /// <summary>
        /// The two Lambda rules compare this number with Maximun; its private setter leaves the
        /// object itself replaceable only during create and fetch.
        /// </summary>
        public static readonly PropertyInfo<NumberInfo> MinimunProperty = RegisterProperty<NumberInfo>(c => c.Minimun, RelationshipTypes.Child);
        
        public NumberInfo Minimun
        {
            get { return GetProperty(MinimunProperty); }
            private set { SetProperty<NumberInfo>(MinimunProperty, value); }
        }
        #endregion

        #region Maximun

        public static readonly PropertyInfo<NumberInfo> MaximunProperty = RegisterProperty<NumberInfo>(c => c.Maximun, RelationshipTypes.Child);
        public NumberInfo Maximun
        {
            get { return GetProperty(MaximunProperty); }
            private set { SetProperty<NumberInfo>(MaximunProperty, value); }
        }

        #endregion

        public static readonly PropertyInfo<bool> MarkingBlockProperty = RegisterProperty<bool>(c => c.MarkingBlock);
        
        public bool MarkingBlock
        {
            get { return GetProperty(MarkingBlockProperty); }
            set { SetProperty(MarkingBlockProperty, value); }
        }
        #region OriginVariable
        /// <summary>
        /// Exposed through IBarGenericModel as an INumberModel; Child_Fetch may seed it from Origin
        /// when loading older data.
        /// </summary>
        public static readonly PropertyInfo<NumberInfo> OriginVariableProperty = RegisterProperty<NumberInfo>(c => c.OriginVariable, RelationshipTypes.Child);

        public NumberInfo OriginVariable
        {
            get { return GetProperty(OriginVariableProperty); }
            private set { SetProperty<NumberInfo>(OriginVariableProperty, value); }
        }
        #endregion
        #endregion

        /// <summary>
        /// Builds every child object so that none is null on a new instance, and
        /// BypassPropertyChecks keeps rules and notifications quiet during setup. The defaults pass
        /// the range rule: Minimun 0 is below Maximun 100. The angle starts at 180 with a scale of
        /// 70.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                Angle = BarSecterAngle.CreateAsChild();
                Angle.Scale = 70D;
                Angle.StartAngle = 180D;
                ReadAddress = AddressInfo.CreateAsChild();
                Minimun = NumberInfo.CreateAsChild();
                Minimun.Constant = 0D;
                Maximun = NumberInfo.CreateAsChild();
                Maximun.Constant = 100D;
                OriginVariable = NumberInfo.CreateAsChild();
                OriginVariable.Constant = 0D;
            }
            // Runs after the children exist, so base creation logic sees a fully built object.
            base.Child_Create();
        }

        /// <summary>
        /// Editing a value inside Minimun or Maximun changes the child object but not the property
        /// that holds it, so the property rules would not rerun on their own. This override reruns
        /// them, and the Dependency rules then recheck the other bound as well.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            // Reference comparison decides which bound raised the change; changes from other
            // children only reach the base handler.
            if (e.ChildObject == Minimun)
            {
                CheckRulesAndNotifyChanged(MinimunProperty);
            }
            else if (e.ChildObject == Maximun)
            {
                CheckRulesAndNotifyChanged(MaximunProperty);
            }
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // Paired Dependency rules make a check on either bound also recheck the other. For
            // example, after min 120 and max 100 are flagged, lowering Minimun to 50 also clears
            // the error on Maximun.
            BusinessRules.AddRule(new Dependency(MaximunProperty, MinimunProperty));
            BusinessRules.AddRule(new Dependency(MinimunProperty, MaximunProperty));

            // No error results unless both numbers exist and both are of constant type; otherwise
            // the pair is not compared. With min 100 and max 100 the test 100 >= 100 adds an
            // error, and with min 10 and max 100 it passes.
            var minRule = new Lambda(MinimunProperty, t =>
                {
                    var o = t.Target as BarGenericInfo;
                    if (o.Minimun != null && o.Maximun != null)
                    {
                        if (o.Minimun.Type == NumberType.Constant && o.Maximun.Type == NumberType.Constant)
                        {
                            if (o.Minimun.Constant >= o.Maximun.Constant)
                            {
                                t.AddErrorResult(StringParser.Parse("${res:最小值必须小于最大值}"));
                            }
                        }
                    }
                });
            BusinessRules.AddRule(minRule);

            // The same test is attached to Maximun so that a bad pair is marked on both fields
            // rather than on only one.
            var maxRule = new Lambda(MaximunProperty, t =>
            {
                var o = t.Target as BarGenericInfo;
                if (o.Minimun != null && o.Maximun != null)
                {
                    if (o.Minimun.Type == NumberType.Constant && o.Maximun.Type == NumberType.Constant)
                    {
                        if (o.Minimun.Constant >= o.Maximun.Constant)
                        {
                            t.AddErrorResult(StringParser.Parse("${res:最小值必须小于最大值}"));
                        }
                    }
                }
            });
            BusinessRules.AddRule(maxRule);

        }

        /// <summary>
        /// Adds ReadAddress to the relations collected by the base class and tags it as an address
        /// reference.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(ReadAddressProperty, ReferenceTypes.Address));
        }

        /// <summary>
        /// ReadAddress always counts as effective; all other properties are decided by the base
        /// class.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == ReadAddressProperty)
            {
                return true;
            }
            else
            {
                return base.IsPropertyEffective(property);
            }
        }

        #region IBarGenericModel
        /// <summary>
        /// The explicit interface members return the current child objects typed as interfaces. A
        /// child can be unassigned on a fetched instance whose DTO lacked it, which is why Save
        /// checks each one for null.
        /// </summary>
        INumberModel IBarGenericModel.Minimun
        {
            get { return  Minimun; }
        }

        INumberModel IBarGenericModel.Maximun
        {
            get { return Maximun; }
        }

        INumberModel IBarGenericModel.OriginVariable
        {
            get { return OriginVariable; }
        }

        IWritableAddress IBarGenericModel.ReadAddress
        {
            get { return ReadAddress; }
        }
        #endregion

        #region XmlSerialization

        #region Create
        /// <summary>
        /// The data portal calls Child_Fetch with this DTO and marks the result as a child object.
        /// </summary>
        public static BarGenericInfo FetchAsChild(BarGenericInfoDto barGenericInfoDto)
        {
            return DataPortal.FetchChild<BarGenericInfo>(barGenericInfoDto);
        }

        [System.Reflection.Obfuscation]
        private void Child_Fetch(BarGenericInfoDto barGenericInfoDto)
        {
            // A null DTO is rejected before any upgrade step or property assignment.
            if (barGenericInfoDto == null)
            {
                throw new ArgumentNullException("barGenericInfoDto");
            }
            // Saves from before version 2 may lack OriginVariable, so one is built here before any
            // child is fetched. Only a sector bar copies its old fixed Origin into the constant;
            // other bar types keep the default. This writes into the DTO the caller passed in.
            if (barGenericInfoDto.Version < 2 && barGenericInfoDto.OriginVariable == null)
            {
                //老的数据，补值
                barGenericInfoDto.OriginVariable = NumberInfoDto.Default();
                if (barGenericInfoDto.BarType == BarTypeDto.Sector)
                {
                    barGenericInfoDto.OriginVariable.Constant = barGenericInfoDto.Origin;
                }
            }

            // Rules and notifications stay off while the object is only partly filled, so the
            // range check does not run on a half-loaded pair.
            using (BypassPropertyChecks)
            {
                this.BarShape = barGenericInfoDto.BarShape.FromDto();
                this.BarType = barGenericInfoDto.BarType.FromDto();
                this.ClavateDirection = barGenericInfoDto.ClavateDirection.FromDto();
                this.SectorDirection = barGenericInfoDto.SectorDirection.FromDto();
                this.Origin = barGenericInfoDto.Origin;
                // When a child DTO is missing, the property is left unassigned and no default
                // child is built, unlike Child_Create.
                if (barGenericInfoDto.Angle != null)
                {
                    this.Angle = BarSecterAngle.FetchAsChild(barGenericInfoDto.Angle);
                }
                if (barGenericInfoDto.ReadAddress != null)
                {
                    this.ReadAddress = AddressInfo.FetchAsChild(barGenericInfoDto.ReadAddress);
                }
                if (barGenericInfoDto.Minimun != null)
                {
                    this.Minimun = NumberInfo.FetchAsChild(barGenericInfoDto.Minimun);
                }
                if (barGenericInfoDto.Maximun != null)
                {
                    this.Maximun = NumberInfo.FetchAsChild(barGenericInfoDto.Maximun);
                }
                // After the upgrade step, only DTOs of version 2 or later that lack OriginVariable
                // reach this point with it null.
                if (barGenericInfoDto.OriginVariable != null)
                {
                    this.OriginVariable = NumberInfo.FetchAsChild(barGenericInfoDto.OriginVariable);
                }
                this.MarkingBlock = barGenericInfoDto.MarkingBlock;
            }
        }
        #endregion
        #region Save
        /// <summary>
        /// Writes into a DTO the caller provides. Existing child DTOs are reused and filled, and
        /// only missing ones are created. A null child on this object leaves the matching DTO child
        /// untouched rather than clearing it. The version is set to 2 last, so Child_Fetch skips
        /// its upgrade branch when this DTO is loaded again.
        /// </summary>
        public void Save(BarGenericInfoDto barGenericInfoDto)
        {
            if (barGenericInfoDto == null)
            {
                throw new ArgumentNullException("barGenericInfoDto");
            }
            barGenericInfoDto.BarShape = this.BarShape.ToDto();
            barGenericInfoDto.BarType = this.BarType.ToDto();
            barGenericInfoDto.ClavateDirection = this.ClavateDirection.ToDto();
            barGenericInfoDto.SectorDirection = this.SectorDirection.ToDto();
            barGenericInfoDto.Origin = this.Origin;
            if (Angle != null)
            {
                // Reusing the existing child DTO keeps whatever the caller already attached to it,
                // and Angle.Save then overwrites its fields.
                if (barGenericInfoDto.Angle == null)
                {
                    barGenericInfoDto.Angle = new BarSecterAngleDto();
                }

                Angle.Save(barGenericInfoDto.Angle);
            }
            if (ReadAddress != null)
            {
                if (barGenericInfoDto.ReadAddress == null)
                {
                    barGenericInfoDto.ReadAddress = new AddressInfoDto();
                }

                ReadAddress.Save(barGenericInfoDto.ReadAddress);
            }
            if (Minimun != null)
            {
                if (barGenericInfoDto.Minimun == null)
                {
                    barGenericInfoDto.Minimun = new NumberInfoDto();
                }

                Minimun.Save(barGenericInfoDto.Minimun);
            }
            if (Maximun != null)
            {
                if (barGenericInfoDto.Maximun == null)
                {
                    barGenericInfoDto.Maximun = new NumberInfoDto();
                }

                Maximun.Save(barGenericInfoDto.Maximun);
            }

            barGenericInfoDto.MarkingBlock = MarkingBlock;
            // OriginVariable follows the same reuse-or-create pattern as the other children.
            if (OriginVariable != null)
            {
                if (barGenericInfoDto.OriginVariable == null)
                {
                    barGenericInfoDto.OriginVariable = new NumberInfoDto();
                }

                OriginVariable.Save(barGenericInfoDto.OriginVariable);
            }


            //最后更新版本号
            barGenericInfoDto.Version = 2;
        }
        #endregion
        #endregion
    }
}
