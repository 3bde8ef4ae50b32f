/*
 * Static entry points that open the modal HMI configuration dialog: by config id, by model object,
 * for the font-template page, or as a locating target. Each path builds an
 * HMIConfigurationViewModel and passes it to ShowDialog. ShowDialog uses the window manager from
 * IoC, with window settings stored under one fixed key.
 */
using Caliburn.Micro;
using Torvoto.Annotations;
using Torvoto.Core;
using System;
using System.Windows;
using System.Linq;
using System.Threading.Tasks;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.HMI
{
    /// <summary>
    /// HMI配置服务
    /// </summary>
    public static class HMIConfigService
    {
        /// <summary>
        /// 打开配置界面
        /// </summary>
        /// <param name="id">配置项标识符</param>
        [Service("OpenHMIConfigurationView")]
        public static void OpenHMIConfigurationView(Guid id)
        {
            HMIConfigService.ShowDialog(new HMIConfigurationViewModel(id));
        }
        const string HMIConfigurationViewSettingsProvider = "HMIConfigurationView";
        public static void OpenHMIConfigurationByModel(object model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            // Matches the model's exact runtime type against each entry's ModelType; an instance
            // of a type derived from a registered model finds no entry and throws below.
            var config = HMIConfigFactory.Configs.FirstOrDefault(t => t.ModelType == model.GetType());

            if (config == null)
            {
                throw new InvalidOperationException("未知的系统设置页。" + model.GetType());
            }

            OpenHMIConfigurationView(config.Id);
        }

        #region Implementation of ILocator

        public static Task Locate([NotNull] LocatingContext locatingContext, System.Threading.CancellationToken token, [NotNull] Action<Error> errorCallback)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException(nameof(locatingContext));
            }

            if (errorCallback == null)
            {
                throw new ArgumentNullException(nameof(errorCallback));
            }

            var viewModel = new HMIConfigurationViewModel();

            // The dialog is queued on the message loop instead of shown inline, because ShowDialog
            // blocks until the window closes; this lets Locate return the view model's locate task
            // at once.
            MessageLoop.InvokeAsyncAndForget(() =>
            {
                ShowDialog(viewModel);
            });

            return viewModel.Locate(locatingContext, token, errorCallback);
        }

        #endregion
        /// <summary>
        /// 打开全局设置->字库配置界面
        /// </summary>
        /// <param name="index"></param>
        [Service("OpenHMIFontTemplateConfigView")]
        public static bool? OpenHMIFontTemplateConfigView(int index)
        {
            var vm = new HMIConfigurationViewModel(new Guid("35265052-86dd-4dc3-a8e6-f13f12fb6e16"));
            // Preselects the given index on the first FontTemplateConfigViewModel among the items;
            // First throws if there is no such item.
            vm.Items.OfType<FontTemplateConfigViewModel>().First().SelectedIndex = index;
            return ShowDialog(vm);
        }

        private static bool? ShowDialog(HMIConfigurationViewModel viewModel)
        {
            return IoC.Get<IWindowManager>().ShowDialog(viewModel, null, ViewSettingsProvider.GetWindowSettings(HMIConfigurationViewSettingsProvider));
        }
    }
}
