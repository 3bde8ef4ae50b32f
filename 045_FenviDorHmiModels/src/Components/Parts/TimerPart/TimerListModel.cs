/*
 * Holds the ordered list of timer items of a timer part and converts it to and from
 * TimerListInfoDto. Load creates a fresh model and builds one TimerItemModel per DTO entry. Save
 * writes a newly built DTO list from the items. A null list on either side is left alone rather
 * than turned into an empty one, so Timers stays null when the DTO had none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Parts.TimerPart;
using FenviDor.Hmi.Components.Parts.TimerPart;

namespace FenviDor.Hmi.Models.Components.Parts.TimerPart
{
    [Serializable]
    public class TimerListModel : ModelBaseModel, ITimerListModel
    {
        public List<TimerItemModel> Timers
        {
            get; set;
        }

        /// <summary>
        /// The interface view returns the same list instance, so it is null when nothing was
        /// loaded.
        /// </summary>
        IEnumerable<ITimerItemModel> ITimerListModel.Timers
        {
            get { return Timers; }
        }

        [NotNull]
        public static TimerListModel Load([NotNull] TimerListInfoDto timerListInfoDto)
        {
            if (timerListInfoDto == null)
            {
                throw new ArgumentNullException("timerListInfoDto");
            }

            var model = new TimerListModel();
            model.LoadCore(timerListInfoDto);
            return model;
        }

        private void LoadCore([NotNull] TimerListInfoDto timerListInfoDto)
        {
            if (timerListInfoDto.Timers != null)
            {
                // Select keeps the DTO order, so the item at position i in the DTO becomes the
                // item at position i here.
                Timers = timerListInfoDto.Timers.Select(TimerItemModel.Load).ToList();
            }
        }

        public void Save([NotNull] TimerListInfoDto timerListInfoDto)
        {
            if (timerListInfoDto == null)
            {
                throw new ArgumentNullException("timerListInfoDto");
            }

            if (Timers != null)
            {
                // The DTO's list is replaced as a whole with fresh entries, so entries left over
                // from an earlier save are dropped rather than updated.
                timerListInfoDto.Timers = Timers.Select(t => {
                    var timerItemInfoDto = new TimerItemInfoDto();
                    t.Save(timerItemInfoDto);
                    return timerItemInfoDto;
                }).ToList();
            }
        }
    }
}
