/*
 * Holds the normal settings of a web camera part as CSLA managed properties and converts them to
 * and from a WebCameraNormalDto. Most settings come in pairs of a flag and an address:
 * register-set parameter, dynamic RTSP, state, screenshot function, register-set location and
 * control. Alongside them are plain values: default-config flag, login, IP, port, static RTSP
 * address, save location, save target and frame drop. The constructor copies every DTO field into
 * a property and turns each missing address into an empty AddressModel. SaveTo builds a fresh DTO
 * from the current values, and the interface members expose the six addresses as IWritableAddress.
 */
using System.Net;
using System.ComponentModel.Composition;
using Csla;
using FenviDor.Components.Parts.WebCameraPart;
using FenviDor.Hmi.Components.Parts.WebCameraPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Common;
using FenviDor.Models.HMI;
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Models.Components.Parts.WebCameraPart
{
    /// <summary>
    /// Derives from ReversableBusinessBase, so each property below is a CSLA managed property,
    /// registered once per type through its static PropertyInfo field.
    /// </summary>
    public class WebCameraNormalModel : ReversableBusinessBase<WebCameraNormalModel>, IWebCameraNormalModel
    {
        #region Properties

        /// <summary>
        /// RegisterProperty takes the property name from the lambda, and the static field is the
        /// key that GetProperty and SetProperty use for the matching property.
        /// </summary>
        public static readonly PropertyInfo<bool> UseDefaultConfigProperty =
           RegisterProperty<bool>(c => c.UseDefaultConfig);
        public bool UseDefaultConfig
        {
            get { return GetProperty(UseDefaultConfigProperty); }
            // Setters go through CSLA's SetProperty, so outside the constructor each assignment is
            // subject to the checks that BypassPropertyChecks turns off there.
            set { SetProperty(UseDefaultConfigProperty, value); }
        }

        public static readonly PropertyInfo<string> UserNameProperty =
            RegisterProperty<string>(c => c.UserName);
        public string UserName
        {
            get { return GetProperty(UserNameProperty); }
            set { SetProperty(UserNameProperty, value); }
        }

        public static readonly PropertyInfo<string> UserPwdProperty =
            RegisterProperty<string>(c => c.UserPwd);
        /// <summary>
        /// The password is held as a plain string and copied unchanged in both directions.
        /// </summary>
        public string UserPwd
        {
            get { return GetProperty(UserPwdProperty); }
            set { SetProperty(UserPwdProperty, value); }
        }

        public static readonly PropertyInfo<IPAddress> IpProperty =
            RegisterProperty<IPAddress>(c => c.Ip);
        /// <summary>
        /// Ip is copied between model and DTO by plain assignment, with no parsing or validation in
        /// this class.
        /// </summary>
        public IPAddress Ip
        {
            get { return GetProperty(IpProperty); }
            set { SetProperty(IpProperty, value); }
        }

        public static readonly PropertyInfo<int> PortProperty =
            RegisterProperty<int>(c => c.Port);
        /// <summary>
        /// Port has no range check here, so any int in the DTO is taken as it is.
        /// </summary>
        public int Port
        {
            get { return GetProperty(PortProperty); }
            set { SetProperty(PortProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseRegisterSetParameterProperty =
         RegisterProperty<bool>(c => c.UseRegisterSetParameter);
        /// <summary>
        /// The Use flags do not gate the data they pair with: both the constructor and SaveTo copy
        /// each address whether or not its flag is set.
        /// </summary>
        public bool UseRegisterSetParameter
        {
            get { return GetProperty(UseRegisterSetParameterProperty); }
            set { SetProperty(UseRegisterSetParameterProperty, value); }
        }
        /// <summary>
        /// Address properties hold AddressModel objects, which the constructor never leaves null,
        /// while the DTO side may carry null instead.
        /// </summary>
        public static readonly PropertyInfo<AddressModel> RegisterAddressProperty =
             RegisterProperty<AddressModel>(c => c.RegisterAddress);
        public AddressModel RegisterAddress
        {
            get { return GetProperty(RegisterAddressProperty); }
            set { SetProperty(RegisterAddressProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseRtspConfigProperty =
         RegisterProperty<bool>(c => c.UseRtspConfig);
        /// <summary>
        /// UseRtspConfig and UseDynamicRtspSet are separate flags, one paired with the RtspAddress
        /// string and the other with the DynamicRtspAddress AddressModel; this class enforces no
        /// relation between them.
        /// </summary>
        public bool UseRtspConfig
        {
            get { return GetProperty(UseRtspConfigProperty); }
            set { SetProperty(UseRtspConfigProperty, value); }
        }

        public static readonly PropertyInfo<string> RtspAddressProperty =
            RegisterProperty<string>(c => c.RtspAddress);
        /// <summary>
        /// RtspAddress is a plain string, unlike DynamicRtspAddress below, which is an AddressModel
        /// loaded and saved through AddressInfoDto.
        /// </summary>
        public string RtspAddress
        {
            get { return GetProperty(RtspAddressProperty); }
            set { SetProperty(RtspAddressProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseDynamicRtspSetProperty =
         RegisterProperty<bool>(c => c.UseDynamicRtspSet);
        public bool UseDynamicRtspSet
        {
            get { return GetProperty(UseDynamicRtspSetProperty); }
            set { SetProperty(UseDynamicRtspSetProperty, value); }
        }
        public static readonly PropertyInfo<AddressModel> DynamicRtspAddressProperty =
             RegisterProperty<AddressModel>(c => c.DynamicRtspAddress);
        public AddressModel DynamicRtspAddress
        {
            get { return GetProperty(DynamicRtspAddressProperty); }
            set { SetProperty(DynamicRtspAddressProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseStateProperty =
         RegisterProperty<bool>(c => c.UseState);
        public bool UseState
        {
            get { return GetProperty(UseStateProperty); }
            set { SetProperty(UseStateProperty, value); }
        }
        public static readonly PropertyInfo<AddressModel> StateAddressProperty =
             RegisterProperty<AddressModel>(c => c.StateAddress);
        public AddressModel StateAddress
        {
            get { return GetProperty(StateAddressProperty); }
            set { SetProperty(StateAddressProperty, value); }
        }

        /// <summary>
        /// The field is named UseScreenshotProperty, but the lambda registers it under
        /// UseScreenshotFunction, which is the name CSLA uses for this property.
        /// </summary>
        public static readonly PropertyInfo<bool> UseScreenshotProperty =
         RegisterProperty<bool>(c => c.UseScreenshotFunction);
        public bool UseScreenshotFunction
        {
            get { return GetProperty(UseScreenshotProperty); }
            set { SetProperty(UseScreenshotProperty, value); }
        }
        public static readonly PropertyInfo<AddressModel> ScreenshotFunctionAddressProperty =
             RegisterProperty<AddressModel>(c => c.ScreenshotFunctionAddress);
        public AddressModel ScreenshotFunctionAddress
        {
            get { return GetProperty(ScreenshotFunctionAddressProperty); }
            set { SetProperty(ScreenshotFunctionAddressProperty, value); }
        }
        
        /// <summary>
        /// 保存时设置的位置
        /// </summary>
        public static readonly PropertyInfo<bool> SaveSetLocationProperty =
        RegisterProperty<bool>(c => c.SaveSetLocation);
        public bool SaveSetLocation
        {
            get { return GetProperty(SaveSetLocationProperty); }
            set { SetProperty(SaveSetLocationProperty, value); }
        }
        /// <summary>
        /// SaveTarget is stored in its model form; it is converted with FromDto when loading and
        /// with ToDto when saving.
        /// </summary>
        public static readonly PropertyInfo<HistoryDataSaveTarget> SaveTargetProperty =
           RegisterProperty<HistoryDataSaveTarget>(c => c.SaveTarget);
        public HistoryDataSaveTarget SaveTarget
        {
            get { return GetProperty(SaveTargetProperty); }
            set { SetProperty(SaveTargetProperty, value); }
        }
        /// <summary>
        /// UseRegisterSetLocation pairs with RegisterSetLocationAddress, while SaveSetLocation and
        /// SaveTarget above stand alone.
        /// </summary>
        public static readonly PropertyInfo<bool> UseRegisterSetLocationProperty =
         RegisterProperty<bool>(c => c.UseRegisterSetLocation);
        public bool UseRegisterSetLocation
        {
            get { return GetProperty(UseRegisterSetLocationProperty); }
            set { SetProperty(UseRegisterSetLocationProperty, value); }
        }
        public static readonly PropertyInfo<AddressModel> RegisterSetLocationAddressProperty =
             RegisterProperty<AddressModel>(c => c.RegisterSetLocationAddress);
        public AddressModel RegisterSetLocationAddress
        {
            get { return GetProperty(RegisterSetLocationAddressProperty); }
            set { SetProperty(RegisterSetLocationAddressProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseControlProperty =
        RegisterProperty<bool>(c => c.UseControl);
        public bool UseControl
        {
            get { return GetProperty(UseControlProperty); }
            set { SetProperty(UseControlProperty, value); }
        }
        public static readonly PropertyInfo<AddressModel> ControlAddressProperty =
             RegisterProperty<AddressModel>(c => c.ControlAddress);
        public AddressModel ControlAddress
        {
            get { return GetProperty(ControlAddressProperty); }
            set { SetProperty(ControlAddressProperty, value); }
        }

        /// <summary>
        /// UseFrameDrop is a lone flag with no paired address.
        /// </summary>
        public static readonly PropertyInfo<bool> UseFrameDropProperty =
                RegisterProperty<bool>(c => c.UseFrameDrop);
        public bool UseFrameDrop
        {
            get { return GetProperty(UseFrameDropProperty); }
            set { SetProperty(UseFrameDropProperty, value); }
        }


        #endregion Properties

        #region IWebCameraNormalModel Members

        /// <summary>
        /// These explicit members return the same AddressModel objects as the class properties,
        /// typed as IWritableAddress and without setters, so only code holding the concrete class
        /// can replace an address.
        /// </summary>
        IWritableAddress IWebCameraNormalModel.RegisterAddress
        {
            get { return RegisterAddress; }
        }

        IWritableAddress IWebCameraNormalModel.DynamicRtspAddress
        {
            get { return DynamicRtspAddress; }
        }

        IWritableAddress IWebCameraNormalModel.StateAddress
        {
            get { return StateAddress; }
        }

        IWritableAddress IWebCameraNormalModel.ScreenshotFunctionAddress
        {
            get { return ScreenshotFunctionAddress; }
        }

        IWritableAddress IWebCameraNormalModel.RegisterSetLocationAddress
        {
            get { return RegisterSetLocationAddress; }
        }

        IWritableAddress IWebCameraNormalModel.ControlAddress
        {
            get { return ControlAddress; }
        }

        #endregion IWebCameraNormalModel Members

        #region Constructor

        /// <summary>
        /// The DTO must not be null, because its fields are read directly.
        /// </summary>
        public WebCameraNormalModel(WebCameraNormalDto webCameraNormalDto)
        {
            // BypassPropertyChecks suspends CSLA's authorization and business-rule checks until
            // the using block ends, so the loaded values are not checked one by one as they are
            // set.
            using (BypassPropertyChecks)
            {
                UseDefaultConfig = webCameraNormalDto.UseDefaultConfig;
                UserName = webCameraNormalDto.UserName;
                UserPwd = webCameraNormalDto.UserPwd;
                // Ip, Port and the strings are taken exactly as the DTO holds them, with no
                // default for null or zero.
                Ip = webCameraNormalDto.Ip;
                Port = webCameraNormalDto.Port;
                UseRegisterSetParameter = webCameraNormalDto.UseRegisterSetParameter;
                // A null address in the DTO becomes an empty AddressModel. For example, a DTO with
                // no StateAddress still produces a StateAddress object, which SaveTo then writes
                // back as a filled AddressInfoDto rather than null.
                if (webCameraNormalDto.RegisterAddress == null)
                {
                    RegisterAddress = new AddressModel();
                }
                else
                {
                    RegisterAddress = AddressModel.Load(webCameraNormalDto.RegisterAddress);
                }
                UseRtspConfig = webCameraNormalDto.UseRtspConfig;
                RtspAddress = webCameraNormalDto.RtspAddress;
                UseDynamicRtspSet = webCameraNormalDto.UseDynamicRtspSet;
                if (webCameraNormalDto.DynamicRtspAddress == null)
                {
                    DynamicRtspAddress = new AddressModel();
                }
                else
                {
                    DynamicRtspAddress = AddressModel.Load(webCameraNormalDto.DynamicRtspAddress);
                }
                UseState = webCameraNormalDto.UseState;
                if (webCameraNormalDto.StateAddress == null)
                {
                    StateAddress = new AddressModel();
                }
                else
                {
                    StateAddress = AddressModel.Load(webCameraNormalDto.StateAddress);
                }
                UseScreenshotFunction = webCameraNormalDto.UseScreenshotFunction;
                if (webCameraNormalDto.ScreenshotFunctionAddress == null)
                {
                    ScreenshotFunctionAddress = new AddressModel();
                }
                else
                {
                    ScreenshotFunctionAddress = AddressModel.Load(webCameraNormalDto.ScreenshotFunctionAddress);
                }
               
                // SaveSetLocation and SaveTarget are plain values, and only SaveTarget needs a
                // conversion from its DTO form.
                SaveSetLocation = webCameraNormalDto.SaveSetLocation;
                SaveTarget = webCameraNormalDto.SaveTarget.FromDto();
                UseRegisterSetLocation = webCameraNormalDto.UseRegisterSetLocation;
                if (webCameraNormalDto.RegisterSetLocationAddress == null)
                {
                    RegisterSetLocationAddress = new AddressModel();
                }
                else
                {
                    RegisterSetLocationAddress = AddressModel.Load(webCameraNormalDto.RegisterSetLocationAddress);
                }
                UseControl = webCameraNormalDto.UseControl;
                if (webCameraNormalDto.ControlAddress == null)
                {
                    ControlAddress = new AddressModel();
                }
                else
                {
                    ControlAddress = AddressModel.Load(webCameraNormalDto.ControlAddress);
                }

                UseFrameDrop = webCameraNormalDto.UseFrameDrop;
            }
        }
        #endregion Constructor

        #region Public Method

        /// <summary>
        /// Builds a new DTO on each call instead of filling one that is passed in, and copies the
        /// properties in the same order the constructor reads them.
        /// </summary>
        public WebCameraNormalDto SaveTo()
        {
            var webCameraNormalDto = new WebCameraNormalDto();
            webCameraNormalDto.UseDefaultConfig = UseDefaultConfig;
            webCameraNormalDto.UserName = UserName;
            webCameraNormalDto.UserPwd = UserPwd;
            webCameraNormalDto.Ip = Ip;
            webCameraNormalDto.Port = Port;
            webCameraNormalDto.UseRegisterSetParameter = UseRegisterSetParameter;
            // A null address property leaves the DTO slot unset; otherwise the address writes
            // itself into an AddressInfoDto through Save.
            if (RegisterAddress != null)
            {
                if (webCameraNormalDto.RegisterAddress == null)
                {
                    webCameraNormalDto.RegisterAddress = new AddressInfoDto();
                }
                RegisterAddress.Save(webCameraNormalDto.RegisterAddress);
            }
            webCameraNormalDto.UseRtspConfig = UseRtspConfig;
            webCameraNormalDto.RtspAddress = RtspAddress;
            webCameraNormalDto.UseDynamicRtspSet = UseDynamicRtspSet;
            if (DynamicRtspAddress != null)
            {
                if (webCameraNormalDto.DynamicRtspAddress == null)
                {
                    webCameraNormalDto.DynamicRtspAddress = new AddressInfoDto();
                }
                DynamicRtspAddress.Save(webCameraNormalDto.DynamicRtspAddress);
            }
            webCameraNormalDto.UseState = UseState;
            if (StateAddress != null)
            {
                if (webCameraNormalDto.StateAddress == null)
                {
                    webCameraNormalDto.StateAddress = new AddressInfoDto();
                }
                StateAddress.Save(webCameraNormalDto.StateAddress);
            }
            webCameraNormalDto.UseScreenshotFunction = UseScreenshotFunction;
            if (ScreenshotFunctionAddress != null)
            {
                if (webCameraNormalDto.ScreenshotFunctionAddress == null)
                {
                    webCameraNormalDto.ScreenshotFunctionAddress = new AddressInfoDto();
                }
                ScreenshotFunctionAddress.Save(webCameraNormalDto.ScreenshotFunctionAddress);
            }      
            webCameraNormalDto.SaveSetLocation = SaveSetLocation;
            webCameraNormalDto.SaveTarget = SaveTarget.ToDto();
            webCameraNormalDto.UseRegisterSetLocation = UseRegisterSetLocation;
            if (RegisterSetLocationAddress != null)
            {
                if (webCameraNormalDto.RegisterSetLocationAddress == null)
                {
                    webCameraNormalDto.RegisterSetLocationAddress = new AddressInfoDto();
                }
                RegisterSetLocationAddress.Save(webCameraNormalDto.RegisterSetLocationAddress);
            }
            webCameraNormalDto.UseControl = UseControl;
            if (ControlAddress != null)
            {
                if (webCameraNormalDto.ControlAddress == null)
                {
                    webCameraNormalDto.ControlAddress = new AddressInfoDto();
                }
                ControlAddress.Save(webCameraNormalDto.ControlAddress);
            }
            webCameraNormalDto.UseFrameDrop = UseFrameDrop;
            return webCameraNormalDto;
        }
        #endregion Public Method
    }
}
