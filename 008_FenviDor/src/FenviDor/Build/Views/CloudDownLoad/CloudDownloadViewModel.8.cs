/*
 * Loads the cloud boxes when the screen activates and builds the box list, with state-two boxes
 * placed ahead of the rest. Boxes found in the recent-download cache file get their saved
 * passwords, and those needing HMI verification are checked against the server. Live selected and
 * invalid counts are then bound, and a search runs.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using ContinuousLinq;
using ContinuousLinq.Aggregates;
using Torvoto.Services;
using FenviDor.Hmi.FBox;
using FenviDor.Models;
using FenviDor.Utility;

#endregion

namespace FenviDor.Build.Views.CloudDownLoad
{
    public sealed partial class CloudDownloadViewModel : Screen

    {
        async Task OnActivate()
        {
            // The filtered sequence is lazy and is enumerated twice below, once for each state
            // group.
            var cloudBoxes = (await GetBoxesAsync()).Where(IsCloudBoxType);
            var boxes = new ObservableCollection<OptionalBoxInfo>();
            foreach (var box in cloudBoxes.Where(IsStateTwo))
            {
                // IsVerifyed stays null when no HMI check applies; false marks a box that needs
                // one and has not passed it.
                var optionalBoxInfo = new OptionalBoxInfo {Box = box, IsVerifyed = null};
                if (box.HmiVerify)
                    optionalBoxInfo.IsVerifyed = false;
                boxes.Add(optionalBoxInfo);
            }
            foreach (var box in cloudBoxes.Where(IsNotStateTwo))
            {
                var optionalBoxInfo = new OptionalBoxInfo {Box = box, IsVerifyed = null};
                if (box.HmiVerify)
                    optionalBoxInfo.IsVerifyed = false;
                boxes.Add(optionalBoxInfo);
            }
            allBoxes = boxes.AsReadOnly();
            Boxes = allBoxes;
            // cacheKey serves as the path of the recent-download cache file.
            if (File.Exists(cacheKey))
            {
                var recentDownloadBoxDtos = DataContractSerializerHelper.LoadDto<List<RecentDownloadBoxDto>>(cacheKey);
                // For example, cached serials A1 and B2 give ";A1;B2", and the filter below does a
                // substring test against it.
                string listSerialNumbers =
                    recentDownloadBoxDtos
                        .Aggregate(string.Empty,
                                   (current, recentDownloadBoxDto) =>
                                   current + ";" + recentDownloadBoxDto.SerialNumber);
                allRecentBoxes =
                    allBoxes.Where(
                        item => listSerialNumbers.Contains(item.Box.SerialNumber));
                foreach (var optionalBoxInfo in allRecentBoxes)
                {
                    optionalBoxInfo.Password =
                        recentDownloadBoxDtos.First(t => t.SerialNumber.Equals(optionalBoxInfo.Box.SerialNumber)).Password;
                }
                var optionalBoxInfos =
                    allRecentBoxes.Where(t => t.Box.HmiVerify).Select(CreatePasswordVerifyDto).ToList();
                if (optionalBoxInfos.Any())
                {
                    // Only boxes with HmiVerify are sent, and any state other than Success sets
                    // the flag to false.
                    var boxPwdResults = await VerifyPasswordsAsync(optionalBoxInfos);
                    foreach (var boxPwdResult in boxPwdResults)
                    {
                        allRecentBoxes.First(t => t.Box.SerialNumber == boxPwdResult.SerialNumber).IsVerifyed =
                            boxPwdResult.State == ServerPasswordCheckState.Success;
                    }
                    // CanGoToNext is refreshed because the verification flags it reads have just
                    // changed.
                    NotifyOfPropertyChange(() => CanGoToNext);
                }
                RecentBoxes = allRecentBoxes;
            }
            foreach (var module in SearchModel.Modules)
                module.PropertyChanged += OnModulePropertyChanged;
            SelectedCount = allBoxes.Where(t => t.IsSelected).
                                 ContinuousCount();
            // ContinuousCount keeps both counts live as the flags change; invalid means selected
            // with a failed or pending check.
            InvalidCount = allBoxes.Where(t => t.IsSelected && t.IsVerifyed == false).
                                    ContinuousCount();
            Search();
        }
    }
}
