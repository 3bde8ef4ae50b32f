using System;
using System.Globalization;

namespace Torvoto.Obdetor.Commons
{
	/// <summary>
	/// 数値利用クラス
	/// </summary>
	public static class MathUtilities
	{
		static readonly string[] SizeUnits = { "KB", "MB", "GB", "TB", "PB", "EB" };

		/// <summary>
		/// A file size as the Windows shell shows it (StrFormatByteSize): under 1024 in bytes
		/// ("532 bytes"), else in the largest unit of 1024 that gives at least 1, with three
		/// significant digits, cut rather than rounded ("1.30 KB" for 1340, "22.9 KB" for 23506,
		/// "1.50 MB" for 1572864).
		/// </summary>
		public static string GetHumanReadableFileSizeUsingShellApi(long size)
		{
			if (size > -1024 && size < 1024)
				return string.Format(CultureInfo.CurrentCulture, "{0} bytes", size);

			decimal value = Math.Abs((decimal)size);
			int unit = -1;
			while (value >= 1024 && unit < SizeUnits.Length - 1)
			{
				value /= 1024;
				unit++;
			}

			int decimals = value >= 100 ? 0 : value >= 10 ? 1 : 2;
			decimal scale = decimals == 0 ? 1m : decimals == 1 ? 10m : 100m;
			value = Math.Truncate(value * scale) / scale;
			return string.Format(CultureInfo.CurrentCulture, "{0}{1} {2}", size < 0 ? "-" : string.Empty,
				value.ToString("F" + decimals, CultureInfo.CurrentCulture), SizeUnits[unit]);
		}
	}
}
