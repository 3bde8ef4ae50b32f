/*
 * Dialog screen for editing an AccountAndPasswordInfo. The constructor sets a localized title from
 * a resource key and binds the model, CreateView supplies a new PLCAccountAndPasswordView, and OK
 * closes the screen with a true dialog result.
 */
using Caliburn.Micro;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using FenviDor.View;

namespace FenviDor.HMI.HMISetting
{
    /// <summary>
    /// 配置账号密码ViewModel
    /// </summary>
    public class PLCAccountAndPasswordViewModel : ScreenBase<AccountAndPasswordInfo>
    {
        /// <summary>
        /// 初始化实例
        /// </summary>
        /// <param name="model"></param>
        public PLCAccountAndPasswordViewModel(AccountAndPasswordInfo model)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.HMISetting.AccountAndPasswordInfo}");
            Model = model;
        }

        protected override object CreateView()
        {
            return new PLCAccountAndPasswordView();
        }

        /// <summary>
        /// OK action
        /// </summary>
        public void OK()
        {
            TryClose(true);
        }
    }
}
