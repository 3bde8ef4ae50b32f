/*
 * Holds the normal settings of a time piece part and copies them to and from its DTO. Load creates
 * a model through LoadCore, and Save writes the model back into an existing DTO. Each nested
 * setting is loaded with its own model type's Load and saved with its Save. The three Use flags
 * are copied as plain values.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.HelpToolsPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Number;

namespace FenviDor.Hmi.Models.Components.Parts.HelpToolsPart
{
    [Serializable]
    public class TimePieceNormalModel : ModelBaseModel
    {
        /// <summary>
        /// Nested models stay null when the DTO carried no matching value, so consumers have to
        /// allow null here.
        /// </summary>
        public NumberModel Second { get; set; }
        public bool UseMinute { get; set; }
        public NumberModel Minute { get; set; }
        public bool UseHour { get; set; }
        public NumberModel Hour { get; set; }
        public bool UseDay { get; set; }
        public NumberModel Day { get; set; }
        public AddressModel StartupAddress { get; set; }
        public FontModel Font { get; set; }

        [NotNull]
        public static TimePieceNormalModel Load([NotNull] TimePieceNormalInfoDto timePieceNormalInfoDto)
        {
            if (timePieceNormalInfoDto == null)
            {
                throw new ArgumentNullException("timePieceNormalInfoDto");
            }

            var model = new TimePieceNormalModel();

            model.LoadCore(timePieceNormalInfoDto);

            return model;
        }

        private void LoadCore([NotNull] TimePieceNormalInfoDto timePieceNormalInfoDto)
        {
            // A missing nested DTO leaves the property null instead of creating a default. For
            // example, a DTO with Minute null and UseMinute true gives a model with UseMinute true
            // but Minute null.
            if (timePieceNormalInfoDto.Second != null)
            {
                Second = NumberModel.Load(timePieceNormalInfoDto.Second);
            }

            // The flags are copied regardless of whether Minute, Hour or Day was loaded.
            UseMinute = timePieceNormalInfoDto.UseMinute;

            if (timePieceNormalInfoDto.Minute != null)
            {
                Minute = NumberModel.Load(timePieceNormalInfoDto.Minute);
            }

            UseHour = timePieceNormalInfoDto.UseHour;

            if (timePieceNormalInfoDto.Hour != null)
            {
                Hour = NumberModel.Load(timePieceNormalInfoDto.Hour);
            }

            UseDay = timePieceNormalInfoDto.UseDay;

            if (timePieceNormalInfoDto.Day != null)
            {
                Day = NumberModel.Load(timePieceNormalInfoDto.Day);
            }

            if (timePieceNormalInfoDto.StartupAddress != null)
            {
                StartupAddress = AddressModel.Load(timePieceNormalInfoDto.StartupAddress);
            }

            if (timePieceNormalInfoDto.Font != null)
            {
                Font = FontModel.Load(timePieceNormalInfoDto.Font);
            }
        }

        /// <summary>
        /// Save updates the DTO in place instead of building a new one.
        /// </summary>
        public void Save([NotNull] TimePieceNormalInfoDto timePieceNormalInfoDto)
        {
            if (timePieceNormalInfoDto == null)
            {
                throw new ArgumentNullException("timePieceNormalInfoDto");
            }

            // A missing nested DTO is created before the model saves into it, so an empty DTO ends
            // up with every section the model holds. A null model property leaves the DTO's field
            // as it was, so a Second loaded earlier survives a Save from a model whose Second is
            // null.
            if (Second != null)
            {
                if (timePieceNormalInfoDto.Second == null)
                {
                    timePieceNormalInfoDto.Second = new FenviDor.Models.HMI.NumberInfoDto();
                }

                Second.Save(timePieceNormalInfoDto.Second);
            }

            // The flags are always written, even when the matching number model is null.
            timePieceNormalInfoDto.UseMinute = UseMinute;

            if (Minute != null)
            {
                if (timePieceNormalInfoDto.Minute == null)
                {
                    timePieceNormalInfoDto.Minute = new FenviDor.Models.HMI.NumberInfoDto();
                }
                Minute.Save(timePieceNormalInfoDto.Minute);
            }

            timePieceNormalInfoDto.UseHour = UseHour;

            if (Hour != null)
            {
                if (timePieceNormalInfoDto.Hour == null)
                {
                    timePieceNormalInfoDto.Hour = new FenviDor.Models.HMI.NumberInfoDto();
                }
                Hour.Save(timePieceNormalInfoDto.Hour);
            }

            timePieceNormalInfoDto.UseDay = UseDay;

            if (Day != null)
            {
                if (timePieceNormalInfoDto.Day == null)
                {
                    timePieceNormalInfoDto.Day = new FenviDor.Models.HMI.NumberInfoDto();
                }
                Day.Save(timePieceNormalInfoDto.Day);
            }

            if (StartupAddress != null)
            {
                if (timePieceNormalInfoDto.StartupAddress == null)
                {
                    timePieceNormalInfoDto.StartupAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }

                StartupAddress.Save(timePieceNormalInfoDto.StartupAddress);
            }

            if (Font != null)
            {
                if (timePieceNormalInfoDto.Font == null)
                {
                    timePieceNormalInfoDto.Font = new FenviDor.Models.HMI.FontInfoDto();
                }

                Font.Save(timePieceNormalInfoDto.Font);
            }
        }
    }
}
