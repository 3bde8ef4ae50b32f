/*
 * Holds an OPC UA client's integer string-type code and optional login credentials, and copies
 * them between this model and OPCUAClientInfoDto. Load rejects a null DTO and builds a new model
 * through LoadCore. Save writes the model back into the caller's DTO. Credentials are handed to
 * OPCUALoginCredentialModel's own Load and Save. The explicit interface members expose the same
 * data as IOPCUAClientModel types.
 */
using System;
using Csla;
using FenviDor.Hmi.OPCUA;
using FenviDor.OPCUA;

namespace FenviDor.Hmi.Models.OPCUA
{
    [Serializable]
    public class OPCUAClientModel : FenviDor.Hmi.OPCUA.IOPCUAClientModel
    {
        public Int32 StringType
        {
            get; set; 
        }

        public OPCUALoginCredentialModel LoginCredentialInfo
        {
            get; set; 
        }

        IOPCUALoginCredentialModel FenviDor.Hmi.OPCUA.IOPCUAClientModel.LoginCredentialInfo
        {
            get { return LoginCredentialInfo; }
        }

        FenviDor.Hmi.StringType FenviDor.Hmi.OPCUA.IOPCUAClientModel.StringType
        {
            get { return (FenviDor.Hmi.StringType) StringType; }
        }

        public static OPCUAClientModel Load(OPCUAClientInfoDto clientInfoDto)
        {
            if (clientInfoDto == null)
            {
                throw new ArgumentNullException("clientInfoDto");
            }

            var m = new OPCUAClientModel();
            m.LoadCore(clientInfoDto);

            return m;
        }

        private void LoadCore(OPCUAClientInfoDto clientInfoDto)
        {
            StringType = clientInfoDto.StringType;
            // A null credential DTO leaves LoginCredentialInfo null, so no empty credential model
            // is created.
            if (clientInfoDto.LoginCredentialInfo != null)
                LoginCredentialInfo = OPCUALoginCredentialModel.Load(
                    clientInfoDto.LoginCredentialInfo);
        }

        public void Save(OPCUAClientInfoDto clientInfoDto)
        {
            if (clientInfoDto == null)
            {
                clientInfoDto = new OPCUAClientInfoDto();
            }

            clientInfoDto.StringType = StringType;
            // When the model has no credentials, the DTO's existing credential entry is left as it
            // is. Otherwise an existing credential DTO is reused and filled in place.
            if (LoginCredentialInfo != null)
            {
                if (clientInfoDto.LoginCredentialInfo == null)
                {
                    clientInfoDto.LoginCredentialInfo = new OPCUALoginCredentialInfoDto();
                }

                LoginCredentialInfo.Save(clientInfoDto.LoginCredentialInfo);
            }
        }
    }
}
