using System;
using System.Reflection;
using ICSharpCode.Core;
using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Model;
using FenviDor.Hmi.Address;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.IOT.MQTT.ToolInfo
{
    /// <summary>
    /// ReplicatorToolInfo (editable child object).
    /// </summary>
    public class ReplicatorToolInfo : XmlModelBase<ReplicatorToolInfo>
    {
        #region Business Properties

        /// <summary>
        /// Maintains metadata about <see cref="JsonContent"/> property.
        /// </summary>
        public static readonly PropertyInfo<string> JsonContentProperty = RegisterProperty<string>(c => c.JsonContent);
        /// <summary>
        /// 获取或设置 Json 数据。
        /// </summary>
        public string JsonContent
        {
            get { return GetProperty<string>(JsonContentProperty); }
            set { SetProperty<string>(JsonContentProperty, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="AddressType"/> property.
        /// </summary>
        public static readonly PropertyInfo<AddressType> AddressTypeProperty = RegisterProperty<AddressType>(c => c.AddressType);
        /// <summary>
        /// 获取或设置 Address名称类型
        /// </summary>
        public AddressType AddressType
        {
            get { return GetProperty<AddressType>(AddressTypeProperty); }
            set { SetProperty<AddressType>(AddressTypeProperty, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="AddressInfoData"/> property.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> AddressInfoDataProperty = RegisterProperty<AddressInfo>(c => c.AddressInfoData);
        /// <summary>
        /// 获取或设置 地址信息。
        /// </summary>
        public AddressInfo AddressInfoData
        {
            get { return GetProperty<AddressInfo>(AddressInfoDataProperty); }
            set { SetProperty<AddressInfo>(AddressInfoDataProperty, value); }
        }

        #endregion

        #region Business Rules

        /// <summary>
        /// Add business rules.
        /// </summary>
        protected override void AddBusinessRules()
        {
            // The address-type rule is registered before the base rules so that it is in place
            // whenever AddressType changes.
            AddRule();
            base.AddBusinessRules();
        }

        private void AddRule()
        {
            // Keeps AddressInfoData in step with AddressType; runs whenever AddressType is set
            // outside BypassPropertyChecks.
            BusinessRules.AddRule(new Lambda(AddressTypeProperty, ctx =>
            {
                var target = (ReplicatorToolInfo) ctx.Target;
                // Only address data already bound to a device is thrown away; an address with an
                // empty DeviceId just takes the new type and keeps its other values.
                if (target.AddressType != target.AddressInfoData.AddressType && target.AddressInfoData.DeviceId != Guid.Empty)
                {
                    // A fresh child replaces the old address, so no leftover device or register
                    // data from the previous type survives.
                    target.AddressInfoData = AddressInfo.CreateAsChild();
                    // The stored JSON depends on the discarded address, so it is cleared together
                    // with it.
                    target.JsonContent = "";
                }
                // Runs on every pass, including when nothing was reset, so
                // AddressInfoData.AddressType always ends up equal to AddressType.
                target.AddressInfoData.AddressType = target.AddressType;
            }));
        }

        #endregion

        #region De/Serialization Notification

        /// <summary>
        /// Called when a property value is changing.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected override void OnPropertyChanging(string propertyName)
        {
            base.OnPropertyChanging(propertyName);
        }

        /// <summary>
        /// Called when a property value has changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Factory method. Creates a new <see cref="ReplicatorToolInfo"/> object.
        /// </summary>
        /// <returns>A reference to the created <see cref="ReplicatorToolInfo"/> object.</returns>
        public static ReplicatorToolInfo CreateAsChild()
        {
            return DataPortal.CreateChild<ReplicatorToolInfo>();
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new <see cref="ReplicatorToolInfo"/> object.
        /// </summary>
        public ReplicatorToolInfo()
        {
            // Use factory methods and do not use direct creation.
        }

        #endregion

        #region DataPortal Child Methods

        /// <summary>
        /// Called when creating.
        /// </summary>
        [UsedImplicitly]
        [Obfuscation]
        private void Child_Create()
        {
            // Rules are bypassed here, so the address-type rule does not fire and the two types
            // are aligned by hand below.
            using (BypassPropertyChecks)
            {
                JsonContent = "";
                // New objects start on Bit (the LB register).
                AddressType = AddressType.Bit;

                // AddressInfoData must never be null, because the address-type rule reads it
                // without a null check.
                AddressInfoData = AddressInfo.CreateAsChild();
                // Matches the child's type to the parent's so the first real change of AddressType
                // is compared against a consistent value.
                AddressInfoData.AddressType = AddressType;
            }
            // call base class
            base.Child_Create();
        }

        #endregion
    }
}
