namespace FenviDor.Components.Parts.XYChartPart.Converter
{
	using System;
	using System.Globalization;
	using System.Linq;
	using System.Windows;
	using System.Windows.Data;
	using System.Text;
	using FenviDor.Services.Fs;
	using FenviDor.Models.HMI;
	using FenviDor.Hmi;
	using FenviDor.Hmi.Services;
	using System.Text.RegularExpressions;

	/// <summary>
	/// XY坐标轴系数据部分的描述转换器
	/// </summary>
	public class XYCoordinatesDescriptionConverter : IMultiValueConverter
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
			// No separate null check is needed, because the type tests reject both null and
			// DependencyProperty.UnsetValue.
			if (values != null && values.Count() == 4)
				if ((values[0] is bool) && (values[1] is AddressInfo) && (values[2] is AddressInfo) && (values[3] is IDataInfo))
				{
					var isSameSignalToMine = (bool)values[0];
					var xAddressInfo = (AddressInfo)values[1];
					var yAddressInfo = (AddressInfo)values[2];
					var numberOfPointsInfo = (IDataInfo)values[3];

					var strDescription = new StringBuilder();

					var isTagDevice = false;
					// With no current project the null-conditional chain yields a null id, so the
					// X address is treated as a plain register.
					var xPLCId = HmiServices.ProjectService.CurrentProject?.Services.DeviceService.GetPLCIdByDeviceId(xAddressInfo.DeviceId);
					if (xPLCId.HasValue)
					{
						isTagDevice = HmiServices.ProjectService.CurrentProject.Services.DeviceTagLibraryService.IsTagDevice(xPLCId.Value);
					}

					var isYTagDevice = false;
					// The Y flag is used only in the linked branches; unlinked Y values come from
					// the X address and follow the X flag.
					var yPLCId = HmiServices.ProjectService.CurrentProject?.Services.DeviceService.GetPLCIdByDeviceId(yAddressInfo.DeviceId);
					if (yPLCId.HasValue)
					{
						isYTagDevice = HmiServices.ProjectService.CurrentProject.Services.DeviceTagLibraryService.IsTagDevice(yPLCId.Value);
					}

					// A count type that is neither Constant nor Variable leaves the builder empty,
					// so an empty string is returned.
					if (numberOfPointsInfo.Type == NumberType.Constant)
					{
						if (!isSameSignalToMine)
						{
							// The constant is parsed on each loop test; a count of 2 prints points
							// 0 and 1, while a count of 5 prints points 0 to 2 and then "...".
							for (uint i = 0; (i < uint.Parse(numberOfPointsInfo.Constant)) && (i < 3); i++)
							{
								// Point i uses offset 2i for X and 2i+1 for Y, so point 1 reads
								// offsets 2 and 3.
								var xItem = xAddressInfo.GetRegAbbreviation((i * 2));

								if (isTagDevice)
								{
									// With an end index, the name is TagName followed by
									// MainAddress plus the offset, clamped to TagIndexEnd;
									// MainAddress 5, offset 4 and end 7 give TagName followed by
									// 7.
									if (xAddressInfo.TagIndexEnd > 0)
									{
										var index = xAddressInfo.MainAddress + i * 2;
										if (index > xAddressInfo.TagIndexEnd)
										{
											index = (uint)xAddressInfo.TagIndexEnd;
										}

										xItem = $"{xAddressInfo.TagName}{index}";
									}
									else
									{
										// Otherwise the last bracketed number in the tag name is
										// shifted by the offset, so Arr[3] at offset 2 becomes
										// Arr[5]; a name without one keeps the register
										// abbreviation.
										var matchCol = Regex.Matches(xAddressInfo.TagName, @"\[\d+\]");
										if (matchCol.Count > 0)
										{
											var str = matchCol[matchCol.Count - 1].Value;
											var indexText = str.Trim('[', ']');
											var genreratedStr = $"[{uint.Parse(indexText) + (i * 2)}]";

											xItem = xAddressInfo.TagName.Replace(str, genreratedStr);
										}
									}
								}	
								// The Y value of an unlinked point is read from the X address at
								// the next odd offset, and the X tag flag decides its naming.
								var yItem = xAddressInfo.GetRegAbbreviation((i * 2 + 1));

								if (isTagDevice)
								{
									if (xAddressInfo.TagIndexEnd > 0)
									{
										var index = xAddressInfo.MainAddress + (i * 2 + 1);
										if (index > xAddressInfo.TagIndexEnd)
										{
											index = (uint)xAddressInfo.TagIndexEnd;
										}

										yItem = $"{xAddressInfo.TagName}{index}";
									}
									else
									{
										var matchCol = Regex.Matches(xAddressInfo.TagName, @"\[\d+\]");
										if (matchCol.Count > 0)
										{
											var str = matchCol[matchCol.Count - 1].Value;
											var indexText = str.Trim('[', ']');
											var genreratedStr = $"[{uint.Parse(indexText) + (i * 2 + 1)}]";

											yItem = xAddressInfo.TagName.Replace(str, genreratedStr);
										}
									}
								}
								// AppendLine ends each point with a newline, so any "..." appears
								// on its own line after the third point.
								strDescription.AppendLine(string.Format("X{0}：{1}　Y{2}：{3}", i, xItem, i, yItem));
							}
							// Only counts above three get the ellipsis; exactly three points print
							// none.
							if (uint.Parse(numberOfPointsInfo.Constant) > 3)
								strDescription.Append("...");
						}
						else
						{
							// Linked: point j reads offset j on both addresses, each with its own
							// tag flag.
							for (uint j = 0; (j < uint.Parse(numberOfPointsInfo.Constant)) && (j < 3); j++)
							{
								var xItem = xAddressInfo.GetRegAbbreviation(j);
								if (isTagDevice)
								{
									if (xAddressInfo.TagIndexEnd > 0)
									{
										var index = xAddressInfo.MainAddress + j;
										if (index > xAddressInfo.TagIndexEnd)
										{
											index = (uint)xAddressInfo.TagIndexEnd;
										}

										xItem = $"{xAddressInfo.TagName}{index}";
									}
									else
									{
										var matchCol = Regex.Matches(xAddressInfo.TagName, @"\[\d+\]");
										if (matchCol.Count > 0)
										{
											var str = matchCol[matchCol.Count - 1].Value;
											var indexText = str.Trim('[', ']');
											var genreratedStr = $"[{uint.Parse(indexText) + j}]";

											xItem = xAddressInfo.TagName.Replace(str, genreratedStr);
										}
									}
								}

								var yItem = yAddressInfo.GetRegAbbreviation(j);
								if (isYTagDevice)
								{
									if (yAddressInfo.TagIndexEnd > 0)
									{
										var index = yAddressInfo.MainAddress + j;
										if (index > yAddressInfo.TagIndexEnd)
										{
											index = (uint)yAddressInfo.TagIndexEnd;
										}

										yItem = $"{yAddressInfo.TagName}{index}";
									}
									else
									{
										var matchCol = Regex.Matches(yAddressInfo.TagName, @"\[\d+\]");
										if (matchCol.Count > 0)
										{
											var str = matchCol[matchCol.Count - 1].Value;
											var indexText = str.Trim('[', ']');
											var genreratedStr = $"[{uint.Parse(indexText) + j}]";

											yItem = yAddressInfo.TagName.Replace(str, genreratedStr);
										}
									}
								}
								strDescription.AppendLine(string.Format("X{0}：{1}　Y{2}：{3}", j, xItem, j, yItem));
							}
							if (uint.Parse(numberOfPointsInfo.Constant) > 3)
								strDescription.Append("...");
						}
					}
					else if (numberOfPointsInfo.Type == NumberType.Variable)
					{
						if (!isSameSignalToMine)
						{
							// The variable count's value is not read here, so three points are
							// always listed and "..." always follows.
							for (uint i = 0; i < 3; i++)
							{
								var xItem = xAddressInfo.GetRegAbbreviation(i * 2);
								if (isTagDevice)
								{
									if (xAddressInfo.TagIndexEnd > 0)
									{
										var index = xAddressInfo.MainAddress + i * 2;
										if (index > xAddressInfo.TagIndexEnd)
										{
											index = (uint)xAddressInfo.TagIndexEnd;
										}

										xItem = $"{xAddressInfo.TagName}{index}";
									}
									else
									{
										var matchCol = Regex.Matches(xAddressInfo.TagName, @"\[\d+\]");
										if (matchCol.Count > 0)
										{
											var str = matchCol[matchCol.Count - 1].Value;
											var indexText = str.Trim('[', ']');
											var genreratedStr = $"[{uint.Parse(indexText) + (i * 2)}]";

											xItem = xAddressInfo.TagName.Replace(str, genreratedStr);
										}
									}
								}
								var yItem = xAddressInfo.GetRegAbbreviation((i * 2 + 1));
								if (isTagDevice)
								{
									if (xAddressInfo.TagIndexEnd > 0)
									{
										var index = xAddressInfo.MainAddress + (i * 2 + 1);
										if (index > xAddressInfo.TagIndexEnd)
										{
											index = (uint)xAddressInfo.TagIndexEnd;
										}

										yItem = $"{xAddressInfo.TagName}{index}";
									}
									else
									{
										var matchCol = Regex.Matches(xAddressInfo.TagName, @"\[\d+\]");
										if (matchCol.Count > 0)
										{
											var str = matchCol[matchCol.Count - 1].Value;
											var indexText = str.Trim('[', ']');
											var genreratedStr = $"[{uint.Parse(indexText) + (i * 2 + 1)}]";

											yItem = xAddressInfo.TagName.Replace(str, genreratedStr);
										}
									}
								}
								strDescription.AppendLine(string.Format("X{0}：{1}　Y{2}：{3}", i, xItem, i, yItem));
							}
							strDescription.Append("...");
						}
						else
						{
							for (uint j = 0; (j < 3); j++)
							{
								var xItem = xAddressInfo.GetRegAbbreviation(j);
								// Only this branch also requires both brackets in the tag name
								// before applying tag naming to X.
								if (isTagDevice && xAddressInfo.TagName.Contains("[") && xAddressInfo.TagName.Contains("]"))
								{
									if (xAddressInfo.TagIndexEnd > 0)
									{
										var index = xAddressInfo.MainAddress + j;
										if (index > xAddressInfo.TagIndexEnd)
										{
											index = (uint)xAddressInfo.TagIndexEnd;
										}

										xItem = $"{xAddressInfo.TagName}{index}";
									}
									else
									{
										var matchCol = Regex.Matches(xAddressInfo.TagName, @"\[\d+\]");
										if (matchCol.Count > 0)
										{
											var str = matchCol[matchCol.Count - 1].Value;
											var indexText = str.Trim('[', ']');
											var genreratedStr = $"[{uint.Parse(indexText) + j}]";

											xItem = xAddressInfo.TagName.Replace(str, genreratedStr);
										}
									}
								}

								var yItem = yAddressInfo.GetRegAbbreviation(j);
								if (isYTagDevice)
								{
									if (yAddressInfo.TagIndexEnd > 0)
									{
										var index = yAddressInfo.MainAddress + j;
										if (index > yAddressInfo.TagIndexEnd)
										{
											index = (uint)yAddressInfo.TagIndexEnd;
										}

										yItem = $"{yAddressInfo.TagName}{index}";
									}
									else
									{
										var matchCol = Regex.Matches(yAddressInfo.TagName, @"\[\d+\]");
										if (matchCol.Count > 0)
										{
											var str = matchCol[matchCol.Count - 1].Value;
											var indexText = str.Trim('[', ']');
											var genreratedStr = $"[{uint.Parse(indexText) + j}]";

											yItem = yAddressInfo.TagName.Replace(str, genreratedStr);
										}
									}
								}
								strDescription.AppendLine(string.Format("X{0}：{1}　Y{2}：{3}", j, xItem, j, yItem));
							}
							strDescription.Append("...");

						}
					}
					// The text ends with a newline unless "..." was appended last.
					return strDescription.ToString();
				}

			return DependencyProperty.UnsetValue;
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
			// The preview is one-way; writing back throws NotSupportedException.
			throw new NotSupportedException();
		}

		#endregion
	}
}
