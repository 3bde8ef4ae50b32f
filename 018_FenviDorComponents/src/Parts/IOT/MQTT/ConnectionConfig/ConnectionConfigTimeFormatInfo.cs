/*
 * Groups the time formats of an MQTT connection configuration into a CSLA child object that has
 * its own Guid and an observable collection of TimeFormatInfo children. A new instance gets a
 * fresh Guid and one default TimeFormatInfo. FetchAsChild copies the Id and turns each
 * TimeFormatInfoDto into a child through TimeFormatInfo.FetchAsChild. Save copies the Id back and
 * appends one new DTO per child, filled by that child's Save. In both directions the DTO order
 * follows the collection order.
 */
using System;
using System.Reflection;
using Csla;
using Torvoto.Annotations;
using FenviDor.IotMqtt.ConnectionConfigDto;
using FenviDor.Model;

namespace FenviDor.Components.Parts.IOT.MQTT.ConnectionConfig
{
    public class ConnectionConfigTimeFormatInfo : XmlModelBase<ConnectionConfigTimeFormatInfo>
    {
        public static readonly PropertyInfo<Guid> IdProperty = RegisterProperty<Guid>(c => c.Id);

        public Guid Id
        {
            get { return GetProperty(IdProperty); }
            set { SetProperty(IdProperty, value); }
        }




        public static readonly PropertyInfo<System.Collections.ObjectModel.ObservableCollection<TimeFormatInfo>> TimeFormatInfoCollectionProperty = RegisterProperty<System.Collections.ObjectModel.ObservableCollection<TimeFormatInfo>>(c => c.TimeFormatInfoCollection,RelationshipTypes.Child);

        public System.Collections.ObjectModel.ObservableCollection<TimeFormatInfo> TimeFormatInfoCollection
        {
            get { return GetProperty(TimeFormatInfoCollectionProperty); }
            set { SetProperty(TimeFormatInfoCollectionProperty, value); }
        }

        #region Create Object
        public static ConnectionConfigTimeFormatInfo CreateAsChild()
        {
            return DataPortal.CreateChild<ConnectionConfigTimeFormatInfo>();
        }

      

        [UsedImplicitly]
        [Obfuscation]
        private new void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                Id = Guid.NewGuid();
                TimeFormatInfoCollection = new System.Collections.ObjectModel.ObservableCollection<TimeFormatInfo>
                {
                    TimeFormatInfo.CreateAsChild(),
                };

            }
            base.Child_Create();
        }

    

        #endregion

        #region Fetch

        public static ConnectionConfigTimeFormatInfo FetchAsChild(ConnectionConfigTimeFormatDto connectionConfigTimeFormatDto)
        {
            return DataPortal.FetchChild<ConnectionConfigTimeFormatInfo>(connectionConfigTimeFormatDto);
        }

        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(ConnectionConfigTimeFormatDto connectionConfigTimeFormatDto)
        {
            if (connectionConfigTimeFormatDto == null)
            {
                throw new ArgumentNullException("connectionConfigTimeFormatDto");
            }
            using (BypassPropertyChecks)
            {
                // The Guid comes from the DTO, so a fetched object keeps the identity it was saved
                // with instead of getting a new one.
                Id = connectionConfigTimeFormatDto.Id;

                // A missing DTO list is replaced with an empty one on the DTO itself, so the loop
                // below runs zero times instead of throwing.
                if (connectionConfigTimeFormatDto.TimeFormatInfoCollectionDtos == null)
                {
                    connectionConfigTimeFormatDto.TimeFormatInfoCollectionDtos =
                        new System.Collections.Generic.List<TimeFormatInfoDto>();
                }
                // Child_Create does not run for a fetch, so a freshly fetched object has no
                // collection yet, and an empty one is made before items are appended.
                if (TimeFormatInfoCollection == null)
                {
                    TimeFormatInfoCollection = new System.Collections.ObjectModel.ObservableCollection<TimeFormatInfo>();
                }

                // Each DTO becomes one child, in the same order, and no de-duplication happens:
                // two DTOs with the same Id give two separate children.
                foreach (TimeFormatInfoDto timeFormatInfoDto in connectionConfigTimeFormatDto.TimeFormatInfoCollectionDtos)
                {
                    var timeFormatInfo = TimeFormatInfo.FetchAsChild(timeFormatInfoDto);
                    TimeFormatInfoCollection.Add(timeFormatInfo);
                }
            }
        }

        #endregion

        #region Save
        public void Save(ConnectionConfigTimeFormatDto connectionConfigTimeFormatDto)
        {

            // The caller's DTO is written into, not replaced, and its Id is overwritten with this
            // object's Guid.
            connectionConfigTimeFormatDto.Id = Id;

            // Children are appended, so items already in the DTO list stay there. For example, a
            // collection of 2 saved into a list holding 1 leaves the list with 3 entries.
            if (connectionConfigTimeFormatDto.TimeFormatInfoCollectionDtos == null)
            {
                connectionConfigTimeFormatDto.TimeFormatInfoCollectionDtos =
                    new System.Collections.Generic.List<TimeFormatInfoDto>();
            }
            foreach (TimeFormatInfo timeFormatInfo in TimeFormatInfoCollection)
            {
                var timeFormatInfoDto = new TimeFormatInfoDto();
                timeFormatInfo.Save(timeFormatInfoDto);
                connectionConfigTimeFormatDto.TimeFormatInfoCollectionDtos.Add(timeFormatInfoDto);
            }
        }

        #endregion




    }




}
