/*
 * Runs a font-editing dialog: on initialization it resolves a font editor child view model, passes
 * it this dialog's model and color-choice flag, activates it, and opens an undo transaction. When
 * the dialog closes, the transaction is committed only if DialogResult is true. Otherwise the
 * transaction is disposed without a commit and the model is reloaded, so edits made through the
 * child are dropped.
 */
using System;
using Caliburn.Micro;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Font;
using FenviDor.View;
using FenviDor.Workbench;
using Reversible;
using ICSharpCode.Core;
using FenviDor.Hmi.Options;

namespace FenviDor.Hmi.Font
{
    public class FontEditorPopupViewModel : ConductorDialog<FontViewModel, NewFontInfo>
    {
        private readonly IDependencyResolver _resolver;

        private Transaction _transaction;

        #region Properties

        /// <summary>
        /// Defaults to true. It is read only once, in OnInitialize, so changing it after the dialog
        /// has been initialized does not reach the child editor.
        /// </summary>
        private bool _canChooseColor = true;

        public bool CanChooseColor
        {
            get { return _canChooseColor; }
            set
            {
                if (value == _canChooseColor) return;
                _canChooseColor = value;
                NotifyOfPropertyChange(() => CanChooseColor);
            }
        }

        #endregion

        #region Constructors

        public FontEditorPopupViewModel([NotNull] IDependencyResolver resolver,
            [NotNull] IMessageLoop messageLoop, [NotNull] IDebugOptions debugOptions) : base(messageLoop, debugOptions)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        #endregion

        protected override void OnInitialize()
        {
            base.OnInitialize();
            this.DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.FontSettingViewModel.DisplayName}");
            var font = _resolver.Resolve<FontViewModel>();
            font.Model = Model;
            font.CanChooseColor = CanChooseColor;
            this.ActivateItem(font);
            // The transaction starts after the child is activated, so the child's setup is not
            // part of the recorded edit.
            _transaction = Transaction.Begin("Edit Font");
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            if (close)
            {
                // DialogResult is a nullable bool, so null (closed without an explicit result)
                // takes the discard path, as false does.
                if (DialogResult == true)
                {
                    _transaction.Commit();
                }
                else
                {
                    _transaction.Dispose();
                    Model?.Reload();
                }
            }
        }
    }
}
