/*
 * Project-level font style library service that owns the library model and answers lookups by
 * style name. Attach must be called first: it loads the model and fills two read-only collections,
 * one over the item wrappers and one over the raw item data. The name queries read the raw-data
 * collection. Both Open methods show the library dialog over the same model; the second turns the
 * dialog into a picker and returns the chosen name. Names are matched with string.Equals, so
 * matching is exact and case-sensitive.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Caliburn.Micro;
using ContinuousLinq;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Services.Fs;
using FenviDor.View;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.FontStyleLibrary;
using IoC = Torvoto.Infrastructure.IoC;

namespace FenviDor.Hmi.FontStyleLibrary
{
    public class FontStyleLibraryService : IFontStyleLibraryService, IReadonlyFontStyleLibraryService
    {
        private FontStyleLibInfo _fontStyleLibInfo;
        
        /// <summary>
        /// Null until Attach is called; the existence check, GetFontStyleNames and both font
        /// getters read it.
        /// </summary>
        public ReadOnlyContinuousCollection<FontStyleItemData> FontStyleItems { get; private set; }

        public ReadOnlyContinuousCollection<FontStyleItemInfo> FontStyleItemInfos { get; private set; }

        public void OpenFontStyleLib()
        {
            FontStyleLibraryViewModel fontStyleLibraryViewModel =
                IoC.Resolve<FontStyleLibraryViewModel>();
            fontStyleLibraryViewModel.Model = _fontStyleLibInfo;
            IoC.Resolve<IWindowManager>().ShowDialog(fontStyleLibraryViewModel, null,
                ViewSettingsProvider.GetWindowSettings("FontStyleLibView"));
        }

        public ReadOnlyContinuousCollection<string> GetFontStyleNames()
        {
            return FontStyleItems.Select(t => t.Name);
        }


        public string OpenAndGetSelectedFontStyleName(string fontStyleName)
        {
            FontStyleLibraryViewModel fontStyleLibraryViewModel = IoC.Resolve<FontStyleLibraryViewModel>();
            fontStyleLibraryViewModel.Model = _fontStyleLibInfo;
            fontStyleLibraryViewModel.IsCloseAndSelect = true;

            // Preselects the matching item so the dialog opens on it; an unknown name leaves the
            // selection unset.
            if (IsFontStyleExsist(fontStyleName))
            {
                fontStyleLibraryViewModel.CurrentFontStyleItem =
                    _fontStyleLibInfo.FontStyleItems.FirstOrDefault(t => t.Name.Equals(fontStyleName));
            }

            var dialogResult = IoC.Resolve<IWindowManager>().ShowDialog(fontStyleLibraryViewModel, null,
                ViewSettingsProvider.GetWindowSettings("FontStyleLibView"));
            // ShowDialog returns a nullable bool, so only an explicit true counts as a pick. A
            // confirmed dialog with nothing selected returns an empty string.
            if (dialogResult == true)
            {
                return fontStyleLibraryViewModel.CurrentFontStyleItem?.Name ?? string.Empty;
            }

            // Otherwise the passed name is kept only if a style with that name still exists. For
            // example, cancelling with Title present returns Title, and with Title gone returns an
            // empty string.
            return IsFontStyleExsist(fontStyleName) ? fontStyleName : string.Empty;
        }

        public bool IsFontStyleExsist(string fontStyleName)
        {
            return FontStyleItems.Any(t => t.Name.Equals(fontStyleName));
        }

        public INewFontInfo GetNewFontDataByFontStyleName(string fontStyleName)
        {
            // Returns null when no style has that name.
            return FontStyleItems.FirstOrDefault(t => t.Name.Equals(fontStyleName))?.Font;
        }

        public INewFontInfo GetNewFontByFontStyleName(string fontStyleName)
        {
            return FontStyleItems.FirstOrDefault(t => t.Name.Equals(fontStyleName))?.Font;
        }
        
        
        #region methods
        
        public void Attach(FontStyleLibData fontStyleLibData)
        {
            // Replaces any earlier model, and both collections below are rebuilt from the new one.
            _fontStyleLibInfo = IoC.Resolve<FontStyleLibInfo>().Load(fontStyleLibData);
            FontStyleItemInfos = _fontStyleLibInfo.FontStyleItems.AsReadOnly();
            FontStyleItems = _fontStyleLibInfo.FontStyleItems.Data.AsReadOnly();
        }

        #endregion

    }
}
