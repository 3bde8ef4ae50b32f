/*
 * Holds a list of bit status entries and converts them to and from BitStatusDto lists. One
 * constructor builds the entries from DTOs, and SaveTo maps each item back in the same order. The
 * parameterless constructor seeds two entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Components.Parts.Indicator;
using FenviDor.Hmi.Models.Common;

namespace FenviDor.Hmi.Models.Components.Parts.Indicator.BitStatus
{
    [Serializable]
    public class BitStatusDataList : ReversableBusinessListBase<BitStatusDataList, BitStatusData>
    {
        public BitStatusDataList()
        {
            using (SuppressReverse)
            {
                Add(new BitStatusData());
                // The second seeded entry differs only by negative logic, so a new list starts
                // with one normal status and one inverted status.
                Add(new BitStatusData() { IsNegativeLogic = true });
            }
        }

        public BitStatusDataList([NotNull] IEnumerable<BitStatusDto> statuses)
        {
            if (statuses == null)
            {
                throw new ArgumentNullException("statuses");
            }

            using (SuppressReverse)
            {
                foreach (var status in statuses)
                    Add(new BitStatusData(status));
            }
        }

		[NotNull]
		public List<BitStatusDto> SaveTo()
		{
		    return Items.Select(item => item.SaveTo()).ToList();
		}
    }
}
