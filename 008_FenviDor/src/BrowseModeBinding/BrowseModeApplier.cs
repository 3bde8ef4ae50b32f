/*
 * Copies the browse-mode settings of a BrowseModeData onto a BrowseElement as an extension method.
 * ApplyBrowseMode first has ApplyBrowseFlags OR the matching feature bits into the element's flag
 * word. It then shrinks the element bounds for a scroll bar and converts the page and hidden
 * register addresses through ValueFactory using the host's services.
 */
using System;
using AddressRanges;
using Torvoto;
using FenviDor.Hmi.Models.Components.Common.BrowserMode;
using ServiceHosting;

namespace BrowseModeBinding
{
    /// <summary>
    /// ブラウズモード情報変換クラス
    /// </summary>
	internal static class BrowseModeApplier
	{
        /// <summary>
        /// ブラウズモード情報を要素に反映する
        /// </summary>
        /// <param name="source">ブラウズモード情報</param>
        /// <param name="element">反映先の要素</param>
        /// <param name="host">参照サービス</param>
	    public static void ApplyBrowseMode(this BrowseModeData source, BrowseElement element, ServiceHost host)
	    {
	        // The services are only read when a page or hidden register has to be converted.
	        var services = host.Services;

	        ApplyBrowseFlags(source, element);

	        if (source.UseScrollBar)
	        {
                // Both dimensions lose the same width. For example, a 16-unit scroll bar turns a
                // 200×100 box into 184×84. Convert.ToInt16 throws OverflowException if the width
                // does not fit in Int16.
                element.Bounds.Width -= Convert.ToInt16(source.ScrollBarWidth);
                element.Bounds.Height -= Convert.ToInt16(source.ScrollBarWidth);
	        }

	        if (source.UsePageReg)
	        {
                element.PageReg = ValueFactory.ToAddressData(source.PageAddress, services.DataModel, services.DeviceService, services.IndexService, services.ClassifyService);
	        }

            // This is copied even when UseScrollBar is false, so the element always carries the
            // configured width.
            element.ScrollBarWidth = Convert.ToUInt32(source.ScrollBarWidth);

	        if (source.UseHiddenReg)
	        {
                element.HiddenReg = ValueFactory.ToAddressData(source.HiddenAddress, services.DataModel, services.DeviceService, services.IndexService, services.ClassifyService);
                // The cast needs the converted register to be a BitFieldHolder, otherwise it
                // throws InvalidCastException. It is cast so that SetBits can update its Flags in
                // place by ref.
                BitHelper.SetBits(ref ((BitFieldHolder)element.HiddenReg).Flags, 12, 4, 0);
	        }
	    }

        /// <summary>
        /// ブラウズモードのフラグを設定する
        /// </summary>
        /// <param name="source">ブラウズモード情報</param>
        /// <param name="element">反映先の要素</param>
	    private static void ApplyBrowseFlags(BrowseModeData source, BrowseElement element)
	    {
	        // Bits are only ORed in and never cleared, so any bits already on element.Flag remain.
	        // For example, scroll bar plus page register adds 0x00000010 | 0x00000100 =
	        // 0x00000110.
	        if (source.UseScrollBar)
	        {
                element.Flag |= 0x00000010;

	            // The ignore-height bit is only considered when the scroll bar is enabled.
	            if (source.IsIgnoreScrollBarHeight)
	            {
                    element.Flag |= 0x02000000;
	            }
	        }

	        if (source.UseSlidingScreen)
	        {
                element.Flag |= 0x00000020;
	        }

	        if (source.UsePageReg)
	        {
                element.Flag |= 0x00000100;
	        }

	        if (source.UseHiddenReg)
	        {
                element.Flag |= 0x00100000;
	        }

	        if (source.ShowCheckBox)
	        {
                element.Flag |= 0x08000000;
	        }
	    }
	}
}
