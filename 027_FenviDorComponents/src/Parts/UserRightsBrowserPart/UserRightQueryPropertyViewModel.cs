/*
 * A screen for the query settings of a user-rights part that keeps the query register's word count
 * in step with the model. The count is set at construction and again when the model's query flags
 * or the register's data type, register or device change. Those changes are only watched while the
 * view is open.
 */
using ICSharpCode.Core;
using Csla;
using FenviDor.Hmi.Controls;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.View;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart;
using FenviDor.Models.HMI;
using FenviDor.Hmi;

namespace FenviDor.Components.Parts.UserRightsBrowserPart
{
    public class UserRightQueryPropertyViewModel:ScreenBase<UserRightQueryPropertyInfo>
    {

        public UserRightQueryPropertyViewModel(UserRightQueryPropertyInfo model)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.UserRightsBrowserPart.UserRightQueryPropertyViewModel.DisplayName}");
            Model = model;
            // This runs before any handler is attached, so the count is already correct when the
            // view first opens.
            UpdateSearchRegisterAddressWordCount();
        }

        void QueryRegister_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == AddressInfo.DataTypeProperty.Name ||
                e.PropertyName == AddressInfo.RegisterIdProperty.Name ||
                e.PropertyName == AddressInfo.DeviceIdProperty.Name)
            {
                UpdateSearchRegisterAddressWordCount();
            }
        }

        
        void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == UserRightQueryPropertyInfo.IsUsedQueryProperty.Name ||
                e.PropertyName == UserRightQueryPropertyInfo.UserQueryProperty.Name)
            {
                UpdateSearchRegisterAddressWordCount();
            }
        }

        /// <summary>
        /// When RegInfo is null, nothing is set and the previous word count stays. Otherwise
        /// UserQuery chooses between a count derived from the data type and the address width's own
        /// count.
        /// </summary>
        private void UpdateSearchRegisterAddressWordCount()
        {
            if (Model.QueryRegister.RegInfo != null)
            {
                if (Model.UserQuery)
                {
                    // This uses integer arithmetic. A 2-word data type on a 1-word address width
                    // gives 2*8/1 = 16, and on a 2-word width it gives 8. A 1-word type on a
                    // 3-word width truncates 8/3 to 2.
                    Model.QueryRegister.SetWordCount(Model.QueryRegister.DataType.GetWordCount() * 8 / Model.QueryRegister.RegInfo.AddressWidth.GetWordCount());
                }
                else
                {
                    Model.QueryRegister.SetWordCount(Model.QueryRegister.RegInfo.AddressWidth.GetWordCount());
                }
            }
        }

        protected override object CreateView()
        {
            return new UserRightQueryPropertyView();
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();

            // Subscribing here and unsubscribing in OnViewClosed stops the model's events from
            // holding this screen after the view closes.
            Model.PropertyChanged += Model_PropertyChanged;
            Model.QueryRegister.PropertyChanged += QueryRegister_PropertyChanged;
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();

            Model.PropertyChanged -= Model_PropertyChanged;
            Model.QueryRegister.PropertyChanged -= QueryRegister_PropertyChanged;
        }


        /// <summary>
        /// 帮助文档索引
        /// </summary>
        public string HelpContextKey
        {
            get
            {
                return "UserPrivilegeQuery";
            }
        }
    }
}
