/*
 * Turns a stored communication-setting record into an editable CSLA object with a flag and an
 * optional child condition control, and keeps the two consistent. Load copies the record and the
 * two services, and builds the child only when the flag is false. After loading, each change of
 * the flag goes through PropertyHasChanged: setting it stores the current child aside and clears
 * it, and clearing it restores the stored child or builds a new one. Load must run before the flag
 * is toggled, because the new child is built with the services that Load stores.
 */
using Torvoto.Infrastructure;
using FenviDor.Hmi.Models.Components.Parts.CommunicationSettingNew;
using FenviDor.Model;
using System;

using Torvoto.Annotations;
using Csla;
using Csla.Core;
using FenviDor.Hmi.Components.Common.ConditionControl;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.Components.Common.Condition;

namespace FenviDor.Hmi.Components.Parts.CommunicationSetting
{
    /// <summary>
    /// 通讯设置信息
    /// </summary>
    public class CommunicationSettingInfo : DataModelBase<CommunicationSettingInfo, CommunicationSettingData>
    {
        #region Service

        /// <summary>
        /// Set only by Load; PropertyHasChanged later passes it to a newly built condition control.
        /// </summary>
        public IDeviceService DeviceService { get; private set; }

        public IAddressLabelService AddressLabelService { get; private set; }

        #endregion

        #region Data

        public static readonly PropertyInfo<bool> IsSameDisplaySettingProperty = RegisterProperty<bool>(c => c.IsSameDisplaySetting);
        /// <summary>
        /// 显示设置与背景画面设置相同
        /// </summary>
        public bool IsSameDisplaySetting
        {
            get => GetProperty(IsSameDisplaySettingProperty);
            set => SetProperty(IsSameDisplaySettingProperty, value);
        }

        public static readonly PropertyInfo<ConditionControlInfo> ConditionControlProperty = RegisterProperty<ConditionControlInfo>(c => c.ConditionControl, RelationshipTypes.Child);
        /// <summary>
        /// 条件控制
        /// </summary>
        [CanBeNull]
        public ConditionControlInfo ConditionControl
        {
            get => GetProperty(ConditionControlProperty);
            set => SetProperty(ConditionControlProperty, value);
        }

        #endregion

        #region Constructor

        private readonly IDependencyResolver _resolver;

        public CommunicationSettingInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        #endregion

        /// <summary>
        /// 通过解析器将数据转换为Info
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public CommunicationSettingInfo Load([NotNull] CommunicationSettingData data, [NotNull] IDeviceService deviceService, [NotNull] IAddressLabelService addressLabelService)
        {
            // Each argument is checked before any property is written, so a null argument leaves
            // the object unchanged.
            Data = data ?? throw new ArgumentNullException(nameof(data));
            DeviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            AddressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));

            // Property checks are bypassed while loading, so the toggle logic in
            // PropertyHasChanged does not run and does not build or discard a child here.
            using (BypassPropertyChecks)
            {
                IsSameDisplaySetting = data.IsSameDisplaySetting;
                // When the flag is true, ConditionControl keeps its current value, which is null
                // on a fresh object.
                if(!IsSameDisplaySetting)
                {
                    ConditionControl = _resolver.Resolve<ConditionControlInfo>().Load(data.ConditionControl, deviceService, addressLabelService);
                }
            }

            return this;
        }


        /// <summary>
        /// Holds the child removed when the flag was set, so that clearing the flag again brings
        /// back the same conditions instead of defaults.
        /// </summary>
        private ConditionControlInfo _preConditionControl = null;
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            if (property == IsSameDisplaySettingProperty)
            {
                if (IsSameDisplaySetting)
                {
                    // Example: with conditions A shown, checking the flag stores A here and sets
                    // the property to null; unchecking sets it back to A.
                    _preConditionControl = ConditionControl;
                    ConditionControl = null;
                }
                else
                {
                    // If no child was ever stored, for example when the object was loaded with the
                    // flag already true, a new condition control with the Always effective type is
                    // built.
                    ConditionControl = _preConditionControl ?? _resolver.Resolve<ConditionControlInfo>().Load(new ConditionControlData(new ConditionControlDto { EffectiveType = EffectiveTypeDto.Always }), DeviceService, AddressLabelService);
                }
            }

            // The base call runs after the swap, so the normal CSLA change handling also sees the
            // updated child.
            base.PropertyHasChanged(property);
        }
    }
}
