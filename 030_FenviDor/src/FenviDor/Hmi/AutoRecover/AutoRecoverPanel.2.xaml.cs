/*
 * Edits the auto-recover settings in an options panel. LoadOptions copies the shared
 * AutoRecoverOptions into the controls. SaveOptions writes the control values back, then replaces
 * the global undo/redo configuration with a copy of the undo-related settings. The button ensures
 * the backup folder exists and opens it in the system shell.
 */
using System;
using System.Diagnostics;
using System.IO;
using Torvoto.Annotations;
using FenviDor;
using FenviDor.Basic;
using FenviDor.Hmi;
using ICSharpCode.SharpDevelop.Gui;
using ICSharpCode.SharpDevelop.Project;
using ProjectPaths;

namespace FenviDor.Hmi.AutoRecover
{
    public partial class AutoRecoverPanel : OptionPanel
    {
        private readonly AutoRecoverOptions _autoRecoverOptions;

        public AutoRecoverPanel([NotNull] AutoRecoverOptions autoRecoverOptions)
        {
            // The options object is checked before InitializeComponent, so a null argument fails
            // before any controls are built.
            if (autoRecoverOptions == null)
                throw new ArgumentNullException("autoRecoverOptions");
            _autoRecoverOptions = autoRecoverOptions;
            InitializeComponent();
        }

        public override void LoadOptions()
        {
            base.LoadOptions();
            UseAutoRecoverCheckBox.IsChecked = _autoRecoverOptions.UseAutoRecover;
            IntervalIntegerUpDown.Value = _autoRecoverOptions.Interval;
            AutoSaveInactive.IsChecked = _autoRecoverOptions.AutoSaveInactive;
            MaxStep.Value = _autoRecoverOptions.MaxStep;
            ResetStep.IsChecked = _autoRecoverOptions.ResetStep;
        }

        public override bool SaveOptions()
        {
            // Each control may report no value; the fallbacks are false for check boxes, 30 for
            // MaxStep and 1 for Interval.
            _autoRecoverOptions.AutoSaveInactive = AutoSaveInactive.IsChecked ?? false;
            _autoRecoverOptions.MaxStep = MaxStep.Value ?? 30;
            _autoRecoverOptions.ResetStep = ResetStep.IsChecked ?? false;
            _autoRecoverOptions.UseAutoRecover = UseAutoRecoverCheckBox.IsChecked ?? false;
            _autoRecoverOptions.Interval = IntervalIntegerUpDown.Value ?? 1;
            // This runs after the assignments above, so the new UndoRedoConfig holds the values
            // just saved, not the old ones.
            UndoRedoConfigManager.Instance.Config = new UndoRedoConfig
            {
                AutoSaveInactive = _autoRecoverOptions.AutoSaveInactive,
                MaxStep = _autoRecoverOptions.MaxStep,
                ResetStep = _autoRecoverOptions.ResetStep
            };
            return base.SaveOptions();
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Action<string> createDirectory = path =>
            {
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
            };

            // The folder is created first so that Process.Start opens an existing directory even
            // on first use.
            createDirectory((string) RecoveryPaths.BackupDirectory);

            Process.Start((string) RecoveryPaths.BackupDirectory);
        }
    }
}
