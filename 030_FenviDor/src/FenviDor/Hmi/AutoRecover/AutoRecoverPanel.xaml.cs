/*
 * Options page for auto-recover and undo/redo settings. LoadOptions copies each AutoRecoverOptions
 * value into its control. SaveOptions copies the controls back, substituting defaults for unset
 * values, then publishes the undo-related subset as a new UndoRedoConfig. The button opens the
 * backup-project folder, creating it first if it does not exist.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using AutoRecoverPaths;
using Torvoto.Annotations;
using FenviDor.Basic;
using ICSharpCode.SharpDevelop.Gui;

namespace FenviDor.Hmi.AutoRecover
{
    /// <summary>
    ///   自动保存设置页面
    /// </summary>
    public partial class AutoRecoverPanel : OptionPanel
    {
        readonly AutoRecoverOptions _autoRecoverOptions;

        // The host makes the page from the manifest's class name, so it takes its options from IoC.
        public AutoRecoverPanel() : this(Torvoto.Infrastructure.IoC.Resolve<AutoRecoverOptions>())
        {
        }

        public AutoRecoverPanel([NotNull] AutoRecoverOptions autoRecoverOptions)
        {
            // Rejects a null options object up front, since LoadOptions and SaveOptions
            // dereference it without checks.
            if (autoRecoverOptions == null)
            {
                throw new ArgumentNullException(@"autoRecoverOptions");
            }

            _autoRecoverOptions = autoRecoverOptions;

            InitializeComponent();
        }

        /// <summary>
        ///   首次载入设置项
        /// </summary>
        public override void LoadOptions()
        {
            base.LoadOptions();
            UseAutoRecoverCheckBox.IsChecked = _autoRecoverOptions.UseAutoRecover;
            IntervalIntegerUpDown.Value = _autoRecoverOptions.Interval;
            AutoSaveInactive.IsChecked = _autoRecoverOptions.AutoSaveInactive;
            MaxStep.Value = _autoRecoverOptions.MaxStep;
            ResetStep.IsChecked = _autoRecoverOptions.ResetStep;
        }

        /// <summary>
        ///   保存选项
        /// </summary>
        public override Boolean SaveOptions()
        {
            _autoRecoverOptions.AutoSaveInactive = AutoSaveInactive.IsChecked ?? false;
            // An empty spin box yields null, so MaxStep falls back to 30 and Interval (below) to
            // 1; unchecked or indeterminate boxes become false.
            _autoRecoverOptions.MaxStep = MaxStep.Value ?? 30;
            _autoRecoverOptions.ResetStep = ResetStep.IsChecked ?? false;
            _autoRecoverOptions.UseAutoRecover = UseAutoRecoverCheckBox.IsChecked ?? false;
            _autoRecoverOptions.Interval = IntervalIntegerUpDown.Value ?? 1;
            // A fresh config object replaces the previous one with only these three values;
            // UseAutoRecover and Interval are kept in the options object alone.
            UndoRedoConfigManager.Instance.Config = new UndoRedoConfig
            {
                AutoSaveInactive = _autoRecoverOptions.AutoSaveInactive,
                MaxStep = _autoRecoverOptions.MaxStep,
                ResetStep = _autoRecoverOptions.ResetStep
            };
            return base.SaveOptions();
        }

        /// <summary>
        ///   打开备份工程所在文件夹
        /// </summary>
        void Button_Click(Object sender, RoutedEventArgs e)
        {
            // Creating the folder first ensures Process.Start has an existing path to hand to the
            // shell, which opens it in a window.
            if (!Directory.Exists((String) BackupPaths.DocumentBackupRoot))
            {
                Directory.CreateDirectory((String) BackupPaths.DocumentBackupRoot);
            }

            Process.Start((String) BackupPaths.DocumentBackupRoot);
        }
    }
}
