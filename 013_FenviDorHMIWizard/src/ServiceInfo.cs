/*
 * Holds an HMI project's local service settings as a CSLA child object. Its
 * EthernetServiceCollection is loaded from and saved to a ServiceInfoDto, while the callback port
 * list is read live from the parent HMIProjectInfo. Lookups by PLCID return the first match or
 * null. RefreshAddresses walks the Ethernet entries to update each station-number address
 * abbreviation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Csla;
using Csla.Rules;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Hmi.Device;

namespace FenviDor.HMIWizard
{
    /// <summary>
    /// 服务
    /// </summary>
    [Serializable]
    public class ServiceInfo : XmlModelBase<ServiceInfo>, ILocationDescriptor, IServiceModel
    {
        #region Properties

        /// <summary>
        /// Set only inside this class. It is null after Child_Fetch when the DTO has no list, which
        /// is why the readers below check for null first.
        /// </summary>
        public static readonly PropertyInfo<EthernetServiceCollection> EthernetServiceInfosProperty = RegisterProperty<EthernetServiceCollection>(c => c.EthernetServiceInfos, RelationshipTypes.PrivateField);
        /// <summary>
        /// 以太网服务信息集合
        /// </summary>
        public EthernetServiceCollection EthernetServiceInfos
        {
            get { return GetProperty<EthernetServiceCollection>(EthernetServiceInfosProperty); }
            private set { SetProperty<EthernetServiceCollection>(EthernetServiceInfosProperty, value); }
        }

        /// <summary>
        /// 获取以太网服务信息
        /// </summary>
        /// <param name="plcId">PLCID</param>
        public EthernetServiceInfo GetEthernetServiceInfo(int plcId)
        {
            // Returns null both when the collection is missing and when no entry has this PLCID;
            // if PLCIDs repeat, the first entry wins.
            if (this.EthernetServiceInfos == null)
                return null;
            return this.EthernetServiceInfos.FirstOrDefault(t => t.PLCID == plcId);
        }

        /// <summary>
        /// 回调服务信息
        /// </summary>
        public IEnumerable<PortInfo> PortServiceInfos { get { HMIProjectInfo projectInfo = this.Parent as HMIProjectInfo; if (projectInfo == null) return new System.Collections.ObjectModel.Collection<PortInfo>(); return projectInfo.LocalConnectionInfo.SlavePortInfos; } }

        #endregion

        #region Factory Methods

        private ServiceInfo()
        { /* require use of factory method */
        }

        public static ServiceInfo CreateAsChild()
        {
            return DataPortal.CreateChild<ServiceInfo>();
        }

        /// <summary>
        /// 获取回调服务信息
        /// </summary>
        /// <param name="plcId">PLCID</param>
        public PortInfo GetPortServiceInfo(int plcId)
        {
            // PortServiceInfos falls back to an empty collection when the parent is not an
            // HMIProjectInfo, so the result is then null rather than an exception. Otherwise it
            // reads the parent's LocalConnectionInfo.SlavePortInfos at call time.
            return this.PortServiceInfos.FirstOrDefault(t => t.PLCID == plcId);
        }

        /// <summary>
        /// A newly created object gets a fresh child collection, so unlike a fetched one its
        /// EthernetServiceInfos is not null.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                EthernetServiceInfos = EthernetServiceCollection.CreateAsChild();
            }
            base.Child_Create();
        }

        /// <summary>
        /// Gives code in the same assembly access to the protected OnPropertyChanged.
        /// </summary>
        internal void RaisePropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Returns silently when the collection is null; otherwise calls UpdateAbbreviation on each
        /// entry's AddressOfStationNo.
        /// </summary>
        public void RefreshAddresses()
        {
            var list = this.EthernetServiceInfos;
            if (list == null)
                return;
            foreach (var item in list)
                item.AddressOfStationNo.UpdateAbbreviation();
        }


        #endregion

        #region FetchAsChild

        /// <summary>
        /// 加载ServiceInfo（插入为当前对象的子对象）
        /// </summary>
        /// <param name="serviceInfoDto">ServiceInfo数据</param>
        public static ServiceInfo FetchAsChild(ServiceInfoDto serviceInfoDto)
        {
            return DataPortal.FetchChild<ServiceInfo>(serviceInfoDto);
        }

        #endregion

        #region DataPortal

        [System.Reflection.Obfuscation] // do not remove, used by reflection
        private void Child_Fetch(ServiceInfoDto serviceInfoDto)
        {
            if (serviceInfoDto == null)
                throw new ArgumentNullException("serviceInfoDto");

            using (BypassPropertyChecks)
            {
                // A DTO without a list leaves EthernetServiceInfos null instead of creating an
                // empty collection.
                if (serviceInfoDto.EthernetServiceInfos != null)
                    EthernetServiceInfos = EthernetServiceCollection.FetchAsChild(serviceInfoDto.EthernetServiceInfos);
            }
        }

        public void Save(ServiceInfoDto serviceInfoDto)
        {
            if (serviceInfoDto == null)
                throw new ArgumentNullException("serviceInfoDto");
            // if target property is object, and the source property is not null, copy the object recursively
            if (this.EthernetServiceInfos != null)
            {
                // If the DTO has no list, one is created with capacity for the current count
                // before the collection writes into it. When this object's collection is null, the
                // DTO is left untouched.
                if (serviceInfoDto.EthernetServiceInfos == null)
                    serviceInfoDto.EthernetServiceInfos = new List<EthernetServiceInfoDto>(this.EthernetServiceInfos.Count);
                this.EthernetServiceInfos.Save(serviceInfoDto.EthernetServiceInfos);
            }
        }

        #endregion

        #region Custom Locator Implementation

        /// <summary>
        /// Resolves a localised resource string each time it is read.
        /// </summary>
        public string Location
        {
            get
            {
                return ICSharpCode.Core.StringParser.Parse("${res:本地服务}");
            }
        }

        #endregion

        /// <summary>
        /// Explicit IServiceModel view of the same collection, so interface callers also get null
        /// when it is missing.
        /// </summary>
        System.Collections.Generic.IEnumerable<IEthernetServiceModel> IServiceModel.EthernetServiceInfos
        {
            get { return this.EthernetServiceInfos; }
        }
    }
}
