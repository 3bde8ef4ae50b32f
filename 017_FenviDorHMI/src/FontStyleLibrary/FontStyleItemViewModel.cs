/*
 * Dialog screen for editing a single font style item, hosting a font editor child screen. On
 * initialization it resolves the font editor and gives it the item's font, or a freshly loaded
 * default font. It enables monospaced display, disables import, activates the editor and then
 * opens an edit transaction. Ok and Cancel record the outcome before closing. On close, Ok commits
 * the transaction, while any other close disposes it and reloads the item.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq.Expressions;
using Caliburn.Micro;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Font;
using FenviDor.Services.Fs;
using Reversible;
using FenviDor.View;

namespace FenviDor.Hmi.FontStyleLibrary
{
    public class FontStyleItemViewModel : ConductorWithModel<object, FontStyleItemInfo>
    {
        private readonly IDependencyResolver _resolver;
        private Transaction _transaction;
        /// <summary>
        /// Set by Ok or Cancel before TryClose, because OnDeactivate reads it during the close to
        /// choose between commit and reload. It stays false when the window is closed any other
        /// way, which is handled like Cancel.
        /// </summary>
        private bool _dialogResult = false;

        private FontViewModel _fontView;
        public FontViewModel FontView
        {
            get { return _fontView; }
            set
            {
                if (value == _fontView)
                    return;
                _fontView = value;

                NotifyOfPropertyChange(() => FontView);
            }
        }


        #region ctors

        public FontStyleItemViewModel([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new System.ArgumentNullException("resolver");
            DisplayName = StringParser.Parse("${res:FontStyleLib_FontStyleSetting}");
        }

        #endregion

        protected override void OnInitialize()
        {
            base.OnInitialize();

            FontView = _resolver.Resolve<FontViewModel>();
            // When the item has no font yet, the editor gets a new font info loaded from the
            // default font DTO, so it always has a model. This default is handed to the editor
            // only and is not assigned to Model.Font here.
            FontView.Model = Model.Font ??
                             _resolver.Resolve<NewFontInfo>().Load(
                                 new NewFontData(FenviDor.Font.NewFontDto.Default()));

            FontView.CanShowMonospaced = true;
            FontView.CanImport = false;
            ActivateItem(FontView);

            // The transaction starts only after the font editor is set up, so the setup steps
            // above run outside it.
            _transaction = Transaction.Begin("Begin Edit Font Style...", false);
        }

        public void Ok()
        {
            _dialogResult = true;
            TryClose(_dialogResult);
        }

        public void Cancel()
        {
            _dialogResult = false;
            TryClose(_dialogResult);
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            if (close)
            {
                if (_dialogResult)
                {
                    _transaction.Commit();
                }
                else
                {
                    // Without Commit the transaction is disposed, and the item is asked to reload
                    // from its data; a null Model skips the reload.
                    _transaction.Dispose();
                    Model?.Reload();
                }
            }
        }
    }
}
