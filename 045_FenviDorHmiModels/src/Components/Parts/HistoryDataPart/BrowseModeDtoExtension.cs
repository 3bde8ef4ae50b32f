/*
 * Builds one BrowseModeDto from separate browse settings. The flags and scroll bar width are
 * copied as given, and each register address is converted only when its own flag is set.
 */
using System.Xml.Serialization;
using FenviDor.Components.Common.BrowseMode;
using FenviDor.Components.Parts.HistoryDataPart;

namespace FenviDor.Hmi.Models.Components.Parts.HistoryDataPart
{
    public class BrowseModeDtoExtension
    {
        public static BrowseModeDto GetBrowseModeData(
            bool isUseScrollBar,
            int scrollBarWidth,
            bool isUseDelimitScreen,
            bool useBrowserReg,
            FenviDor.Models.HMI.AddressInfoDto browserAddress,
            bool useHiddenReg,
            FenviDor.Models.HMI.AddressInfoDto columnHiddenAddress,
            bool isIgnoreScrollBarHeight = false)
        {
            // isUseDelimitScreen lands in UseSlidingScreen and useBrowserReg in UsePageReg; the
            // other values keep their meaning.
            var browseModeDto = new BrowseModeDto()
            {
                UseScrollBar = isUseScrollBar,
                ScrollBarWidth = scrollBarWidth,
                IsIgnoreScrollBarHeight = isIgnoreScrollBarHeight,
                UseSlidingScreen = isUseDelimitScreen,
                UsePageReg = useBrowserReg,
                UseHiddenReg = useHiddenReg
            };

            // The flag on the DTO was just copied from the argument. When it is off, the matching
            // address argument is never read, so it may be null.
            if (browseModeDto.UseHiddenReg)
            {
                browseModeDto.HiddenAddress = columnHiddenAddress.ToNewAddress();
            }

            if (browseModeDto.UsePageReg)
            {
                browseModeDto.PageAddress = browserAddress.ToNewAddress();
            }

            return browseModeDto;
        }
    }
}
