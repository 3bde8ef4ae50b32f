/*
 * Opens, edits, deletes, builds and locates macros in the current project's macro library, through
 * static entry points that the Service attribute publishes under names. Several entry points read
 * the current project's macro password config service first. When that service reports a password
 * is needed for the macro type, verification runs before any window or delete dialog appears, and
 * a failed or cancelled check ends the call without a message. Edit windows opened by
 * EditMacroInfoById are tracked in a shared static dictionary, so CloseViewModel can close them in
 * one pass. Building asks the config service to decrypt the type's password where required, then
 * passes the macro to a MacroCompiler over the project's macro library.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using Torvoto.Annotations;
using Torvoto.Core;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Macro;
using FenviDor.Hmi.Services;
using FenviDor.Models;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.Utility;
using FenviDor.View;

#endregion

namespace FenviDor.Macro
{
    public class MacroService
    {
        #region Field

        /// <summary>
        /// Holds the edit windows opened through EditMacroInfoById, keyed by macro id, so that
        /// CloseViewModel can close them together. Only the latest view model per id is kept, and
        /// entries are removed only by CloseViewModel.
        /// </summary>
        public static Dictionary<Guid, MacroViewModel> MacroWindowsDic =
            new Dictionary<Guid, MacroViewModel>();

        #endregion

        /// <summary>
        /// Looks the id up through the static GetMacroById, so the answer comes from the current
        /// project's library and not from any per-instance state. An unknown id gives false.
        /// </summary>
        public bool Exists(Guid id)
        {
            return GetMacroById(id) != null;
        }

        #region 对外服务方法

        /// <summary>
        /// Shows the library modally and returns the selected macro only when the dialog result is
        /// exactly true. It returns null when no project is open, when the password check fails, or
        /// when the dialog is cancelled.
        /// </summary>
        [Service("OpenMacroLib")]
        public static MacroInfo OpenMacroLib(
            Hmi.Macro.MacroType defaultType = Hmi.Macro.MacroType.CommonMacro)
        {
            if (HmiServices.ProjectService.CurrentProject == null)
            {
                return null;
            }

            IMacroPasswordConfigService service =
                HmiServices.ProjectService.CurrentProject.Services.MacroConfigService;
            MacroViewModel viewModel = new MacroViewModel(true, false, defaultType);

            var wm = Torvoto.Infrastructure.IoC.Resolve<IWindowManager>();
            // Without a required password the dialog opens at once. Otherwise
            // VerifyPasswordByMarco must return true, and a null result from the nullable bool
            // counts as a failure just like false.
            if (!service.IsNeedVerifyPassword(defaultType))
            {
                var mre = wm.ShowDialog(viewModel);
                if (mre == true)
                {
                    return viewModel.SelMacro;
                }
            }
            else
            {
                bool? isPasswordRight = service.VerifyPasswordByMarco(defaultType, false);
                if (isPasswordRight != true)
                {
                    return null;
                }

                var mre = wm.ShowDialog(viewModel);
                if (mre == true)
                {
                    return viewModel.SelMacro;
                }
            }
            
            return null;
        }

        /// <summary>
        /// Opens a non-modal edit window for the id, behind the password gate in
        /// OperateMacroAndEncryptMacro. The view model is registered before that gate runs, so it
        /// stays in MacroWindowsDic even when verification fails and no window appears.
        /// </summary>
        [Service("EditMacroInfoById")]
        public static void EditMacroInfoById(Guid id, Hmi.Macro.MacroType defaultType = Hmi.Macro.MacroType.CommonMacro)
        {
            MacroViewModel viewmodel = new MacroViewModel(id, false, defaultType);

            // A second edit of the same id opens a new window, and the dictionary keeps the
            // latest view model, so CloseViewModel closes that one.
            MacroWindowsDic[id] = viewmodel;
            
            OperateMacroAndEncryptMacro(viewmodel, defaultType);
        }

        /// <summary>
        /// The view model is constructed whatever isNew is, but a window is shown only when isNew
        /// is true.
        /// </summary>
        [Service("OpenMacroLibEditMode")]
        public static void OpenMacroLibEditMode(bool isNew = false, Hmi.Macro.MacroType defaultType = Hmi.Macro.MacroType.CommonMacro)
        {
            MacroViewModel viewmodel = new MacroViewModel(false, true, defaultType);
            if (isNew)
            {
                OperateMacroAndEncryptMacro(viewmodel, defaultType);
            }
        }

        /// <summary>
        /// Shows the view model as a non-modal window. Verification is skipped when IsUse is false
        /// for the type or HasVerified already reports it verified. Otherwise VerifyPasswordByMarco
        /// must return true, and any other result returns without showing anything.
        /// </summary>
        private static void OperateMacroAndEncryptMacro(MacroViewModel viewmodel,
            Hmi.Macro.MacroType defaultType = Hmi.Macro.MacroType.CommonMacro)
        {
            IWindowManager service = Caliburn.Micro.IoC.Get<IWindowManager>();
            if (HmiServices.ProjectService.CurrentProject == null)
            {
                return;
            }

            IMacroPasswordConfigService serviceFs =
                HmiServices.ProjectService.CurrentProject.Services.MacroConfigService;

            if (!serviceFs.IsUse(defaultType))
            {
                service.ShowWindow(viewmodel);
                return;
            }

            if (serviceFs.HasVerified(defaultType))
            {
                service.ShowWindow(viewmodel);
                return;
            }

            bool? isPasswordRight = serviceFs.VerifyPasswordByMarco(defaultType, false);
            if (isPasswordRight != true)
            {
                return;
            }

            service.ShowWindow(viewmodel);
        }

        /// <summary>
        /// Encrypts the source code in place with the type's password, but only when that password
        /// is non-empty and IsUse is true, and then passes the id to RemoveEncryptedMacroId. The
        /// macro is saved whether or not encryption ran.
        /// </summary>
        public static void EncrypteCurrentMacro(MacroInfo macro, IMacroPasswordConfigService service)
        {
            if (!service.Password(macro.MacroType).IsNullOrEmpty() && service.IsUse(macro.MacroType))
            {
                macro.SourceCode = MacroEncrypt.Encrypt(macro.SourceCode, service.Password(macro.MacroType));
                service.RemoveEncryptedMacroId(macro.UniqueId);
            }

            macro.Save();
        }

        /// <summary>
        /// Uses the same password condition as EncrypteCurrentMacro but does not save. If Decrypt
        /// throws, the source code keeps its old value because the assignment never happens, the id
        /// is not added, and a localized failure message is shown instead of rethrowing.
        /// </summary>
        public static void DecrypteCurrentMacro(MacroInfo macro, IMacroPasswordConfigService service)
        {
            if (!service.Password(macro.MacroType).IsNullOrEmpty() && service.IsUse(macro.MacroType))
            {
                try
                {
                    macro.SourceCode = MacroEncrypt.Decrypt(macro.SourceCode, service.Password(macro.MacroType));
                    service.AddDecryptedMacroId(macro.UniqueId);
                }
                catch (Exception)
                {
                    MessageService.ShowMessage(StringParser.Parse("${res:DecryptFailed}"));
                }
            }
        }

        [Service("GetMacros")]
        public static MacroCollection GetMacros()
        {
            return FsProjectService.CurrentProject.MacroLib.Macros;
        }

        /// <summary>
        /// Linear scan that returns the first macro with the id, or null when none matches.
        /// </summary>
        [Service("GetMacroById")]
        public static MacroInfo GetMacroById(Guid id)
        {
            foreach (MacroInfo item in FsProjectService.CurrentProject.MacroLib.Macros)
            {
                if (item.UniqueId == id)
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Hands the macro found by id to the view model's name and description editor with no
        /// password check. An unknown id passes null.
        /// </summary>
        [Service("EditMacroNameById")]
        public static void EditMacroNameById(Guid id, Hmi.Macro.MacroType defaultType = Hmi.Macro.MacroType.CommonMacro)
        {
            MacroViewModel viewMacro = new MacroViewModel(id, false, defaultType);
            viewMacro.EditMacroNameOrDescription(GetMacroById(id));
        }

        /// <summary>
        /// Uses the same password gate as OpenMacroLib. Even after the gate, the confirmation in
        /// DeleteMacroDialog must be accepted before anything is deleted.
        /// </summary>
        [Service("RemoveMacroById")]
        public static void RemoveMacroById(Guid id, Hmi.Macro.MacroType defaultType = Hmi.Macro.MacroType.CommonMacro)
        {
            if (HmiServices.ProjectService.CurrentProject == null)
            {
                return;
            }

            IMacroPasswordConfigService service =
                HmiServices.ProjectService.CurrentProject.Services.MacroConfigService;

            if (!service.IsNeedVerifyPassword(defaultType))
            {
                DeleteMacroDialog(id);
                return;
            }

            var isPasswordRight = service.VerifyPasswordByMarco(defaultType, false);
            if (isPasswordRight != true)
            {
                return;
            }

            DeleteMacroDialog(id);
        }

        private static void DeleteMacroDialog(Guid id)
        {
            MessageBoxResult result = Torvoto.Presentation.Services.MessageService.Show(
                StringParser.Parse("${res:HMI_Macro_ConfirmDelete}"),
                StringParser.Parse("${res:HMI_Macro_Edit}"),
                System.Windows.MessageBoxButton.OKCancel);
            // Only OK proceeds to the delete; Cancel leaves the library untouched.
            if (result != MessageBoxResult.OK)
            {
                return;
            }

            FsProjectService.CurrentProject.MacroLib.DeleteMacroInfo(GetMacroById(id));
        }

        /// <summary>
        /// Compiles one macro synchronously, collecting compiler messages through messages.Add and
        /// discarding the output file paths. It returns false without compiling when no project is
        /// open, and otherwise returns the compiler's success flag unless an error is reported.
        /// </summary>
        public static bool BuildMacro(MacroInfo macro)
        {
            if (HmiServices.ProjectService.CurrentProject == null)
            {
                return false;
            }

            IMacroPasswordConfigService service =
                HmiServices.ProjectService.CurrentProject.Services.MacroConfigService;

            if (service.IsNeedDecryptePassword(macro.MacroType))
            {
                service.DecryptePassword(macro.MacroType, false);
            }
            
            string pdbFile;
            string binaryFile;
            MacroCompiler compiler = new MacroCompiler(FsProjectService.CurrentProject.MacroLib);
            List<MacroCompiler.CompilerMessage> messages = new List<MacroCompiler.CompilerMessage>();
            bool success = compiler.Build(macro, messages.Add, out binaryFile, out pdbFile);
            // Any message at Error severity or above throws an ArgumentException whose text joins
            // every collected message, warnings included. For example, a warning at A:3 and an
            // error at B:7 become "A:3:…;" and "B:7:…" on the next line.
            if (messages.Any(x => x.Severity >= MacroCompiler.MessageLevel.Error))
            {
                throw new ArgumentException(string.Format(
                    ICSharpCode.Core.StringParser.Parse("${res:宏编译错误：}"),
                    messages.Select(x => $"{x.FriendlyFileName}:{x.LineNumber}:{x.Content}").Aggregate((x, y) => x + ";\n" + y)));
            }

            return success;
        }

        /// <summary>
        /// Returns before the project check when the compiler reports the binary up to date, so an
        /// up-to-date macro never triggers password decryption or a pre-build. The compiler
        /// receives a null library when FsProjectService has no current project.
        /// </summary>
        public static async Task PreBuildMacro(MacroInfo macro)
        {
            var compiler = new MacroCompiler(FsProjectService.CurrentProject?.MacroLib);
            if (compiler.CheckBinaryUpToDate(macro))
            {
                return;
            }

            if (HmiServices.ProjectService.CurrentProject == null)
            {
                return;
            }

            IMacroPasswordConfigService service =
                HmiServices.ProjectService.CurrentProject.Services.MacroConfigService;

            if (service.IsNeedDecryptePassword(macro.MacroType))
            {
                service.DecryptePassword(macro.MacroType, false);
            }

            await compiler.PreBuild(macro);
        }

        /// <summary>
        /// Unlike BuildMacro, this calls DecryptePassword without first asking
        /// IsNeedDecryptePassword. It then compiles with a callback that ignores every message and
        /// discards the result. First throws InvalidOperationException when no macro has the id.
        /// </summary>
        [Service("RebuildMacro")]
        public static void RebuildMacro(Guid id)
        {
            if (HmiServices.ProjectService.CurrentProject == null)
            {
                return;
            }

            IMacroPasswordConfigService service =
                HmiServices.ProjectService.CurrentProject.Services.MacroConfigService;
            MacroInfo info =
                FsProjectService.CurrentProject.MacroLib.Macros.First(x => x.UniqueId == id);
            service.DecryptePassword(info.MacroType, false);
            string pdbFile;
            string binaryFile;
            MacroCompiler compiler = new MacroCompiler(FsProjectService.CurrentProject.MacroLib);

            compiler.Build(
                FsProjectService.CurrentProject.MacroLib.Macros.First(x => x.UniqueId == id),
                x => { }, out pdbFile, out binaryFile);
        }

        public static void SetMarcoPassword(Hmi.Macro.MacroType type)
        {
            if (HmiServices.ProjectService.CurrentProject == null)
            {
                return;
            }

            // The config service does the actual password setting for the type; this method only
            // guards against having no open project.
            HmiServices.ProjectService.CurrentProject.Services.MacroConfigService.SetPassword(type);
        }

        #endregion

        /// <summary>
        /// Calls TryClose on every tracked view model, then empties the dictionary. Clearing after
        /// the loop, not inside it, avoids changing the dictionary while it is being enumerated.
        /// </summary>
        public static void CloseViewModel()
        {
            foreach (KeyValuePair<Guid, MacroViewModel> pair in MacroWindowsDic)
            {
                pair.Value.TryClose();
            }

            MacroWindowsDic.Clear();
        }

        /// <summary>
        /// Checks both arguments, then reads the macro id from the GuidIdentityLocationFrame peeked
        /// from the context and builds a common-macro view model for it.
        /// </summary>
        public static Task Locate([NotNull] Hmi.Locating.LocatingContext locatingContext,
            System.Threading.CancellationToken token, [NotNull] Action<Asynchronous.Error> callback)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException(nameof(locatingContext));
            }

            if (callback == null)
            {
                throw new ArgumentNullException(nameof(callback));
            }

            var locationFrame = locatingContext.Peek<Locating.GuidIdentityLocationFrame>();
            var viewmodel = new MacroViewModel(locationFrame.Id, false, Hmi.Macro.MacroType.CommonMacro);

            // Showing the window, with its password gate, is queued on the message loop without
            // waiting. The view model's own Locate below is called right away and supplies the
            // returned task.
            MessageLoop.InvokeAsyncAndForget(() =>
            {
                OperateMacroAndEncryptMacro(viewmodel);
            });

            return viewmodel.Locate(locatingContext, token, callback);
        }
    }
}
