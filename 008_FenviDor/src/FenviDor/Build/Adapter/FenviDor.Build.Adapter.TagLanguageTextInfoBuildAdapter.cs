/*
 * Exposes one language entry of a tag's text as a model that reads and writes directly on the
 * wrapped TagStatusLanguageData. The entry's language id, text, font and horizontal and vertical
 * placement are all available through it. Text goes straight to and from the data. Each position
 * property builds a new placement adapter over the same data, so the adapters share its state
 * rather than holding their own. The font is chosen on each read: when the entry's font style flag
 * is set, it is looked up by style name in the current project's font style library, reached
 * through the global HmiServices.ProjectService; otherwise the entry's own font is used.
 */
namespace FenviDor.Build.Adapter
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using FenviDor.Hmi.FontStyleLibrary;
    using FenviDor.Hmi.Models.Components.Parts.Tag;
    using FenviDor.Hmi.Models.Font;
    using FenviDor.Hmi.Project;
    using FenviDor.Hmi.Services;
    
    
    public class TagLanguageTextInfoBuildAdapter : FenviDor.Hmi.Components.Parts.SwitchPart.ITagLanguageTextModel
    {
        
        /// <summary>
        /// Held by reference, and every property reads the data on each call, so nothing here goes
        /// stale when the data changes.
        /// </summary>
        private readonly FenviDor.Hmi.Models.Components.Parts.Tag.TagStatusLanguageData tagStatusLanguage;
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int LanguageSN
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Read-only here; the value comes from the data's LanguageId and cannot be changed
                // through this model.
                return GetLanguageId(this.TagStatusLanguage);
            }
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string LanguageText
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return ((string)(GetText(this.TagStatusLanguage)));
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // Written straight into the data with no checks at this level.
                SetText(this.TagStatusLanguage, value);
            }
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public FenviDor.Hmi.Font.IWritableFont FontInfo
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Both branches yield a NewFontData, which is wrapped in a fresh
                // TagTextFontInfoBuildAdapter on each read. When UseFontStyle is true, the chain
                // runs ProjectService, CurrentProject, Services and FontStyleLibraryService, then
                // looks up the entry's FontStyleName and converts the result with ToNewFontData.
                // Because of the conditional operator, that chain and the global services are
                // touched only in that case. When the flag is false, the entry's stored Font is
                // used and no project is needed. FontStyleInfo is read twice per call.
                return new TagTextFontInfoBuildAdapter(((FenviDor.Hmi.Models.Font.NewFontData)((GetUseFontStyle(GetFontStyleInfo(this.TagStatusLanguage))
                            ? ToNewFontData(GetNewFontByName(GetFontStyleLibraryService(GetServices(GetCurrentProject(GetProjectService()))), GetFontStyleName(GetFontStyleInfo(this.TagStatusLanguage))))
                            : GetFont(GetFontStyleInfo(this.TagStatusLanguage))))));
            }
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public FenviDor.Hmi.Components.Parts.SwitchPart.ITagHorizontalPositionModel TagHorizontalPosition
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // A new adapter is created on every access, so two reads are not the same object.
                // Both act on this entry's data and see each other's changes.
                return new TagHorizontalPositionBuildAdapter(this.TagStatusLanguage);
            }
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public FenviDor.Hmi.Components.Parts.SwitchPart.ITagVerticalPositionModel TagVerticalPosition
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Same pattern as the horizontal position: a new adapter each time, sharing the
                // entry's data.
                return new TagVerticalPositionBuildAdapter(this.TagStatusLanguage);
            }
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public FenviDor.Hmi.Models.Components.Parts.Tag.TagStatusLanguageData TagStatusLanguage
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.tagStatusLanguage;
            }
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public TagLanguageTextInfoBuildAdapter([Torvoto.Annotations.NotNullAttribute()] FenviDor.Hmi.Models.Components.Parts.Tag.TagStatusLanguageData tagStatusLanguageData)
        {
            // Null is rejected here because every property and helper dereferences this data
            // without further checks.
            if ((tagStatusLanguageData == null))
            {
                throw new System.ArgumentNullException("tagStatusLanguageData");
            }
            this.tagStatusLanguage = tagStatusLanguageData;
        }
        
        /// <summary>
        /// Each helper casts its object argument to the concrete type, so a wrong type throws
        /// InvalidCastException and null throws NullReferenceException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetLanguageId(object tagStatusLanguage)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.Tag.TagStatusLanguageData)tagStatusLanguage).LanguageId;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetText(object tagStatusLanguage)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.Tag.TagStatusLanguageData)tagStatusLanguage).Text;
        }
        
        /// <summary>
        /// The cast to string throws InvalidCastException for any non-string text; LanguageText
        /// always passes a string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetText(object tagStatusLanguage, object text)
        {
            ((FenviDor.Hmi.Models.Components.Parts.Tag.TagStatusLanguageData)tagStatusLanguage).Text = (string)text;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFontStyleInfo(object tagStatusLanguage)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.Tag.TagStatusLanguageData)tagStatusLanguage).FontStyleInfo;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetUseFontStyle(object fontStyleInfo)
        {
            return ((FenviDor.Hmi.Models.Font.NewFontWithFontStyleData)fontStyleInfo).UseFontStyle;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFont(object fontStyleInfo)
        {
            return ((FenviDor.Hmi.Models.Font.NewFontWithFontStyleData)fontStyleInfo).Font;
        }
        
        /// <summary>
        /// Reads the global project service; the font style path depends on it and on a current
        /// project being set when FontInfo is read.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetProjectService()
        {
            return FenviDor.Hmi.Services.HmiServices.ProjectService;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCurrentProject(object projectService)
        {
            return ((FenviDor.Hmi.Project.IHmiProjectService)projectService).CurrentProject;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServices(object project)
        {
            return ((FenviDor.Hmi.Project.IHmiProject)project).Services;
        }
        
        /// <summary>
        /// Requires the project's Services to be an FsServiceContainer; any other implementation
        /// throws InvalidCastException here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFontStyleLibraryService(object services)
        {
            return ((FenviDor.Hmi.Services.FsServiceContainer)services).FontStyleLibraryService;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFontStyleName(object fontStyleInfo)
        {
            return ((FenviDor.Hmi.Models.Font.NewFontWithFontStyleData)fontStyleInfo).FontStyleName;
        }
        
        /// <summary>
        /// Looks the font up by style name; what an unknown name returns depends on the library
        /// service, and ToNewFontData then receives that result.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetNewFontByName(object fontStyleLibraryService, object fontStyleName)
        {
            return ((FenviDor.Hmi.FontStyleLibrary.IFontStyleLibraryService)fontStyleLibraryService).GetNewFontByFontStyleName((string)fontStyleName);
        }
        
        /// <summary>
        /// Converts the library's INewFontInfo into NewFontData so that both FontInfo branches
        /// produce the same type for the adapter.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ToNewFontData(object fontInfo)
        {
            return FenviDor.Hmi.Models.Font.INewFontInfoToNewFontData.ToNewFontData((FenviDor.Hmi.Font.INewFontInfo)fontInfo);
        }
    }
}
