/*
 * Shows the property-setting dialog for a design item inside a designer change group, committing
 * the group when the dialog returns true and undoing it otherwise. ShowSetting(DesignItem) calls
 * RunInChangeGroup, which calls ShowItemSetting. For six graphic types, ShowItemSetting first
 * copies a language-matched description from the operation-record table into the graphic's
 * Comment. The dialog is then opened through Caliburn's window manager, using window settings
 * restored by TryRestoreSettings. Locate reuses the same path, but shows a locator view model and
 * runs its Locate once the view has loaded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Xml;
using Caliburn.Micro;
using Torvoto.Annotations;
using Torvoto.Core;
using Torvoto.Obdetor.Commons;
using Torvoto.FsDataException;
using FenviDor.Asynchronous;
using FenviDor.Build;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Components.Parts.RecipePart;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.Components.Parts.SlidingPart;
using FenviDor.Components.Parts.SwitchChangePart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.DAL;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Services;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Services;
using FenviDor.HMI;
using FenviDor.Models;
using FenviDor.Services;
using FenviDor.UI;
using FenviDor.View;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Gui;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Services;

namespace FenviDor.GraphicsDesigner.Operations
{
    /// <summary>
    /// 元件设置的操作类.统一负责显示元件设置界面
    /// </summary>
    public class SettingOperation
    {
        #region Fields

        /// <summary>
        /// Parsed once when the type is initialised and used as the title of every group
        /// ShowSetting(DesignItem) opens.
        /// </summary>
        static readonly string Title = StringParser.Parse("${res:设置元件属性}");

        #endregion

        #region Method

        /// <summary>
        /// 在变更组中执行设置操作,成功则提交,否则撤销
        /// </summary>
        internal static void RunInChangeGroup([NotNull] DesignItem designItem, Func<DesignItem, bool?> showSetting, string title)
        {
            if (designItem == null)
            {
                throw new ArgumentNullException("designItem");
            }

            // The binder is read before the group opens, because both the abort path and the
            // finally block use it.
            var binder = designItem.Services.GetService<IGraphicBinder>();
            ChangeGroup changeGroup = null;
            try
            {
                changeGroup = designItem.OpenGroup(title);
                // BeforeSettings runs after the group is open, so changes made by the hook are
                // inside the group and are undone on abort.
                var handleSettings = DesignItemExtension.GetViewAs<IHandleSettings>(designItem);
                if (handleSettings != null)
                {
                    handleSettings.BeforeSettings(designItem);
                }

                // Only an explicit true commits; false and null (for example a cancelled dialog)
                // fall through to the abort path.
                if (showSetting(designItem) == true)
                {
                    if (handleSettings != null)
                    {
                        handleSettings.AfterSettings(designItem, true);
                    }
                    changeGroup.Commit();
                    return;
                }

                // Binding stays off while AfterSettings(false) runs and the group is aborted; the
                // finally block turns it back on on every exit path.
                binder.EnableBinding = false;
                if (handleSettings != null)
                {
                    handleSettings.AfterSettings(designItem, false);
                }
                changeGroup.Abort();
            }
            catch (Exception ex) when (ex is DeviceConfigurationMissingException || ex is FsDataErrorException)
            {
                // The dialog could not be shown (ShowSetting reports why): its group is undone, so that
                // later changes don't nest in an open group.
                binder.EnableBinding = false;
                changeGroup?.Abort();
                throw;
            }
            finally
            {
                // Runs on commit, abort and rethrow alike, so binding is never left disabled.
                binder.EnableBinding = true;
            }
        }

        /// <summary>
        /// 显示属性设置界面
        /// </summary>
        public static void ShowSetting(DesignItem designItem, ILocator locator = null)
        {
            try
            {
                // Items with no parent get no dialog and no change group.
                if (designItem.Parent != null)
                {
                    SettingOperation.RunInChangeGroup(
                                                    designItem,
                                                    item => SettingOperation.ShowItemSetting(item, locator),
                                                    SettingOperation.Title);
                }
            }
            catch (DeviceConfigurationMissingException ex)
            {
                // These two exception types are the ones RunInChangeGroup rethrows after aborting
                // its group; here they end as a message to the user rather than propagating.
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 根据设计项 <paramref name="item"/> 找到相应的属性设置界面并显示
        /// </summary>
        /// <param name="item">设计项</param>
        /// <param name="locator"></param>
        static bool? ShowItemSetting(object item, ILocator locator = null)
        {
            // Without an active graphics view the method returns false, so RunInChangeGroup aborts
            // the group.
            var service = WorkbenchSingleton.Workbench.ActiveViewContent as IGraphicsViewContent;
            if (service != null)
            {
                var languageInfo = AppService.Invoke<LanguageInfo>("GetCurrentLanguageInfo");
                var graphic = service.DesignContext.Services.GetGraphicsProvider().GetGraphic((DesignItem)item);
                if (graphic is SwitchInfo || graphic is NumericCharInfo || graphic is SwitchChangeInfo || graphic is SlidingInfo || graphic is RecipeDisplayInfo || graphic is SingleSelectorInfo)
                {
                    var hmiWindowService = HmiServices.ProjectService.CurrentProject.Services.WindowService;
                    var comment = string.Empty;
                    // The table is looked up by the graphic's UniqueId within the current HMI
                    // window.
                    var table = OperationRecordDAL.GetOperationRecordComponentByComponentId(((IGraphicModel)graphic).UniqueId.ToString(), hmiWindowService.CurrentWindow);
                    if (table != null && table.Rows.Count > 0)
                    {

                        foreach (DataRow dr in table.Rows)
                        {
                            // A blank LanguageSN counts as language 1. A DBNull cell converts to
                            // an empty string, so it also counts as 1. For example, a row with no
                            // LanguageSN matches when the current language SN is 1. The first
                            // matching row wins.
                            if ((dr["LanguageSN"] == null ||
                                 string.Empty.Equals(dr["LanguageSN"].ToString())
                                     ? 1
                                     : int.Parse(dr["LanguageSN"].ToString())) == languageInfo.SN)
                            {
                                comment = dr["Description"]?.ToString();
                                break;
                            }
                        }
                    }
                    // Comment is written only when a non-empty description was found, so an
                    // existing comment is kept when no row matches. The chain tests the six types
                    // in the same order as the filter above.
                    if (!string.IsNullOrEmpty(comment))
                    {
                        var switchInfo = graphic as SwitchInfo;
                        if (switchInfo != null)
                        {
                            (switchInfo).Comment = comment;
                        }
                        else
                        {
                            var numericCharInfo = graphic as NumericCharInfo;
                            if (numericCharInfo != null)
                            {
                                numericCharInfo.Comment = comment;
                            }
                            else
                            {
                                var switchChangeInfo = graphic as SwitchChangeInfo;
                                if (switchChangeInfo != null)
                                {
                                    switchChangeInfo.Comment = comment;
                                }
                                else
                                {
                                    var slidingInfo = graphic as SlidingInfo;
                                    if (slidingInfo != null)
                                    {
                                        slidingInfo.Comment = comment;
                                    }
                                    else
                                    {
                                        var recipeDisplayInfo = graphic as RecipeDisplayInfo;
                                        if (recipeDisplayInfo != null)
                                        {
                                            recipeDisplayInfo.Comment = comment;
                                        }
                                        else
                                        {
                                            var singleSelectorInfo = graphic as SingleSelectorInfo;
                                            if (singleSelectorInfo != null)
                                            {
                                                singleSelectorInfo.Comment = comment;
                                            }
                                        }
                                    }
                                }
                            }

                        }

                    }

                }

                // Every graphic reaches the dialog, including ones outside the six comment-bearing
                // types.
                return ShowSetting(graphic, (DesignItem)item, locator);
            }
            return false;
        }

        /// <summary>
        /// 根据设计项 <paramref name="graphic"/> 找到相应的属性设置界面并显示
        /// </summary>
        /// <param name="graphic">逻辑项 <see cref="IComponent"/> 生成的绘图项</param>
        /// <param name="designItem"></param>
        /// <param name="locator"></param>
        public static bool? ShowSetting(IGraphic graphic, DesignItem designItem, ILocator locator = null)
        {
            if (graphic == null)
            {
                throw new ArgumentNullException("graphic");
            }
            var manager = Caliburn.Micro.IoC.Get<IWindowManager>();

            // With no locator, the view model comes from the factory. Aware view models receive
            // the design item before the dialog opens.
            if (locator == null)
            {
                object viewModel = PropertyViewModelFactory.GetViewModel(graphic);
                if (viewModel is ObraFenerAware)
                {
                    var viewAware = viewModel as ObraFenerAware;
                    viewAware.SetDesignItem(designItem);
                }
                return manager.ShowDialog(viewModel, null, TryRestoreSettings(viewModel));
            }

            // With a locator, the locator object itself is shown as the dialog.
            return manager.ShowDialog(locator, null, TryRestoreSettings(locator));
        }

        static IDictionary<string, object> TryRestoreSettings(object viewModel)
        {
            // Stored settings are keyed by the key derived from the view model object; the
            // provider may return null.
            var settings = Torvoto.Infrastructure.IoC.Resolve<IViewSettingsProvider>().GetWindowSettings(Torvoto.ImmutableKeyAttribute.GetKeyFromObject(viewModel));

            if (settings != null)
            {

                var windowAutoComputeSize = viewModel as IAutoComputeSize;
                if (windowAutoComputeSize != null)
                {
                    // When stored settings exist, automatic size computation is turned off on view
                    // models that support it.
                    windowAutoComputeSize.AutoComputeSize = false;
                }
            }

            return settings;
        }

        /// <summary>
        /// 根据设计项 <paramref name="graphic"/> 找到相应的属性设置界面并显示
        /// </summary>
        /// <param name="graphic">逻辑项 <see cref="IComponent"/> 生成的绘图项</param>
        /// <param name="beforShow">显示、自动启动之前执行的动作</param>
        /// <param name="afterShow">显示、自动启动之后执行的动作</param>
        /// <param name="viewModel"> </param>
        public static bool? ShowSetting(IGraphic graphic, [CanBeNull] Action<object> beforShow, [CanBeNull] Action<object> afterShow, [CanBeNull] object viewModel = null)
        {
            if (graphic == null)
            {
                throw new ArgumentNullException("graphic");
            }
            var manager = Caliburn.Micro.IoC.Get<IWindowManager>();

            // A caller-supplied view model skips the factory, so the dialog can reuse an instance
            // the caller has already prepared.
            if (viewModel == null)
            {
                viewModel = PropertyViewModelFactory.GetViewModel(graphic);
            }

            if (beforShow != null)
            {
                beforShow(viewModel);
            }

            // beforShow runs before the dialog opens and afterShow after it returns; both receive
            // the same view model, and the dialog's result is returned unchanged.
            var result = manager.ShowDialog(viewModel, null, TryRestoreSettings(viewModel));

            if (afterShow != null)
            {
                afterShow(viewModel);
            }

            return result;
        }

        #endregion

        public static void SetProperties(DesignContext context, object parameter)
        {
            // The group selection's item takes priority. Otherwise First() is used, which throws
            // on an empty selection, so callers are expected to check CanSetProperties first.
            DesignItem designItem = context.Services.GetGroupSelectionService().SelectedItem ?? context.Services.Selection.SelectedItems.First();
            designItem.Services.GetRequiredService<IHandleSetProperties>().SetProperties(designItem);
        }

        public static bool CanSetProperties(DesignContext context, object parameter)
        {
            // True when a group item is selected, or when exactly one ordinary item is selected.
            return (context.Services.GetGroupSelectionService().SelectedItem != null)
                   || (context.Services.Selection.SelectedItems.Count == 1);
        }

        [NotNull]
        public static Task Locate(
            [NotNull] IGraphic graphic,
            [NotNull] LocatingContext locatingContext,
            CancellationToken token,
            [NotNull] Action<Error> errorCallback, DesignItem designItem)
        {
            if (graphic == null)
            {
                throw new ArgumentNullException("graphic");
            }

            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            if (errorCallback == null)
            {
                throw new ArgumentNullException("errorCallback");
            }

            var viewModel = PropertyViewModelFactory.GetViewModel(graphic);
            var locator = viewModel as ILocator;

            // Graphics whose view model is not a locator get an already completed task with a null
            // result, and no dialog is shown.
            if (locator == null)
            {
                return Task.FromResult<object>(null);
            }

            // The returned task is the one from this message-loop call; it runs the same dialog
            // path as ShowSetting(DesignItem), with the locator as the dialog view model.
            var task = Fs.MessageLoop.InvokeAsync(() => SettingOperation.ShowSetting(designItem, locator));

            var view = ((IViewAware)viewModel).GetView(null) as FrameworkElement;

            // The Locate call is tied to the view's load event, so locating starts only after the
            // view has loaded, using the caller's token and error callback.
            Caliburn.Micro.View.ExecuteOnLoad(
                view,
                (sender, e) => locator.Locate(locatingContext, token, errorCallback));

            return task;
        }
    }
}
