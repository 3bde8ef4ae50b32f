/*
 * Holds the settings of one alert-and-event item: visibility, whether the user may toggle it, its
 * title text and identifier, its type and the label flag. Load builds a model from an
 * AlertAndEventItemDto through the private LoadCore, and Save produces a new DTO from the current
 * values.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Components.Parts.AlertAndEventPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts.AlertAndEventPart;

namespace FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart
{
    [Serializable]
    public class AlertAndEventItemModel : ModelBaseModel, IAlertAndEventItemModel
    {
        public bool IsVisible
        {
            get;
            set;
        }

        public bool CanUserChangeVisibility
        {
            get;
            set;
        }

        /// <summary>
        /// Title text keyed by an int; LoadCore assigns whatever the DTO holds without a null
        /// check.
        /// </summary>
        public Dictionary<int, string> TitleDescription
        {
            get;
            set;
        }

        public Guid TitleDescriptionId
        {
            get;
            set;
        }

        /// <summary>
        /// Model-side enum, converted from the DTO form by FromDto in LoadCore and back by ToDto in
        /// Save.
        /// </summary>
        public AlertAndEventTypes AlertAndEventType
        {
            get;
            set;
        }

        public bool UseLabel
        {
            get;
            set;
        }

        public bool IsEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Rejects a null DTO before any field is read; otherwise it returns a newly created
        /// instance.
        /// </summary>
        [NotNull]
        public static AlertAndEventItemModel Load(AlertAndEventItemDto alertAndEventItemDto)
        {
            if (alertAndEventItemDto == null)
            {
                throw new ArgumentNullException("alertAndEventItemDto");
            }
            var alertAndEventItemModel = new AlertAndEventItemModel();
            alertAndEventItemModel.LoadCore(alertAndEventItemDto);
            return alertAndEventItemModel;
        }

        private void LoadCore(AlertAndEventItemDto alertAndEventItemDto)
        {
            IsVisible = alertAndEventItemDto.IsVisible;
            CanUserChangeVisibility = alertAndEventItemDto.CanUserChangeVisibility;
            TitleDescription = alertAndEventItemDto.TitleDescription;
            TitleDescriptionId = alertAndEventItemDto.TitleDescriptionId;
            AlertAndEventType = alertAndEventItemDto.AlertAndEventType.FromDto();
            UseLabel = alertAndEventItemDto.UseLabel;
        }

        /// <summary>
        /// Builds a new DTO on each call and stamps it with Version 1.
        /// </summary>
        public AlertAndEventItemDto Save()
        {
            return new AlertAndEventItemDto
            {
                IsVisible = IsVisible,
                CanUserChangeVisibility = CanUserChangeVisibility,
                TitleDescription = TitleDescription,
                TitleDescriptionId = TitleDescriptionId,
                AlertAndEventType = AlertAndEventType.ToDto(),
                UseLabel = UseLabel,
                Version = 1
            };
        }
    }
}
