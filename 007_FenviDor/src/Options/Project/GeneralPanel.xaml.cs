/*
 * Option panel that shows the AutoLoadLastProject setting in one check box. Loading copies the
 * stored value into the box; saving writes it back before the base save runs.
 */
using Torvoto.Infrastructure;
using System;
using System.Windows.Controls;
using Torvoto.Annotations;
using Button = System.Windows.Controls.Button;
using UserControl = System.Windows.Controls.UserControl;

namespace FenviDor.Options.Project
{

    public partial class GeneralPanel
    {
        /// <inheritdoc />
        public GeneralPanel() : this(IoC.Resolve<DefaultOptions>())
        {

        }

        private readonly DefaultOptions _options;

        /// <inheritdoc />
        public GeneralPanel([NotNull] DefaultOptions options)
        {
            // The setting is read and written only through _options, so a null instance is refused
            // at construction.
            if (options == null) throw new ArgumentNullException("options");

            _options = options;
            InitializeComponent();
        }


        /// <inheritdoc />
        public override void LoadOptions()
        {
            base.LoadOptions();

            AutoLoadLastProjectCheckBox.IsChecked = _options.AutoLoadLastProject;
        }

        /// <inheritdoc />
        public override bool SaveOptions()
        {
            // An unchecked or indeterminate (null) box is stored as false.
            _options.AutoLoadLastProject = AutoLoadLastProjectCheckBox.IsChecked.GetValueOrDefault();
            return base.SaveOptions();
        }
    }
}
