/*
 * Covers macro work: address search and replace across macros, asynchronous locating, saving,
 * copying and naming macros, compiling, and opening the macro library for editing or selection. It
 * extends IReadonlyMacroService, which only checks existence by Guid. MacroType chooses between
 * common macros and sub macros.
 */
namespace FenviDor.Hmi.Macro {
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    using Torvoto.Annotations;
    using FenviDor.Asynchronous;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Options;
    using FenviDor.Hmi.Project;
    using FenviDor.Hmi.SearchAndReplace;
    using FenviDor.Hmi.SearchAndReplace.Address;
    using FenviDor.Locating;
    using FenviDor.Validation;

    /// <summary>
    /// Because of the Obsolete mark, every use of this interface draws a build warning carrying the
    /// given message.
    /// </summary>
    [CheckTypePublic, CheckMemberPublic]
    [Obsolete("请使用OutputMarcos")]
    public interface IMacroService : IReadonlyMacroService
    {
        [NotNull]
        IEnumerable<IWritableAddress> GetAddresses();

        /// <summary>
        /// Results arrive through callback rather than as a return value, and progress goes to
        /// progressMonitor.
        /// </summary>
        void FindAddress(
            [NotNull] AddressSearchOptions option,
            [NotNull] IProgressMonitor progressMonitor,
            [NotNull] Action<AddressSearchResult> callback,
            [NotNull] Location parentLocation);

        /// <summary>
        /// Returns an IAddress that is marked NotNull.
        /// </summary>
        [NotNull]
        IAddress ReplaceAddress([NotNull] LocatingContext locatingContext, [NotNull] AddressReplaceOptions options);

        /// <summary>
        /// The batch form calls replacedAction with a location and an address for each replacement.
        /// </summary>
        void ReplaceAddresses(
            [NotNull] IEnumerable<LocationParameter> locations,
            [NotNull] AddressReplaceOptions options,
            [NotNull] IHmiProject project,
            [NotNull] Action<LocationParameter, IAddress> replacedAction);

        [NotNull]
        Task Locate([NotNull] LocatingContext locatingContext, CancellationToken token, [NotNull] Action<Asynchronous.Error> errorCallback, LocatingOption option);

        /// <summary>
        /// Lets callers test a context before they call Locate.
        /// </summary>
        bool CanLocate([NotNull] LocatingContext locatingContext);

        void Save();

        void Copy(Guid id);

        string GetMacroName(Guid id);

        /// <summary>
        /// Returns a Task, so callers await it to see completion or failure.
        /// </summary>
        Task TryCompileMacros();

        void EditMacroInfoById(Guid id, MacroType defaultType);

        void OpenMacroLibEditMode(MacroType defaultType = MacroType.CommonMacro);

        /// <summary>
        /// Opens the macro library for editing macros of the type in the AI editor (052's AI macro commands).
        /// </summary>
        void OpenAIMacroLibEditMode(MacroType defaultType, string text);

        /// <summary>
        /// Returns Guid?, so the result may hold no value; check HasValue before reading it.
        /// </summary>
        Guid? OpenMacroLibAndSelect(MacroType defaultType = MacroType.CommonMacro);

        void CloseMacroView();
    }


    /// <summary>
    /// Existence check only. IMacroService builds on this interface.
    /// </summary>
    [CheckTypePublic, CheckMemberPublic]
    public interface IReadonlyMacroService {
        bool Exists(Guid id);
    }

    /// <summary>
    /// CommonMacro takes 0 by its position, which makes it the default value of MacroType and the
    /// default argument of OpenMacroLibEditMode.
    /// </summary>
    [CheckTypePublic, CheckMemberPublic]
    public enum MacroType {
        /// <summary>
        /// Each Description attribute holds the display text for its value.
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("通用宏")]
        CommonMacro,

        [System.ComponentModel.DescriptionAttribute("子宏")]
        SubMacro,
    }
}
