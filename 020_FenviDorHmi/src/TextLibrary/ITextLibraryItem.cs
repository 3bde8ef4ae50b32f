/*
 * A named text library item with a Guid. Its status texts form a read-only collection keyed by int
 * status id.
 */
namespace FenviDor.Hmi.TextLibrary {
    using System;

    using Torvoto.Annotations;
    using Torvoto.Collection;
    using FenviDor.Validation;


    [CheckTypePublic, CheckMemberPublic]
    public interface ITextLibraryItem {

        Guid Id { get; }

		string Name { get; }

        [NotNull]
        IKeyBasedReadonlyCollection<int, ITextLibraryStatusItem> StatusTexts { get;  }
    }
}
