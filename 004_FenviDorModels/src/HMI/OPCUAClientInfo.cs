/*
 * Holds OPC UA client settings as a CSLA child model: the string encoding and a nested login
 * credential child. Child_Create fills defaults of UTF-8 with fresh credentials. Child_Fetch,
 * reached through FetchAsChild, fills it from OPCUAClientInfoDto, and Save writes it back. The
 * setters use LoadProperty, so assignments do not run rule checks or mark the object changed.
 */
using System;
using FenviDor.Hmi;
using FenviDor.Hmi.OPCUA;
using FenviDor.Model;
using FenviDor.OPCUA;
using Csla;
using Csla.Core;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// OPCUAClient属性。
    /// </summary>
    [Serializable()]
    public class OPCUAClientInfo : XmlModelBase<OPCUAClientInfo>, IOPCUAClientModel
    {
        /// <summary>
        /// 数据类型。
        /// </summary>
        private static readonly PropertyInfo<StringType> StringTypeProperty = RegisterProperty<StringType>(c => c.StringType);
        /// <summary>
        /// 数据类型。
        /// </summary>
        public StringType StringType
        {
            get { return GetProperty(StringTypeProperty); }
            // LoadProperty stores the value without rule checks or change notification processing.
            set { LoadProperty(StringTypeProperty, value); }
        }

        /// <summary>
        /// OPCUA登录凭据配置
        /// </summary>
        private static readonly PropertyInfo<OPCUALoginCredentialInfo> LoginCredentialInfoProperty = RegisterProperty<OPCUALoginCredentialInfo>(c => c.LoginCredentialInfo);
        /// <summary>
        /// OPCUA登录凭据配置
        /// </summary>
        public OPCUALoginCredentialInfo LoginCredentialInfo
        {
            get { return GetProperty(LoginCredentialInfoProperty); }
            set { LoadProperty(LoginCredentialInfoProperty, value); }
        }

        /// <summary>
        /// OPCUA登录凭据配置
        /// </summary>
        IOPCUALoginCredentialModel IOPCUAClientModel.LoginCredentialInfo
        {
            // Exposes the concrete credentials child through the client interface.
            get { return LoginCredentialInfo; }
        }

        /// <summary>
        /// 创建对象实例。
        /// </summary>
        /// <returns>对象实例。</returns>
        public static OPCUAClientInfo CreateAsChild()
        {
            return DataPortal.CreateChild<OPCUAClientInfo>();
        }

        /// <summary>
        /// 根据主库连接信息产生实例。
        /// </summary>
        public static OPCUAClientInfo FetchAsChild(OPCUAClientInfoDto clientInfoDto)
        {
            return DataPortal.FetchChild<OPCUAClientInfo>(clientInfoDto);
        }

        /// <summary>
        /// 创建对象时被调用。用于初始化一些加载默认值。
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                // New clients default to UTF-8 and get their own freshly created credential child.
                StringType = StringType.Utf8;
                LoginCredentialInfo = Models.HMI.OPCUALoginCredentialInfo.CreateAsChild();
            }
            base.Child_Create();
        }

        private void Child_Fetch(OPCUAClientInfoDto clientInfoDto)
        {
            // Unlike Save, fetching rejects a null dto instead of substituting one.
            if (clientInfoDto == null) throw new ArgumentNullException("clientInfoDto");

            using (BypassPropertyChecks)
            {
                // The stored int is cast without a range check, so an unknown number becomes an
                // unnamed StringType value.
                StringType=(StringType)clientInfoDto.StringType;

                // A dto without credentials still yields a usable default credential child, so
                // LoginCredentialInfo is set after every fetch.
                if (clientInfoDto.LoginCredentialInfo != null)
                {
                    LoginCredentialInfo = OPCUALoginCredentialInfo.FetchAsChild(clientInfoDto.LoginCredentialInfo);
                }
                else
                {
                    LoginCredentialInfo = OPCUALoginCredentialInfo.CreateAsChild();
                }
            }
        }

        /// <summary>
        /// 保存。
        /// </summary>
        public void Save(OPCUAClientInfoDto clientInfoDto)
        {
            if (clientInfoDto == null)
            {
                clientInfoDto = new OPCUAClientInfoDto();
            }

            clientInfoDto.StringType = (int)StringType;

            if (LoginCredentialInfo != null)
            {
                // Creates the credential dto when it is missing so the child has somewhere to
                // write. If this object has no credentials, the dto's existing credential data is
                // left untouched.
                if (clientInfoDto.LoginCredentialInfo == null)
                {
                    clientInfoDto.LoginCredentialInfo = new OPCUALoginCredentialInfoDto();
                }
                LoginCredentialInfo.Save(clientInfoDto.LoginCredentialInfo);
            }
        }
    }
}
