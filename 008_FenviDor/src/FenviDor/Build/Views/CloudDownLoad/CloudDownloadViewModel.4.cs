/*
 * Loads the download settings, filters the box lists by search criteria and fans one "clear all"
 * flag out to the individual clear options. Search always starts again from allBoxes and
 * allRecentBoxes, so filters from earlier searches do not build on each other. Reset clears the
 * criteria and then calls Search.
 */
#region
using Caliburn.Micro;
using ContinuousLinq;
using FenviDor.Hmi.FBox;
using FenviDor.Utility;
using ICSharpCode.SharpDevelop;
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
#endregion

namespace FenviDor.Build.Views.CloudDownLoad
{
 public sealed partial class CloudDownloadViewModel : Screen
 {
	private void LoadDownloadSettings()
	{
   // Without a snapshot file, default settings are used. Either way, Usage goes up by one on each
   // load.
   if (!File.Exists(DownloadProjectSettingsInfo.SnapSettings))
   {
	DownloadSettingsInfo = new DownloadProjectSettingsInfo();
   }
   else
   {
	var po = FenviDor.Utility.DataContractSerializerHelper.LoadDto<DownloadProjectSettingsDto>(DownloadProjectSettingsInfo.SnapSettings);
	DownloadSettingsInfo = new DownloadProjectSettingsInfo(po);
   }
   ++DownloadSettingsInfo.Usage;
	}

	public void Search()
	{
   // Joins the descriptions of the selected modules with commas and skips the entry whose Desc is
   // the unparsed "All" resource key. For example, selecting A and B gives "A,B".
   var moduleDesc = SearchModel.Modules.Where(x => x.IsSelected).Aggregate(string.Empty, (current, next) => (current + ("${res:CloudDownLoad_All}" == next.Desc
	? string.Empty
	: $"{(string.IsNullOrEmpty(current) ? string.Empty : ",")}{next.Desc}")));
   Boxes = allBoxes;
   RecentBoxes = allRecentBoxes;
   if (!string.IsNullOrEmpty(SearchModel.Name))
   {
	Boxes = Boxes?.Where(t => t.Box.Alias.Contains(SearchModel.Name));
	RecentBoxes = RecentBoxes?.Where(t => t.Box.Alias.Contains(SearchModel.Name));
   }
   if (!string.IsNullOrEmpty(SearchModel.SerialNumber))
   {
	Boxes = Boxes?.Where(t => t.Box.SerialNumber.Contains(SearchModel.SerialNumber));
	RecentBoxes = RecentBoxes?.Where(t => t.Box.SerialNumber.Contains(SearchModel.SerialNumber));
   }
   // Skips module filtering when nothing is selected or when the joined text contains the parsed
   // "All" label.
   if (string.IsNullOrEmpty(moduleDesc) || moduleDesc.Contains(SD.StringParser.Parse("${res:CloudDownLoad_All}")))
   {
	return;
   }
   // Matches by substring: a box passes if its non-empty HmiModel appears anywhere in the joined
   // text.
   Boxes = Boxes?.Where(t => !string.IsNullOrEmpty(t.Box.HmiModel)).Where(t => moduleDesc.Contains(t.Box.HmiModel));
   RecentBoxes = RecentBoxes?.Where(t => !string.IsNullOrEmpty(t.Box.HmiModel)).Where(t => moduleDesc.Contains(t.Box.HmiModel));
	}

	public void Reset()
	{
   SearchModel.Name = string.Empty;
   SearchModel.SerialNumber = string.Empty;
   foreach (var item in SearchModel.Modules)
   {
	// Selects only the modules whose Desc contains allModulesLabel, ignoring case. If the label is
	// empty, none are selected.
	item.IsSelected = !string.IsNullOrEmpty(allModulesLabel) && item.Desc.ToLower().Contains(allModulesLabel.ToLower());
   }

   Search();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override object GetView(object context = null)
	{
   return new CloudDownloadView();
	}

	public void CheckClearSettings()
	{
   DownloadSettingsInfo.ClearUser = ClearAll;
   DownloadSettingsInfo.ClearDataStore = ClearAll;
   DownloadSettingsInfo.ClearRecipe = ClearAll;
   DownloadSettingsInfo.ClearRw = ClearAll;
   DownloadSettingsInfo.ClearSampling = ClearAll;
	}
 }
}
