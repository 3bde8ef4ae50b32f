/*
 * Holds safety settings for an operation as an editable CSLA object and converts them to and from
 * SafetySettingsDto. The four uint values and two flags are copied as they are in both directions.
 * Localized texts depend on IsRecordOperation. They are loaded only when it is true, and saved
 * only when it is true and the texts exist; otherwise dto.LocalizedTexts is left unset.
 */
#region

using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Parts.ControlSettingsNew;
using FenviDor.Hmi.Components.Common.LocalizedTexts;
using FenviDor.Hmi.Components.Parts.ControlSettingsNew;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Common.LocalizedLanguage;

#endregion

namespace FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew
{
    [Serializable]
    public class SafetySettingsData : ReversableBusinessBase<SafetySettingsData>, ISafetySettingsData
    {
        public static readonly PropertyInfo<uint> MinPressTimeProperty =
            RegisterProperty<uint>(c => c.MinPressTime);

        public static readonly PropertyInfo<bool> IsConfirmBeforeOperationProperty =
            RegisterProperty<bool>(c => c.IsConfirmBeforeOperation);

        public static readonly PropertyInfo<uint> WaitingTimeProperty =
            RegisterProperty<uint>(c => c.WaitingTime);

        public static readonly PropertyInfo<bool> IsRecordOperationProperty =
            RegisterProperty<bool>(c => c.IsRecordOperation);

        /// <summary>
        /// A child property, so its edits count toward this object's state; it may be null whenever
        /// IsRecordOperation is false.
        /// </summary>
        public static readonly PropertyInfo<LocalizedTextsData> LocalizedTextsProperty =
            RegisterProperty<LocalizedTextsData>(c => c.LocalizedTexts,
                RelationshipTypes.Child);

        public static readonly PropertyInfo<uint> MinIntervalProperty =
            RegisterProperty<uint>(c => c.MinInterval);

        public uint MinPressTime
        {
            get => GetProperty(MinPressTimeProperty);
            set => SetProperty(MinPressTimeProperty, value);
        }

        public bool IsConfirmBeforeOperation
        {
            get => GetProperty(IsConfirmBeforeOperationProperty);
            set => SetProperty(IsConfirmBeforeOperationProperty, value);
        }

        public uint WaitingTime
        {
            get => GetProperty(WaitingTimeProperty);
            set => SetProperty(WaitingTimeProperty, value);
        }

        public bool IsRecordOperation
        {
            get => GetProperty(IsRecordOperationProperty);
            set => SetProperty(IsRecordOperationProperty, value);
        }

        [CanBeNull]
        public LocalizedTextsData LocalizedTexts
        {
            get => GetProperty(LocalizedTextsProperty);
            set => SetProperty(LocalizedTextsProperty, value);
        }

        public uint MinInterval
        {
            get => GetProperty(MinIntervalProperty);
            set => SetProperty(MinIntervalProperty, value);
        }

        /// <summary>
        /// Exposes the same object through the interface, null included.
        /// </summary>
        ILocalizedTextsData ISafetySettingsData.LocalizedTexts => LocalizedTexts;

        public SafetySettingsData(SafetySettingsDto dto)
        {
            // Property checks are bypassed so that loading does not run rules or mark the object
            // as edited.
            using (BypassPropertyChecks)
            {
                MinPressTime = dto.MinPressTime;
                IsConfirmBeforeOperation = dto.IsConfirmBeforeOperation;
                WaitingTime = dto.WaitingTime;
                IsRecordOperation = dto.IsRecordOperation;
                MinInterval = dto.MinInterval;

                // Texts in a DTO whose IsRecordOperation is false are dropped here, so SaveTo
                // never writes them back.
                if (IsRecordOperation)
                {
                    LocalizedTexts = new LocalizedTextsData(dto.LocalizedTexts);
                }
            }
        }

        public SafetySettingsDto SaveTo()
        {
            var dto = new SafetySettingsDto
                      {
                          MinPressTime = MinPressTime,
                          IsConfirmBeforeOperation = IsConfirmBeforeOperation,
                          WaitingTime = WaitingTime,
                          IsRecordOperation = IsRecordOperation,
                          MinInterval = MinInterval
                      };

            // Both conditions are needed because IsRecordOperation can be switched on after
            // loading without texts being assigned; in that case nothing is written rather than
            // SaveTo failing.
            if (IsRecordOperation && LocalizedTexts != null)
            {
                dto.LocalizedTexts = LocalizedTexts.SaveTo();
            }

            return dto;
        }
    }
}
