/*
 * Holds one MQTT connection configuration as a CSLA child object made of an integer id, a
 * configuration Guid and two nested child objects, one for normal connection settings and one for
 * time formatting. CreateAsChild runs Child_Create to give blank defaults, and FetchAsChild runs
 * Child_Fetch to copy a ConfigureConnectionDto. Save works the other way, writing the current
 * state into a DTO the caller supplies and letting each nested object fill its own sub-DTO. Both
 * create and fetch assign the two nested objects, which Save calls into without checking them.
 */
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using FenviDor.Components.Parts.IOT.MQTT.ConnectionConfig;
using FenviDor.IotMqtt;
using FenviDor.Model;
using System;
using System.Reflection;

namespace FenviDor.Components.Parts.IOT.MQTT
{
    public class ConfigureConnectionInfo : XmlModelBase<ConfigureConnectionInfo>
    {
        #region Properties

        /// <summary>
        /// Neither create nor fetch sets this flag, and Save does not write it to the DTO, so it
        /// starts as false and changes only when set from outside.
        /// </summary>
        public static readonly PropertyInfo<bool> IsOkEnabledProperty = RegisterProperty<bool>(c => c.IsOkEnabled);

        public bool IsOkEnabled
        {
            get { return GetProperty(IsOkEnabledProperty); }
            set { SetProperty(IsOkEnabledProperty, value); }
        }

        public static readonly PropertyInfo<int> IdProperty = RegisterProperty<int>(c => c.Id);

        public int Id
        {
            get { return GetProperty(IdProperty); }
            set { SetProperty(IdProperty, value); }
        }

        public static readonly PropertyInfo<Guid> ConfigIdProperty = RegisterProperty<Guid>(c => c.ConfigId);

        public Guid ConfigId
        {
            get { return GetProperty(ConfigIdProperty); }
            set { SetProperty(ConfigIdProperty, value); }
        }

        public static readonly PropertyInfo<ConnectionConfigNormalInfo> ConnectionConfigNormalProperty =
            RegisterProperty<ConnectionConfigNormalInfo>(c => c.ConnectionConfigNormal);

        public ConnectionConfigNormalInfo ConnectionConfigNormal
        {
            get { return GetProperty(ConnectionConfigNormalProperty); }
            set { SetProperty(ConnectionConfigNormalProperty, value); }
        }

        public static readonly PropertyInfo<ConnectionConfigTimeFormatInfo> ConnectionConfigTimeFormatProperty =
            RegisterProperty<ConnectionConfigTimeFormatInfo>(c => c.ConnectionConfigTimeFormat, RelationshipTypes.Child);

        public ConnectionConfigTimeFormatInfo ConnectionConfigTimeFormat
        {
            get { return GetProperty(ConnectionConfigTimeFormatProperty); }
            set { SetProperty(ConnectionConfigTimeFormatProperty, value); }
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Goes through the CSLA data portal so that Child_Create below runs and the result is
        /// marked as a child object.
        /// </summary>
        public static ConfigureConnectionInfo CreateAsChild()
        {
            return DataPortal.CreateChild<ConfigureConnectionInfo>();
        }

        [UsedImplicitly]
        [Obfuscation]
        private void Child_Create()
        {
            // Property checks are bypassed while the defaults are assigned, so these assignments
            // do not run rules or raise change notifications during construction.
            using (BypassPropertyChecks)
            {
                Id = 0;
                ConfigId = Guid.Empty;
                ConnectionConfigNormal = ConnectionConfigNormalInfo.CreateAsChild();
                ConnectionConfigTimeFormat = ConnectionConfigTimeFormatInfo.CreateAsChild();
            }

            // Runs after the defaults are in place, so the base class works on a fully populated
            // object.
            base.Child_Create();
        }

        /// <summary>
        /// The data portal passes the DTO on to Child_Fetch below.
        /// </summary>
        public static ConfigureConnectionInfo FetchAsChild(
            ConfigureConnectionDto connNormalConfigInfoDto)
        {
            return DataPortal.FetchChild<ConfigureConnectionInfo>(connNormalConfigInfoDto);
        }

        [UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch(
            ConfigureConnectionDto connNormalConfigInfoDto)
        {
            // A null DTO is rejected here instead of failing later at the first field access.
            if (connNormalConfigInfoDto == null)
            {
                throw new ArgumentNullException(nameof(connNormalConfigInfoDto));
            }

            using (BypassPropertyChecks)
            {
                Id = connNormalConfigInfoDto.Id;
                ConfigId = connNormalConfigInfoDto.ConfigId;
                // Each nested object is rebuilt from its sub-DTO through its own FetchAsChild, so
                // the earlier child instances are replaced, not updated.
                ConnectionConfigNormal = ConnectionConfigNormalInfo.FetchAsChild(connNormalConfigInfoDto.ConnectionConfigNormalDto);
                ConnectionConfigTimeFormat = ConnectionConfigTimeFormatInfo.FetchAsChild(connNormalConfigInfoDto.ConnectionConfigTimeFormatDto);
            }
        }

        /// <summary>
        /// Copies state into an existing DTO instead of returning a new one; the DTO itself must
        /// not be null, because its fields are written without a check.
        /// </summary>
        public void Save(ConfigureConnectionDto formulaNormalInfoDto)
        {
            formulaNormalInfoDto.Id = Id;
            formulaNormalInfoDto.ConfigId = ConfigId;
            // A missing sub-DTO is created here so the nested Save call always has an object to
            // write into; an existing one is passed on as it is.
            if (formulaNormalInfoDto.ConnectionConfigNormalDto == null)
            {
                formulaNormalInfoDto.ConnectionConfigNormalDto = new FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto();
            }
            ConnectionConfigNormal.Save(formulaNormalInfoDto.ConnectionConfigNormalDto);
            if (formulaNormalInfoDto.ConnectionConfigTimeFormatDto == null)
            {
                formulaNormalInfoDto.ConnectionConfigTimeFormatDto = new FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigTimeFormatDto();
            }
            ConnectionConfigTimeFormat.Save(formulaNormalInfoDto.ConnectionConfigTimeFormatDto);
        }

        #endregion
    }
}
