/*
 * Part of a download view model that loads download settings, filters the box lists and resets the
 * search. CheckRecently reads settings from the snapshot file when it exists, otherwise uses
 * defaults. Search rebuilds Boxes and RecentBoxes from the unfiltered sources using the criteria
 * in SearchModel. Reset changes SearchModel and then calls Search, because editing the criteria
 * does not refilter the lists by itself.
 */
using System;
using System.IO;
using System.Linq;
using Caliburn.Micro;
using ContinuousLinq;
using FenviDor.Utility;
using ICSharpCode.SharpDevelop;

namespace FenviDor.Build.Views.CloudDownLoad {
    public sealed partial class CloudDownloadViewModel : Screen {
        private void CheckRecently() {
            DownloadProjectSettingsDto settings;
            if (!File.Exists(DownloadProjectSettingsInfo.SnapSettings)) {
                DownloadSettingsInfo = new DownloadProjectSettingsInfo();
            }
            else {
                // The loaded DTO is wrapped in a new DownloadProjectSettingsInfo, which replaces
                // any earlier instance.
                settings = DataContractSerializerHelper.LoadDto<DownloadProjectSettingsDto>(DownloadProjectSettingsInfo.SnapSettings);
                DownloadSettingsInfo = new DownloadProjectSettingsInfo(settings);
            }

            var d = DownloadSettingsInfo;
            // The revision goes up on every call, so a loaded revision of 4 becomes 5.
            d.BuildRevision = d.BuildRevision + 1;
        }

        public void Search() {
            // Checked module contents are joined with no separator, for example "AB" and "CD"
            // become "ABCD".
            var search = new {
                moduleDesc = SearchModel.Modules.Where(module => module.IsChecked).Aggregate(string.Empty, (str, modle) => str + modle.Content)
            };
            // Each search restarts from allBoxes and allBoxesView, so filters never stack across
            // calls. A null source stays null through the filters.
            Boxes = allBoxes;
            RecentBoxes = allBoxesView;
            if (!(String.IsNullOrEmpty(SearchModel.Name))) {
                // The Contains check is case-sensitive and looks for a substring of Alias, not an
                // exact match.
                Boxes = Boxes?.Where(t => t.Box.Alias.Contains(SearchModel.Name));
                RecentBoxes = RecentBoxes?.Where(t => t.Box.Alias.Contains(SearchModel.Name));
            }
            if (!(String.IsNullOrEmpty(SearchModel.SerialNumber))) {
                Boxes = Boxes?.Where(t => t.Box.SerialNumber.Contains(SearchModel.SerialNumber));
                RecentBoxes = RecentBoxes?.Where(t => t.Box.SerialNumber.Contains(SearchModel.SerialNumber));
            }
            // If no module is checked, or the joined text contains the localized "All" label, the
            // module filter is skipped.
            if (String.IsNullOrEmpty(search.moduleDesc) || search.moduleDesc.Contains(SD.StringParser.Parse("${res:CloudDownLoad_All}"))) {
                return;
            }
            // Boxes with an empty HmiModel are dropped, and a box is kept only when its HmiModel
            // appears somewhere in the joined module string.
            Boxes = Boxes?.Where(t => !String.IsNullOrEmpty(t.Box.HmiModel)).Where(t => search.moduleDesc.Contains(t.Box.HmiModel));
            RecentBoxes = RecentBoxes?.Where(t => !String.IsNullOrEmpty(t.Box.HmiModel)).Where(t => search.moduleDesc.Contains(t.Box.HmiModel));
        }

        public void Reset() {
            SearchModel.Name = string.Empty;
            SearchModel.SerialNumber = string.Empty;
            foreach (var module in SearchModel.Modules) {
                // Modules whose content contains instanceLabel, ignoring case, stay checked; the rest
                // are cleared.
                if (!String.IsNullOrEmpty(instanceLabel) && module.Content.ToLower().Contains(instanceLabel.ToLower())) {
                    module.IsChecked = true;
                    continue;
                }
                module.IsChecked = false;
            }
            // Runs the search again so the lists match the cleared criteria.
            Search();
        }

        public override object GetView(object context = null) {
            return new CloudDownloadView();
        }

        /// <summary>
        /// All five clear flags take the single ClearAll value.
        /// </summary>
        public void CheckClearSettings() {
            DownloadSettingsInfo.ClearUser = ClearAll;
            DownloadSettingsInfo.ClearDataStore = ClearAll;
            DownloadSettingsInfo.ClearRecipe = ClearAll;
            DownloadSettingsInfo.ClearRw = ClearAll;
            DownloadSettingsInfo.ClearSamplingAndAlarming = ClearAll;
        }
    }
}
