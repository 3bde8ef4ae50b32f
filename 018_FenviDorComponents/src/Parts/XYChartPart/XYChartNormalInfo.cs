/*
 * Holds the editable settings of an XY chart's normal mode as a CSLA child object: plot direction,
 * a mode box, a data point, a cursor color and three optional features (pause control, clean
 * control and cursor), each switched on by its own flag. Instances come from CreateAsChild, which
 * fills in defaults, or from FetchAsChild, which copies a DTO; Save writes the state back into a
 * DTO. Each Use flag drives business rules that require an address abbreviation, and
 * OnChildChanged reruns those rules when an address child is edited. IsPropertyEffective reports
 * which addresses are active. Init binds both cursor addresses to the local device after creation
 * and again whenever a project references the object.
 */
using System;
using System.Linq;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Infrastructure;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.XYChartPart;
using FenviDor.Hmi.Data;
using FenviDor.Hmi.ModeBox;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Reference;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.XYChartPart
{
    [Serializable]
    public class XYChartNormalInfo : XmlModelBase<XYChartNormalInfo>, IXYChartNormalModel
    {
        /// <summary>
        /// 显示方向
        /// </summary>
        public static readonly PropertyInfo<Direction> DirectionProperty = RegisterProperty<Direction>(c => c.Direction);
        public Direction Direction
        {
            get { return GetProperty(DirectionProperty); }
            set { SetProperty(DirectionProperty, value); }
        }

        /// <summary>
        /// 类型框
        /// </summary>
        public static readonly PropertyInfo<ModeBoxInfo> ModeBoxInfoProperty = RegisterProperty<ModeBoxInfo>(c => c.ModeBoxInfo, RelationshipTypes.Child);
        /// <summary>
        /// The private setter means the mode box is replaced only during create or fetch; callers
        /// edit the child's own properties instead.
        /// </summary>
        public ModeBoxInfo ModeBoxInfo
        {
            get { return GetProperty(ModeBoxInfoProperty); }
            private set { SetProperty(ModeBoxInfoProperty, value); }
        }

        /// <summary>
        /// 数值
        /// </summary>
        public static readonly PropertyInfo<XyDataInfo> DataPointProperty = RegisterProperty<XyDataInfo>(c => c.DataPoint, RelationshipTypes.Child);
        public XyDataInfo DataPoint
        {
            get { return GetProperty(DataPointProperty); }
            private set { SetProperty(DataPointProperty, value); }
        }

        /// <summary>
        /// 是否使用暂停控制
        /// </summary>
        public static readonly PropertyInfo<bool> UsePauseControlProperty = RegisterProperty<bool>(c => c.UsePauseControl);
        public bool UsePauseControl
        {
            get { return GetProperty(UsePauseControlProperty); }
            set { SetProperty(UsePauseControlProperty, value); }
        }

        /// <summary>
        /// 暂停控制（绑定控件地址）
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> PauseControlAddressProperty = RegisterProperty<AddressInfo>(c => c.PauseControlAddress, RelationshipTypes.Child);
        /// <summary>
        /// Registered with RelationshipTypes.Child, so CSLA tracks edits inside this address and
        /// raises the child-changed notification that OnChildChanged handles; the same holds for
        /// the other three addresses.
        /// </summary>
        public AddressInfo PauseControlAddress
        {
            get { return GetProperty(PauseControlAddressProperty); }
            private set { SetProperty(PauseControlAddressProperty, value); }
        }

        /// <summary>
        /// 是否使用清除控制
        /// </summary>
        public static readonly PropertyInfo<bool> UseCleanControlProperty = RegisterProperty<bool>(c => c.UseCleanControl);
        public bool UseCleanControl
        {
            get { return GetProperty(UseCleanControlProperty); }
            set { SetProperty(UseCleanControlProperty, value); }
        }

        /// <summary>
        /// 清除控制（绑定控件地址）
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> CleanControlAddressProperty = RegisterProperty<AddressInfo>(c => c.CleanControlAddress, RelationshipTypes.Child);
        public AddressInfo CleanControlAddress
        {
            get { return GetProperty(CleanControlAddressProperty); }
            private set { SetProperty(CleanControlAddressProperty, value); }
        }

        /// <summary>
        /// 是否使用游标
        /// </summary>
        public static readonly PropertyInfo<bool> UseCursorProperty = RegisterProperty<bool>(c => c.UseCursor);
        public bool UseCursor
        {
            get { return GetProperty(UseCursorProperty); }
            set { SetProperty(UseCursorProperty, value); }
        }

        /// <summary>
        /// 游标可见性（绑定控件地址）
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> CursorVisibilityAddressProperty = RegisterProperty<AddressInfo>(c => c.CursorVisibilityAddress, RelationshipTypes.Child);
        public AddressInfo CursorVisibilityAddress
        {
            get { return GetProperty(CursorVisibilityAddressProperty); }
            private set { SetProperty(CursorVisibilityAddressProperty, value); }
        }

        /// <summary>
        /// 游标颜色
        /// </summary>
        public static readonly PropertyInfo<string> CursorColorProperty = RegisterProperty<string>(c => c.CursorColor);
        /// <summary>
        /// A plain string that defaults to "Black" in Child_Create and is copied unchanged to and
        /// from the DTO.
        /// </summary>
        public string CursorColor
        {
            get { return GetProperty(CursorColorProperty); }
            set { SetProperty(CursorColorProperty, value); }
        }

        /// <summary>
        /// 游标坐标（绑定控件地址）
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> CursorCoordinateAddressProperty = RegisterProperty<AddressInfo>(c => c.CursorCoordinateAddress, RelationshipTypes.Child);
        public AddressInfo CursorCoordinateAddress
        {
            get { return GetProperty(CursorCoordinateAddressProperty); }
            private set { SetProperty(CursorCoordinateAddressProperty, value); }
        }

        /// <summary>
        /// These explicit interface members return the same concrete child instances through
        /// narrower interface types, so edits made through the interface reach this object's
        /// children.
        /// </summary>
        IModeBoxModel IXYChartNormalModel.ModeBoxInfo
        {
            get { return ModeBoxInfo; }
        }

        IDataModel IXYChartNormalModel.DataPoint
        {
            get { return DataPoint; }
        }

        IWritableAddress IXYChartNormalModel.PauseControlAddress
        {
            get { return PauseControlAddress; }
        }

        IWritableAddress IXYChartNormalModel.CleanControlAddress
        {
            get { return CleanControlAddress; }
        }

        IWritableAddress IXYChartNormalModel.CursorVisibilityAddress
        {
            get { return CursorVisibilityAddress; }
        }

        IWritableAddress IXYChartNormalModel.CursorCoordinateAddress
        {
            get { return CursorCoordinateAddress; }
        }

        /// <summary>
        /// The private constructor forces construction through the DataPortal factory methods,
        /// which then run Child_Create or Child_Fetch; the constructor itself creates no children.
        /// </summary>
        private XYChartNormalInfo()
        { }

        public static XYChartNormalInfo CreateAsChild()
        {
            // CSLA's DataPortal builds the instance as a child object and invokes Child_Create on
            // it.
            return DataPortal.CreateChild<XYChartNormalInfo>();
        }

        protected override void Child_Create()
        {
            // Assigning under BypassPropertyChecks skips rule checks and change notifications for
            // each default, so rules do not run against a half-built object.
            using (BypassPropertyChecks)
            {
                CursorColor = "Black";

                ModeBoxInfo = ModeBoxInfo.CreateAsChild();
                // The mode box and data point get fixed defaults here: a sample cycle of 1 and the
                // constant "10".
                ModeBoxInfo.DataSampleCycle = 1;

                DataPoint = XyDataInfo.CreateAsChild();
                DataPoint.Constant = "10";

                PauseControlAddress = AddressInfo.CreateAsChild();
                // The pause, clean and cursor-visibility addresses default to bit addresses, while
                // the cursor coordinate address spans two registers instead.
                PauseControlAddress.AddressType = AddressType.Bit;

                CleanControlAddress = AddressInfo.CreateAsChild();
                CleanControlAddress.AddressType = AddressType.Bit;

                CursorVisibilityAddress = AddressInfo.CreateAsChild();
                CursorVisibilityAddress.AddressType = AddressType.Bit;

                CursorCoordinateAddress = AddressInfo.CreateAsChild();
                CursorCoordinateAddress.RegCount = 2;

                // Init dereferences both cursor addresses, so it has to run after they are
                // assigned above; moving it earlier would hit null children.
                Init();
            }

            // The base Child_Create runs after the bypass block, so every default is already in
            // place when it runs.
            base.Child_Create();
        }

        /// <summary>
        /// Child_Fetch does not call Init, so this override is what attaches local-device settings
        /// to the cursor addresses of a fetched object once a project references it; it also reruns
        /// Init for created objects.
        /// </summary>
        protected override void OnReferenced(IHmiProject projectContext)
        {
            base.OnReferenced(projectContext);
            Init();
        }

        /// <summary>
        /// Resolves the address device manager through IoC on every call. It sets the local device
        /// on both cursor addresses, hides the data type of the coordinate address, and pins that
        /// address to the Id of the first register named "LW".
        /// </summary>
        private void Init()
        {
            using (BypassPropertyChecks)
            {
                var localDeviceInfo = IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                CursorVisibilityAddress.LocalDeviceInfo = localDeviceInfo;
                CursorCoordinateAddress.DataTypeIsVisible = false;
                CursorCoordinateAddress.LocalDeviceInfo = localDeviceInfo;
                CursorCoordinateAddress.SpecifiedRegisterId = localDeviceInfo.Registers.FirstOrDefault(t => t.Name == "LW").Id;
            }
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            // Each block reacts only when its flag is on, the changed child is that exact address,
            // and either the whole object changed (empty property name) or its Abbreviation
            // changed. It then reruns that address property's rules and returns. Example: with
            // UsePauseControl false, an Abbreviation edit on PauseControlAddress falls through
            // every block and no rule reruns, which matches the rule passing whenever the flag is
            // off.
            if (UsePauseControl)
            {
                if (ReferenceEquals(e.ChildObject, PauseControlAddress))
                {
                    if (string.IsNullOrEmpty(e.PropertyChangedArgs.PropertyName) || e.PropertyChangedArgs.PropertyName == AddressInfo.AbbreviationProperty.Name)
                    {
                        CheckRulesAndNotifyChanged(PauseControlAddressProperty);
                        return;
                    }
                }
            }
            if (UseCleanControl)
            {
                if (ReferenceEquals(e.ChildObject, CleanControlAddress))
                {
                    if (string.IsNullOrEmpty(e.PropertyChangedArgs.PropertyName) || e.PropertyChangedArgs.PropertyName == AddressInfo.AbbreviationProperty.Name)
                    {
                        CheckRulesAndNotifyChanged(CleanControlAddressProperty);
                        return;
                    }
                }
            }
            if (UseCursor)
            {
                if (ReferenceEquals(e.ChildObject, CursorVisibilityAddress))
                {
                    if (string.IsNullOrEmpty(e.PropertyChangedArgs.PropertyName) || e.PropertyChangedArgs.PropertyName == AddressInfo.AbbreviationProperty.Name)
                    {
                        CheckRulesAndNotifyChanged(CursorVisibilityAddressProperty);
                        return;
                    }
                }
            }
            // A separate block from the visibility check above, because each cursor address is
            // compared by its own reference and has its own property to recheck.
            if (UseCursor)
            {
                if (ReferenceEquals(e.ChildObject, CursorCoordinateAddress))
                {
                    if (string.IsNullOrEmpty(e.PropertyChangedArgs.PropertyName) || e.PropertyChangedArgs.PropertyName == AddressInfo.AbbreviationProperty.Name)
                    {
                        CheckRulesAndNotifyChanged(CursorCoordinateAddressProperty);
                        return;
                    }
                }
            }
            // The data point's rules rerun for any property change and regardless of flags. Mode
            // box changes reach only the base handler.
            if (ReferenceEquals(e.ChildObject, DataPoint))
            {
                CheckRulesAndNotifyChanged(DataPointProperty);
            }
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // A CSLA Dependency reruns the dependent property's rules when the flag changes, so
            // switching a flag on raises the missing-address error at once and switching it off
            // clears it. UseCursor drives both cursor addresses.
            BusinessRules.AddRule(new Dependency(UsePauseControlProperty, PauseControlAddressProperty));
            BusinessRules.AddRule(new Dependency(UseCleanControlProperty, CleanControlAddressProperty));
            BusinessRules.AddRule(new Dependency(UseCursorProperty, CursorCoordinateAddressProperty, CursorVisibilityAddressProperty));

            // Four separate rules, one per address, each paired with its flag through the
            // dependencies above.
            AddPauseControlAddressRule();
            AddCleanControlAddressRule();
            AddCursorVisibilityAddressRule();
            AddCursorCoordinateAddressRule();
        }

        private void AddPauseControlAddressRule()
        {
            // Adds an error only when the pause flag is on and the address abbreviation is null or
            // empty. The message is read through StringParser from a resource key, so the shown
            // text follows the application's resource strings.
            var rule = new Lambda(PauseControlAddressProperty, context =>
            {
                var target = (XYChartNormalInfo)context.Target;
                if (target.UsePauseControl && string.IsNullOrEmpty(target.PauseControlAddress.Abbreviation))
                {
                    context.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Error.AddressIsRequired}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        private void AddCleanControlAddressRule()
        {
            // Same pattern as the pause rule, keyed to UseCleanControl and the clean control
            // address.
            var rule = new Lambda(CleanControlAddressProperty, context =>
            {
                var target = (XYChartNormalInfo)context.Target;
                if (target.UseCleanControl && string.IsNullOrEmpty(target.CleanControlAddress.Abbreviation))
                {
                    context.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Error.AddressIsRequired}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        private void AddCursorVisibilityAddressRule()
        {
            // The visibility address is required only while UseCursor is on.
            var rule = new Lambda(CursorVisibilityAddressProperty, context =>
            {
                var target = (XYChartNormalInfo)context.Target;
                if (target.UseCursor && string.IsNullOrEmpty(target.CursorVisibilityAddress.Abbreviation))
                {
                    context.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Error.AddressIsRequired}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        private void AddCursorCoordinateAddressRule()
        {
            // The coordinate address also depends on UseCursor, so turning the cursor on can yield
            // two errors, one per empty cursor address.
            var rule = new Lambda(CursorCoordinateAddressProperty, context =>
            {
                var target = (XYChartNormalInfo)context.Target;
                if (target.UseCursor && string.IsNullOrEmpty(target.CursorCoordinateAddress.Abbreviation))
                {
                    context.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Error.AddressIsRequired}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Pairs each address property with the flag that enables it, tagged as an address
        /// reference. These are the same four pairs used by the Dependency rules and
        /// IsPropertyEffective.
        /// </summary>
        protected override void InitializeReferenceRelations(System.Collections.Generic.IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(CursorVisibilityAddressProperty, UseCursorProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(CursorCoordinateAddressProperty, UseCursorProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(PauseControlAddressProperty, UsePauseControlProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(CleanControlAddressProperty, UseCleanControlProperty, ReferenceTypes.Address));
        }

        /// <summary>
        /// Example: with UseCursor false and UsePauseControl true, both cursor addresses report
        /// false, PauseControlAddress reports true, and CleanControlAddress follows
        /// UseCleanControl. Any other property is decided by the base class.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (ReferenceEquals(CursorVisibilityAddressProperty, property))
            {
                return UseCursor;
            }
            if (ReferenceEquals(CursorCoordinateAddressProperty, property))
            {
                return UseCursor;
            }
            if (ReferenceEquals(PauseControlAddressProperty, property))
            {
                return UsePauseControl;
            }
            if (ReferenceEquals(CleanControlAddressProperty, property))
            {
                return UseCleanControl;
            }
            return base.IsPropertyEffective(property);
        }

        public static XYChartNormalInfo FetchAsChild(XYChartNormalInfoDto xYChartNormalInfoDto)
        {
            // DataPortal passes the DTO through to Child_Fetch on a new instance.
            return DataPortal.FetchChild<XYChartNormalInfo>(xYChartNormalInfoDto);
        }
        /// <summary>
        /// Fetch leaves a child as null when its DTO field is null, because the private constructor
        /// creates no children; Save then skips that child. The two cursor addresses, which Init
        /// reads, get their Child_Create defaults instead.
        /// </summary>
        [System.Reflection.Obfuscation]
        private void Child_Fetch(XYChartNormalInfoDto xYChartNormalInfoDto)
        {
            if (xYChartNormalInfoDto == null)
            {
                // A null DTO is rejected before any property is touched, so no partial state is
                // left behind.
                throw new ArgumentNullException("xYChartNormalInfoDto");
            }
            using (BypassPropertyChecks)
            {
                // Direction is converted with FromDto, the counterpart of the ToDto call in Save.
                Direction = xYChartNormalInfoDto.Direction.FromDto();
                if (xYChartNormalInfoDto.ModeBoxInfo != null)
                {
                    ModeBoxInfo = ModeBoxInfo.FetchAsChild(xYChartNormalInfoDto.ModeBoxInfo);
                }

                if (xYChartNormalInfoDto.DataPoint != null)
                {
                    DataPoint = XyDataInfo.FetchAsChild(xYChartNormalInfoDto.DataPoint);
                }

                // Flags are copied under the bypass, so no Dependency or address rule runs while
                // the object is being filled.
                UsePauseControl = xYChartNormalInfoDto.UsePauseControl;
                if (xYChartNormalInfoDto.PauseControlAddress != null)
                {
                    PauseControlAddress = AddressInfo.FetchAsChild(xYChartNormalInfoDto.PauseControlAddress);
                }

                UseCleanControl = xYChartNormalInfoDto.UseCleanControl;
                if (xYChartNormalInfoDto.CleanControlAddress != null)
                {
                    CleanControlAddress = AddressInfo.FetchAsChild(xYChartNormalInfoDto.CleanControlAddress);
                }

                // UseCursor is read independently of whether the DTO holds either cursor address.
                UseCursor = xYChartNormalInfoDto.UseCursor;
                if (xYChartNormalInfoDto.CursorVisibilityAddress != null)
                {
                    CursorVisibilityAddress = AddressInfo.FetchAsChild(xYChartNormalInfoDto.CursorVisibilityAddress);
                }
                else
                {
                    CursorVisibilityAddress = AddressInfo.CreateAsChild();
                    CursorVisibilityAddress.AddressType = AddressType.Bit;
                }

                // The color is copied as stored, with no fallback to the "Black" default.
                CursorColor = xYChartNormalInfoDto.CursorColor;
                if (xYChartNormalInfoDto.CursorCoordinateAddress != null)
                {
                    CursorCoordinateAddress = AddressInfo.FetchAsChild(xYChartNormalInfoDto.CursorCoordinateAddress);
                }
                else
                {
                    CursorCoordinateAddress = AddressInfo.CreateAsChild();
                    CursorCoordinateAddress.RegCount = 2;
                }
            }

            // OnFetched runs after the bypass block, once every property and child has been
            // assigned.
            OnFetched();
        }

        /// <summary>
        /// Writes every field into the given DTO. For each child it reuses the existing DTO
        /// sub-object or creates a new one, then lets the child's own Save fill it. A null child
        /// leaves its DTO field as it was, whether that is null or earlier data.
        /// </summary>
        public void Save(XYChartNormalInfoDto xYChartNormalInfoDto)
        {
            if (xYChartNormalInfoDto == null)
            {
                // Like Child_Fetch, a null DTO throws before anything is written.
                throw new ArgumentNullException("xYChartNormalInfoDto");
            }

            // Direction is converted with ToDto, the reverse of FromDto in Child_Fetch.
            xYChartNormalInfoDto.Direction = Direction.ToDto();

            if (ModeBoxInfo != null)
            {
                if (xYChartNormalInfoDto.ModeBoxInfo == null)
                {
                    // Creating the sub-object only when it is missing means a DTO reused across
                    // saves keeps the same sub-object instances.
                    xYChartNormalInfoDto.ModeBoxInfo = new ModeBoxInfoDto();
                }
                ModeBoxInfo.Save(xYChartNormalInfoDto.ModeBoxInfo);
            }

            if (DataPoint != null)
            {
                if (xYChartNormalInfoDto.DataPoint == null)
                {
                    // The data point is written into a DataInfoDto, the same DTO field that
                    // Child_Fetch hands to XyDataInfo.FetchAsChild.
                    xYChartNormalInfoDto.DataPoint = new DataInfoDto();
                }
                DataPoint.Save(xYChartNormalInfoDto.DataPoint);
            }

            // Each Use flag is written on its own, whether or not its address child exists.
            xYChartNormalInfoDto.UsePauseControl = UsePauseControl;
            if (PauseControlAddress != null)
            {
                if (xYChartNormalInfoDto.PauseControlAddress == null)
                {
                    xYChartNormalInfoDto.PauseControlAddress = new AddressInfoDto();
                }
                PauseControlAddress.Save(xYChartNormalInfoDto.PauseControlAddress);
            }

            xYChartNormalInfoDto.UseCleanControl = UseCleanControl;
            if (CleanControlAddress != null)
            {
                if (xYChartNormalInfoDto.CleanControlAddress == null)
                {
                    xYChartNormalInfoDto.CleanControlAddress = new AddressInfoDto();
                }
                CleanControlAddress.Save(xYChartNormalInfoDto.CleanControlAddress);
            }

            // The cursor flag and both cursor addresses are written separately. Fetch recreates
            // missing cursor addresses, so after a fetch they are never null here.
            xYChartNormalInfoDto.UseCursor = UseCursor;
            if (CursorVisibilityAddress != null)
            {
                if (xYChartNormalInfoDto.CursorVisibilityAddress == null)
                {
                    xYChartNormalInfoDto.CursorVisibilityAddress = new AddressInfoDto();
                }
                CursorVisibilityAddress.Save(xYChartNormalInfoDto.CursorVisibilityAddress);
            }

            // The color goes into its own field between the two cursor addresses; write order
            // matters only within each child's own Save.
            xYChartNormalInfoDto.CursorColor = CursorColor;

            // Last child written; after this every DTO field mirrors the object except for fields
            // whose child is null.
            if (CursorCoordinateAddress != null)
            {
                if (xYChartNormalInfoDto.CursorCoordinateAddress == null)
                {
                    xYChartNormalInfoDto.CursorCoordinateAddress = new AddressInfoDto();
                }
                CursorCoordinateAddress.Save(xYChartNormalInfoDto.CursorCoordinateAddress);
            }
        }
    }

}
