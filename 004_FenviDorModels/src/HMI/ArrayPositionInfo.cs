/*
 * Builds a CSLA name-value list of tag expressions with " + 1" added to one array index at a time.
 * Fetch wraps the tag name, index and device id in ArrayPositionInfo and hands it to DataPortal,
 * which calls DataPortal_Fetch. That method first adds "[index]" to the name when the device's
 * variable tag has End greater than Start. It then walks the dot-separated segments from last to
 * first, and for each bracket group at the segment's end it adds one list entry per index,
 * numbered 0, 1, 2 and so on. Any exception is swallowed, so the list keeps whatever entries were
 * added before the failure.
 */
using System;
using Csla;
using System.Text.RegularExpressions;
using FenviDor.Hmi.Services;
using FenviDor.Hmi;

namespace FenviDor.Models.HMI
{
	public class ArrayPositionInfo
	{
		private string _tagName;
		private uint _index;
		private Guid? _deviceId;

		public string TagName
		{
			get
			{
				return _tagName;
			}

			set
			{
				_tagName = value;
			}
		}

		public uint Index
		{
			get
			{
				return _index;
			}

			set
			{
				_index = value;
			}
		}

		public Guid? DeviceId
		{
			get
			{
				return _deviceId;
			}

			set
			{
				_deviceId = value;
			}
		}

		public ArrayPositionInfo(string tagName, uint index, Guid? deviceId)
		{
			_tagName = tagName;
			_index = index;
			_deviceId = deviceId;
		}
	}

	public class ArrayPositionCollection : NameValueListBase<int, string>
	{
		private ArrayPositionCollection()
		{ }

		public static ArrayPositionCollection Fetch(string tagName, uint index, Guid? deviceId)
		{
			return DataPortal.Fetch<ArrayPositionCollection>(new ArrayPositionInfo(tagName, index, deviceId));
		}

		private void DataPortal_Fetch(ArrayPositionInfo info)
		{
			try
			{
				if (!string.IsNullOrEmpty(info.TagName))
				{
					if (info.DeviceId != null)
					{
						var tagInfo = HmiServices.ProjectService.CurrentProject?.Services.VariableTagLibraryService.GetVariableTagByName(info.TagName, info.DeviceId.Value);
						if (tagInfo != null)
						{
							if (tagInfo.End > tagInfo.Start)
							{
								// This changes info.TagName itself, so every later split sees the
								// name with the index added.
								info.TagName = $"{info.TagName}[{info.Index}]";
							}
						}
					}
					if (info.TagName.Split('.').Length != 0)
					{
						var names = info.TagName.Split('.');
						int index = 0;
						for (int i = names.Length - 1; i >= 0; i--)
						{
							Regex reg = new Regex(@"\[(\d+:)*\d+\]");
							MatchCollection mc = reg.Matches(names[i]);
							int length = names[i].Length;
							if (mc.Count > 0)
							{
								int sum = 0;
								for (int j = mc.Count - 1; j >= 0; j--)
								{
									// Only bracket groups that form an unbroken run at the end of
									// the segment count, checked right to left: in "A[1][2]" both
									// qualify, but in "X[1]Y" the group is skipped because 5 ≠ 1 +
									// 3.
									if (length - sum == mc[j].Index + mc[j].Length)
									{
										sum += mc[j].Length;
										// The segments are split again from the unchanged TagName,
										// so each entry carries exactly one increment.
										var incrementedNames = info.TagName.Split('.');
										// For "A[2].B[1:3]", the entries are 0 "A[2].B[1:3 + 1]",
										// 1 "A[2].B[1 + 1:3]" and 2 "A[2 + 1].B[1:3]": the last
										// segment comes first, and its last index comes first.
										if (mc[j].Value.Contains(":"))
										{
											var tagnames = incrementedNames[i].Remove(mc[j].Index);
											var surplusStr = incrementedNames[i].Substring(mc[j].Index + mc[j].Length);

											var indexs = mc[j].Value.Substring(1, mc[j].Length - 2);
											for (int k = indexs.Split(':').Length - 1; k >= 0; k--)
											{
												var indexSplits = indexs.Split(':');
												indexSplits[k] = indexSplits[k] + " + 1";

												incrementedNames[i] = $"{tagnames}[{string.Join(":", indexSplits)}]{surplusStr}";
												Items.Add(new NameValuePair(index, string.Join(".", incrementedNames)));
												++index;
											}
										}
										else
										{
											incrementedNames[i] = incrementedNames[i].Insert(mc[j].Index + mc[j].Length - 1, " + 1");
											Items.Add(new NameValuePair(index, string.Join(".", incrementedNames)));
											++index;
										}
									}
								}
							}
						}
					}
				}
			}
			catch (Exception)
			{ }
		}
	}
}
