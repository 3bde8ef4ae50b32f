/*
 * A Caliburn.Micro dialog screen that lets the user pick which memory-reclaiming actions to run:
 * clearing undo history, closing views that are not active, and optimizing caches and resetting
 * build services. The three choices are loaded from a persisted ClearMemorySetting when the screen
 * is built and saved back when Ok runs. Each toggle also raises a change notification for CanOk,
 * so the Ok action is enabled only while at least one choice is set. Ok runs the chosen actions
 * behind a wait dialog, forces a full garbage collection, confirms success and closes the screen.
 */
namespace FenviDor.Build.Views
{
    using System;
    using FenviDor.Asynchronous;
    using FenviDor.Build;
    using FenviDor.Cache;
    using FenviDor.Services;
    using FenviDor.UndoRedo;
    using Reversible;
    using ContinuousLinq.WeakEvents;
    using Caliburn.Micro;
    using System.Runtime.CompilerServices;
    using ICSharpCode.SharpDevelop.Gui;
    using BuildServices;
    using BuildPipeline;
    using MessageBox = System.Windows.Forms.MessageBox;

    public sealed class ClearMemoryViewModel : Screen
    {
        bool isSystemOptimize;

        public bool IsSystemOptimize
        {
            get
            {
                return isSystemOptimize;
            }
            set
            {
                // Unchanged values are ignored, so re-assigning the same flag raises no
                // notifications.
                if (value != isSystemOptimize)
                {
                    isSystemOptimize = value;
                    NotifyOfPropertyChange(() => IsSystemOptimize);
                    NotifyOfPropertyChange(() => CanOk);
                }
            }
        }

        bool isClearUndo;

        public bool IsClearUndo
        {
            get
            {
                return isClearUndo;
            }
            set
            {
                if (value != isClearUndo)
                {
                    isClearUndo = value;
                    NotifyOfPropertyChange(() => IsClearUndo);
                    NotifyOfPropertyChange(() => CanOk);
                }
            }
        }

        bool isClearWindows;

        public bool IsClearWindows
        {
            get
            {
                return isClearWindows;
            }
            set
            {
                if (value != isClearWindows)
                {
                    isClearWindows = value;
                    NotifyOfPropertyChange(() => IsClearWindows);
                    NotifyOfPropertyChange(() => CanOk);
                }
            }
        }

        ClearMemorySetting settings;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ClearMemoryViewModel()
        {
            this.DisplayName = Fs.StringParser.Parse("${res:FenviDor.Build.ClearMemory}");

            settings = new ClearMemorySetting();
            settings.Load();

            // Assigning through the properties rather than the fields raises change notifications
            // for the loaded values and for CanOk.
            IsClearUndo = this.settings.IsClearUndo;
            IsClearWindows = this.settings.IsClearWindows;
            IsSystemOptimize = this.settings.IsSystemOptimize;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object GetView(object context = null)
        {
            // A fresh view instance is returned on every call.
            return new ClearMemoryView();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Ok()
        {
            IProgressMonitor monitor = Fs.AsynchronousWaitDialog.ShowWaitDialog(Fs.StringParser.Parse("${res:FenviDor.Build.ClearMemory}"));

            try
            {
                // Settings are saved before any action runs, so the user's choices persist even if
                // a later step throws.
                settings.IsClearUndo = this.IsClearUndo;
                settings.IsClearWindows = this.IsClearWindows;
                settings.IsSystemOptimize = this.IsSystemOptimize;
                settings.Save();

                monitor.Progress = double.NaN;

                if (IsClearUndo)
                {
                    UndoRedoSession session = UndoRedoService.CurrentSession;

                    // Without a current session there is no history to clear, and this step is
                    // skipped.
                    if (session != null)
                    {
                        session.ClearEdits();
                    }
                }

                if (IsClearWindows)
                {
                    WorkbenchSingleton.Workbench.CloseUnActivatedViews();
                }

                if (IsSystemOptimize)
                {
                    CacheManager.Instance.Optimize();

                    HmiServiceContainer.Instance().Reset();

                    BuildService service = BuildService.Instance;
                    service.GetHmiContext().Services.Reset();

                    // The sub-CPU context can be null, in which case only the HMI context's
                    // services are reset.
                    ProjectBuildContext secondary = service.GetSubCpuContext();

                    if (secondary != null)
                    {
                        secondary.Services.Reset();
                    }
                }

                // Stale weak-event entries are pruned first, so references they still hold can be
                // released by the collections that follow.
                WeakPropertyChangedEventManager.RemoveCollectedEntries();

                // Collecting, waiting for finalizers and then collecting again also reclaims
                // objects that become unreachable only after their finalizers run.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
            finally
            {
                // Disposing here closes the wait dialog even when an action throws; the exception
                // then propagates, and the success message and close are skipped.
                if (monitor != null)
                {
                    monitor.Dispose();
                }
            }

            MessageBox.Show(Fs.StringParser.Parse("${res:FenviDor.Build.ClearSuccessfully}"));
            TryClose(true);
        }

        public bool CanOk
        {
            get
            {
                // For example, with all three flags false this is false and Ok stays disabled.
                return IsClearUndo || IsClearWindows || IsSystemOptimize;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Cancel()
        {
            // Closing with false leaves the saved settings untouched, because only Ok writes them.
            TryClose(false);
        }
    }
}
