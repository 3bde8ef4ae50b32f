/*
 * Builds, for a WPF multi-binding, a text describing which registers an XY chart channel occupies.
 * It uses five bound values: a linked-signal flag, the X and Y AddressInfo, a point-count
 * IDataInfo, and a fifth value that is only checked for null or unset. With a constant count it
 * prints a first~last register range. With a variable count it prints the first register followed
 * by stride times the count register plus an offset, where GetAddressDelta finds the stride from
 * two neighbouring register abbreviations. Conversion back is not supported.
 */
namespace FenviDor.Components.Parts.XYChartPart.Converter
{
	using System;
	using System.Globalization;
	using System.Windows;
	using System.Windows.Data;
	using System.Linq;
	using FenviDor.Services.Fs;
	using FenviDor.Models.HMI;
	using FenviDor.Hmi;

	/// <summary>
	/// 通道使用状态描述转换器
	/// </summary>
	public class ChannelUseStateDescriptionConverter : IMultiValueConverter
	{
		#region IMultiValueConverter 成员

		/// <summary>
		/// 转换
		/// </summary>
		/// <param name="values">The values.</param>
		/// <param name="targetType">Type of the target.</param>
		/// <param name="parameter">The parameter.</param>
		/// <param name="culture">The culture.</param>
		/// <returns></returns>
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// A null array or any length other than five falls through to
			// DependencyProperty.UnsetValue, which makes the binding use its fallback value.
			if (values != null && values.Length == 5)
			{
				// A single null or unset element also falls through to UnsetValue, as does any
				// element of the wrong type in the checks below.
				if (values.All(t => t != null && !t.Equals(DependencyProperty.UnsetValue)))
				{
					if (values[0] is bool)//布尔类型：是否跟随我的信号 = true
					{
						var isSameSignalToMine = (bool)values[0];

						if (values[1] is AddressInfo)//AddressInfo类型属性1 X地址 XAddressInfo
						{
							var xAddressInfo = (AddressInfo) values[1];

							if (values[2] is AddressInfo)//AddressInfo类型属性2 Y地址 YAddressInfo
							{
								var yAddressInfo = (AddressInfo) values[2];

								if (values[3] is IDataInfo)//IDataInfo类型属性3  接收的点数 NumberOfPointsInfo
								{
									var numberOfPointsInfo = (IDataInfo) values[3];

                                    // Without register info on the X address no range can be
                                    // formed, so the target receives null rather than UnsetValue,
                                    // and the binding's fallback is not used.
                                    if (xAddressInfo.RegInfo == null)
                                    {
                                        return null;
                                    }

									// Not linked: X and Y share the X address, so N points occupy
									// 2N registers from it.
									if (!isSameSignalToMine)//不连动
									{
										string xFrom;//X
										if (numberOfPointsInfo.Type == NumberType.Constant)//常量
										{
											// Example: a constant of 10 gives lastXFrom 20, so the
											// range runs from offset 0 to offset 19 of the X
											// address.
											var lastXFrom = 2*int.Parse(numberOfPointsInfo.Constant);
											xFrom = xAddressInfo.GetRegAbbreviation(0) + "~" + xAddressInfo.GetRegAbbreviation((uint) (lastXFrom - 1));
										}
										else
										{
											// Offsets 0 and 2 are one point apart, so delta is the
											// register span of one point; for example,
											// abbreviations ending in 100 and 102 give a delta of
											// 2.
											var xAbb = xAddressInfo.GetRegAbbreviation(0);
											var nextXAbb = xAddressInfo.GetRegAbbreviation(2);
											var delta = GetAddressDelta(xAbb, nextXAbb);
											var offset = string.Empty;

											// uint minus int is worked out in long, so the comparison is signed;
											// MainAddress minus delta/2 may be negative and the
											// sign decides whether "+" is prepended. A result of
											// zero adds no offset text.
											if((xAddressInfo.MainAddress - delta / 2) > 0)
											{
												offset = @"+" + (xAddressInfo.MainAddress - delta / 2);
											}
											else if ((xAddressInfo.MainAddress - delta / 2) < 0)
											{
												offset += (xAddressInfo.MainAddress - delta / 2);
											}

											// The result is the first register, "~", the delta,
											// "*", the count register's abbreviation, then the
											// offset text; with MainAddress 100 and delta 2 the
											// offset text is "+99".
											xFrom = string.Format("{0}~{1}*{2}{3}",
																xAddressInfo.GetRegAbbreviation(0),
																delta,
																numberOfPointsInfo.Variable.GetRegAbbreviation(0),
																offset);
										}

										// The localized format text is not given arguments; the
										// occupy text and the range are appended to it after a
										// line break.
										var formatString = StringParser.Parse("${res:FenviDor.HMI.Control.ChannelUseStateDescriptionConverter.XYContinuousAddress}");
										var occupyString = StringParser.Parse("${res:FenviDor.HMI.Control.ChannelUseStateDescriptionConverter.Occupy}");
										return (formatString + "\n" + occupyString) + xFrom;
									}
									else//连动
									{
										string xFrom;//X起始地址
										string yFrom;//Y起始地址
										if (numberOfPointsInfo.Type == NumberType.Constant)//常量
										{
											// Linked: X and Y each come from their own address at
											// one register per point, so a constant of 10 spans
											// offsets 0 to 9 on each.
											var lastXFrom = int.Parse(numberOfPointsInfo.Constant);
											xFrom = xAddressInfo.GetRegAbbreviation(0) + "~" + xAddressInfo.GetRegAbbreviation((uint)(lastXFrom - 1));
											var lastYFrom = int.Parse(numberOfPointsInfo.Constant);
											yFrom = yAddressInfo.GetRegAbbreviation(0) + "~" + yAddressInfo.GetRegAbbreviation((uint)(lastYFrom - 1));
										}
										else
										{
											//X
											var xAbb = xAddressInfo.GetRegAbbreviation(0);
											// Here the neighbouring register is offset 1, and the
											// whole delta, not half of it, is subtracted from
											// MainAddress; the sign handling matches the unlinked
											// branch.
											var nextXAbb = xAddressInfo.GetRegAbbreviation(1);
											var deltaX = GetAddressDelta(xAbb, nextXAbb);
											var offsetX = string.Empty;

											if ((xAddressInfo.MainAddress - deltaX) > 0)
											{
												offsetX = "+" + (xAddressInfo.MainAddress - deltaX);
											}
											else if ((xAddressInfo.MainAddress - deltaX) < 0)
											{
												offsetX += (xAddressInfo.MainAddress - deltaX);
											}

											xFrom = string.Format("{0}~{1}*{2}{3}",
																xAddressInfo.GetRegAbbreviation(0),
																deltaX,
																numberOfPointsInfo.Variable.GetRegAbbreviation(0),
																offsetX);

											//Y
											var yAbb = yAddressInfo.GetRegAbbreviation(0);
											// Y is worked out the same way as X, from its own
											// address but with the same count register.
											var nextYAbb = yAddressInfo.GetRegAbbreviation(1);
											var deltaY = GetAddressDelta(yAbb, nextYAbb);
											var offsetY = string.Empty;

											if ((yAddressInfo.MainAddress - deltaY) > 0)
											{
												offsetY = "+" + (yAddressInfo.MainAddress - deltaY);
											}
											else if ((yAddressInfo.MainAddress - deltaY) < 0)
											{
												offsetY += (yAddressInfo.MainAddress - deltaY);
											}

											yFrom = string.Format("{0}~{1}*{2}{3}",
																yAddressInfo.GetRegAbbreviation(0),
																deltaY,
																numberOfPointsInfo.Variable.GetRegAbbreviation(0),
																offsetY);

										}

										// The localized template receives the X text as {0} and
										// the Y text as {1}.
										return string.Format(StringParser.Parse("${res:FenviDor.Components.Parts.XYChartPart.XYAddressSetDescription}"), xFrom, yFrom);
									}
								}
							}
						}
					}
				}
			}

