/*
 * Carries a single multiline-display flag between its DTO and the model: Load builds a new model
 * from a DTO, and Save copies the flag back into an existing one.
 */
namespace FenviDor.Hmi.Models.Configurations.AlertAndEvent
{
    using System;

    using FenviDor.Hmi.Configurations.AlertAndEvent;

    using Torvoto.Annotations;

    public class AlertAndEventDisplaySetModel : ModelBaseModel, IAlertAndEventDisplaySetModel
    {
        public bool IsMultilineDisplay { get; set; }

        [NotNull]
        public static AlertAndEventDisplaySetModel Load(AlertAndEventDisplaySetDto alertAndEventDisplaySetDto)
        {
            if (alertAndEventDisplaySetDto == null)
            {
                throw new ArgumentNullException("alertAndEventDisplaySetDto");
            }
            var config = new AlertAndEventDisplaySetModel();
            config.LoadCore(alertAndEventDisplaySetDto);
            return config;
        }

        private void LoadCore(AlertAndEventDisplaySetDto alertAndEventDisplaySetDto)
        {
            IsMultilineDisplay = alertAndEventDisplaySetDto.IsMultilineDisplay;
        }

        /// <summary>
        /// Only IsMultilineDisplay is assigned on the target, and a null target throws
        /// ArgumentNullException.
        /// </summary>
        public void Save(AlertAndEventDisplaySetDto alertAndEventCounterSetDto)
        {
            if (alertAndEventCounterSetDto == null)
            {
                throw new ArgumentNullException("alertAndEventCounterSetDto");
            }

            alertAndEventCounterSetDto.IsMultilineDisplay = IsMultilineDisplay;
        }
    }
}
