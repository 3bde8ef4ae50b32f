/*
 * Read-side contract for the project's windows. It exposes one non-null public window, optional
 * drop-down and right-down windows whose replacement is announced by events, and bindable lists of
 * basic, keyboard and system windows. It also offers lookups by id, optionally narrowed by window
 * type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Torvoto.Annotations;

namespace FenviDor.Hmi.Window {
    public interface IHmiWindowManager {
        [NotNull]
        IWindowInformation PublicWindow { get; }

        /// <summary>
        /// May be null when no drop-down window is set.
        /// </summary>
        [CanBeNull]
        IWindowInformation DropDownWindow { get; }

        [CanBeNull]
        IWindowInformation RightDownWindow { get; }

        event EventHandler<DropDownWindowChangedEventArgs> DropDownWindowChanged;

        event EventHandler<RightDownWindowChangedEventArgs> RightDownWindowChanged;

        /// <summary>
        /// These read-only observable wrappers let views track additions and removals without being
        /// able to change the lists.
        /// </summary>
        [NotNull]
        ReadOnlyObservableCollection<IWindowInformation> BasicWindows { get; }

        [NotNull]
        ReadOnlyObservableCollection<IWindowInformation> KeyboardWindows { get; }

        [NotNull]
        ReadOnlyObservableCollection<IWindowInformation> SystemWindows { get; }

        [NotNull]
        IEnumerable<IWindowInformation> GetWindows(WindowType windowType);

        bool HasWindows(WindowType windowType);

        bool Exists(Guid id);

        bool Exists(WindowType windowType, Guid id);

        /// <summary>
        /// Returns null for an unknown id, whereas GetWindow is annotated never to return null;
        /// check with Exists first or use this form when the id may be stale.
        /// </summary>
        [CanBeNull]
        IWindowInformation TryGetWindow(Guid id);

        [CanBeNull]
        IWindowInformation TryGetWindow(Guid id, WindowType type);

        [NotNull]
        IWindowInformation GetWindow(Guid id);

        [NotNull]
        IWindowInformation GetWindow(Guid id, WindowType type);

        [NotNull]
        IEnumerable<IWindowInformation> GetAllWindows();
    }
}
