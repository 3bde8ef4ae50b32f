using System;
using System.Collections.Generic;
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Device.EthernetConnect;
using FenviDor.Hmi.Models.Device.EthernetConnect.EthernetHMI;
using FenviDor.Hmi.Models.Device.EthernetConnect.EthernetPLC;
using FenviDor.Hmi.Models.Device.EthernetConnect.InternetPLC;
using FenviDor.Model;

namespace FenviDor.HMIWizard
{
    /// <summary>
    /// 以太网连接：远程HMI、以太网PLC和互联网PLC三个列表。
    /// </summary>
    [Serializable]
    public class EthernetConnectionInfo : XmlModelBase<EthernetConnectionInfo>, IEthernetConnectionModel
    {
        #region 属性

        public static readonly PropertyInfo<EthernetHMICollection> EthernetHMIInfosProperty =
            RegisterProperty<EthernetHMICollection>(c => c.EthernetHMIInfos, RelationshipTypes.Child);

        public EthernetHMICollection EthernetHMIInfos
        {
            get { return GetProperty(EthernetHMIInfosProperty); }
            private set { SetProperty(EthernetHMIInfosProperty, value); }
        }

        public static readonly PropertyInfo<EthernetPLCCollection> EthernetPLCInfosProperty =
            RegisterProperty<EthernetPLCCollection>(c => c.EthernetPLCInfos, RelationshipTypes.Child);

        public EthernetPLCCollection EthernetPLCInfos
        {
            get { return GetProperty(EthernetPLCInfosProperty); }
            private set { SetProperty(EthernetPLCInfosProperty, value); }
        }

        public static readonly PropertyInfo<InternetPLCCollection> InternetPLCInfosProperty =
            RegisterProperty<InternetPLCCollection>(c => c.InternetPLCInfos, RelationshipTypes.Child);

        public InternetPLCCollection InternetPLCInfos
        {
            get { return GetProperty(InternetPLCInfosProperty); }
            private set { SetProperty(InternetPLCInfosProperty, value); }
        }

        IEnumerable<IEthernetHMIModel> IEthernetConnectionModel.EthernetHMIInfos { get { return EthernetHMIInfos; } }

        IEnumerable<IEthernetPLCModel> IEthernetConnectionModel.EthernetPLCInfos { get { return EthernetPLCInfos; } }

        IEnumerable<IInternetPLCModel> IEthernetConnectionModel.InternetPLCInfos { get { return InternetPLCInfos; } }

        #endregion

        #region 构造创建

        private EthernetConnectionInfo()
        { }

        public static EthernetConnectionInfo CreateAsChild()
        {
            return DataPortal.CreateChild<EthernetConnectionInfo>();
        }

        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                EthernetHMIInfos = EthernetHMICollection.CreateAsChild();
                EthernetPLCInfos = EthernetPLCCollection.CreateAsChild();
                InternetPLCInfos = InternetPLCCollection.CreateAsChild();
            }
            base.Child_Create();
        }

        public static EthernetConnectionInfo FetchAsChild([NotNull] EthernetConnectionInfoDto ethernetConnectionInfoDto)
        {
            return DataPortal.FetchChild<EthernetConnectionInfo>(ethernetConnectionInfoDto);
        }

        [System.Reflection.Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(EthernetConnectionInfoDto ethernetConnectionInfoDto)
        {
            if (ethernetConnectionInfoDto == null)
            {
                throw new ArgumentNullException("ethernetConnectionInfoDto");
            }

            // A list missing from the file loads as an empty one.
            using (BypassPropertyChecks)
            {
                EthernetHMIInfos = EthernetHMICollection.FetchAsChild(ethernetConnectionInfoDto.EthernetHMIInfos ?? new List<EthernetHMIInfoDto>());
                EthernetPLCInfos = EthernetPLCCollection.FetchAsChild(ethernetConnectionInfoDto.EthernetPLCInfos ?? new List<EthernetPLCInfoDto>());
                InternetPLCInfos = InternetPLCCollection.FetchAsChild(ethernetConnectionInfoDto.InternetPLCInfos ?? new List<InternetPLCInfoDto>());
            }
        }

        public void Save([NotNull] EthernetConnectionInfoDto ethernetConnectionInfoDto)
        {
            if (ethernetConnectionInfoDto == null)
            {
                throw new ArgumentNullException("ethernetConnectionInfoDto");
            }

            ethernetConnectionInfoDto.EthernetHMIInfos = new List<EthernetHMIInfoDto>(EthernetHMIInfos.Count);
            EthernetHMIInfos.Save(ethernetConnectionInfoDto.EthernetHMIInfos);
            ethernetConnectionInfoDto.EthernetPLCInfos = new List<EthernetPLCInfoDto>(EthernetPLCInfos.Count);
            EthernetPLCInfos.Save(ethernetConnectionInfoDto.EthernetPLCInfos);
            ethernetConnectionInfoDto.InternetPLCInfos = new List<InternetPLCInfoDto>(InternetPLCInfos.Count);
            InternetPLCInfos.Save(ethernetConnectionInfoDto.InternetPLCInfos);
        }

        #endregion
    }
}
