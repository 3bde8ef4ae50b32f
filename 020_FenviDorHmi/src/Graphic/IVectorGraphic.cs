/*
 * A named graphic with a Guid and its status graphics. Statuses is marked NotNull, so callers can
 * enumerate it directly.
 */
namespace FenviDor.Hmi.Graphic {
    using System;
    using System.Collections.Generic;

    using Torvoto.Annotations;
    using FenviDor.Validation;

    [CheckTypePublic, CheckMemberPublic]
    public interface IVectorGraphic {
        Guid Id { get; }

        string Name { get; }

        [NotNull]
        IEnumerable<IStatusVectorGraphic> Statuses { get; }
    }
}