			return DependencyProperty.UnsetValue;
		}

		/// <summary>
		/// 取得两个地址缩写之间的地址差
		/// </summary>
		/// <param name="xAbb">The x abb.</param>
		/// <param name="nextXAbb">Next X abb.</param>
		/// <returns></returns>
		static int GetAddressDelta(string xAbb, string nextXAbb)
		{
			// Finds the first character at which the two abbreviations differ and parses the rest
			// of each as an integer; D100 and D102 differ at index 3, giving 2 - 0 = 2, while D109
			// and D110 differ at index 2, giving 10 - 9 = 1.
			try
			{
				int index;
				for (index = 0; index < xAbb.Length; index++)
				{
					if (!xAbb[index].Equals(nextXAbb[index]))
						break;
				}
				var oldOffsetStr = xAbb.Substring(index, xAbb.Length - index);
				var newOffsetStr = nextXAbb.Substring(index, nextXAbb.Length - index);

				return int.Parse(newOffsetStr) - int.Parse(oldOffsetStr);
			}
			catch (Exception)
			{
				// Any failure yields 0: identical strings leave empty suffixes that int.Parse
				// rejects, a shorter second string overruns its index, and non-numeric suffixes
				// fail to parse.
				return 0;
			}
		}

		/// <summary>
		/// Converts the back.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="targetTypes">The target types.</param>
		/// <param name="parameter">The parameter.</param>
		/// <param name="culture">The culture.</param>
		/// <returns></returns>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			// The description is one-way; a binding that tries to write back gets
			// NotSupportedException.
			throw new NotSupportedException();
		}

		#endregion
	}
}
