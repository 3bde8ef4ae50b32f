using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Components.Parts.Indicator;
using FenviDor.Hmi.Models.Common;

namespace FenviDor.Hmi.Models.Components.Parts.Indicator
{
    /// <summary>
    /// List of combined statuses, filled without recording undo steps.
    /// </summary>
    [Serializable]
    public class CombinedStatusDataList : ReversableBusinessListBase<CombinedStatusDataList, CombinedStatusData>
    {
        public CombinedStatusDataList()
        {
            // The starting status, of the type the combined dialog gives the starting unsigned mode,
            // is added outside reverse tracking, so it cannot be undone away.
            using (SuppressReverse)
            {
                Add(new CombinedStatusData(DataType.UInt));
            }
        }

        /// <exception cref="ArgumentNullException"><paramref name="statuses" />为null</exception>
        public CombinedStatusDataList([NotNull] IEnumerable<CombinedStatusDto> statuses)
        {
            if (statuses == null)
                throw new ArgumentNullException("statuses");
            // An empty sequence gives an empty list rather than the default single entry.
            using (SuppressReverse)
            {
                foreach (var status in statuses)
                    Add(new CombinedStatusData(status));
            }
        }

        [NotNull]
        public List<CombinedStatusDto> SaveTo()
        {
            return this
                .Select(item => item.SaveTo())
                .ToList();
        }
    }
}
