/*
 * Text settings for a switch-change part: a language-independence flag, the text source choice and
 * TextLibId, tag placement, a sequence of state models and a graphics animation.
 * IsAllowSettingDifferentPosition is its only settable property, and the two position models it
 * returns expose setters of their own.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Components.Parts.SwitchChangePart
{
    public interface ISwitchChangeTextModel
    {
        #region Properties

        bool IsLanguageIndependent { get; }

        SwitchChangeTextSourceUsingType SwitchChangeTextSourceUsingType { get; }

        Guid TextLibId { get; }

        bool IsAllowSettingDifferentPosition { get; set; }

        [NotNull]
        ITagHorizontalPositionModel TagHorizontalPosition { get; }

        [NotNull]
        ITagVerticalPositionModel TagVerticalPosition { get; }

        #endregion

        #region Properties

        [NotNull]
        IEnumerable<ISwitchChangeStateModel> SwitchChangeStateInfos { get; }

        #endregion

        #region Properties

        [NotNull]
        IReadonlyGraphicsAnimation GraphicsAnimation { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Annotated NotNull, unlike the CanBeNull TryGetItemById on the state model, so callers
        /// use the returned state without a null check.
        /// </summary>
        [NotNull]
        ISwitchChangeStateModel GetItemById(int statusId);

        #endregion
    }
}
