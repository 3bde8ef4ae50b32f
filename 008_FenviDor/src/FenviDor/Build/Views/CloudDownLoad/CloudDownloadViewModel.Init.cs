/*
 * Builds the list of selectable cloud boxes for the download screen. It loads boxes, keeps those
 * with a cloud box type, and wraps them, with boxes in the specified state placed before the rest.
 * If a recent-downloads file exists, matching boxes get their saved passwords, those needing HMI
 * verification are checked against the server, and the matches become RecentBoxes. Finally it
 * hooks module change events, sets live counts of selected and invalid boxes, and runs the search.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using ContinuousLinq;
using ContinuousLinq.Aggregates;
using Torvoto.Obdetor.Commons;
using FenviDor.Build.Services;
using FenviDor.Hmi.FBox;
using FenviDor.Utility;

namespace FenviDor.Build.Views.CloudDownLoad
{
    /// <summary>
    /// 云端下载的主视图模型
    /// </summary>
    public sealed partial class CloudDownloadViewModel : Screen
    {
        public async Task Init()
        {
            List<Box> boxes = await LoadBoxesAsync();
            var cloudBoxes = boxes.ToArray().Where(DelegateCache.Converters2.HasCloudBoxType);
            var optionalBoxes = new ObservableCollection<OptionalBoxInfo>();
            foreach (var o in cloudBoxes.Where(DelegateCache.Converters2.HasSpecifiedState))
            {
                // IsVerifyed stays null for boxes without HMI verification; false marks a box that
                // needs verification but has not passed it yet.
                var t = new OptionalBoxInfo { Box = o, IsVerifyed = null };
                if (o.HmiVerify)
                {
                    t.IsVerifyed = false;
                }
                optionalBoxes.Add(t);
            }
            foreach (var o in cloudBoxes.Where(DelegateCache.Converters2.HasOtherState))
            {
                var t = new OptionalBoxInfo { Box = o, IsVerifyed = null };
                if (o.HmiVerify)
                {
                    t.IsVerifyed = false;
                }
                optionalBoxes.Add(t);
            }
            allBoxes = optionalBoxes.AsReadOnly();
            Boxes = allBoxes;
            if (File.Exists(recentBoxesPath))
            {
                var recentBoxes = DataContractSerializerHelper.LoadDto<List<RecentDownloadBoxDto>>(recentBoxesPath);
                // Serial numbers are joined into one string, so a box matches when its serial
                // number occurs anywhere in that string: "A1" and "B2" give "A1B2".
                var listSerialNumbers = recentBoxes.Aggregate(string.Empty, (a, b) => a + b.SerialNumber);
                // allBoxesView is a lazy query, filtered again each time it is enumerated below.
                allBoxesView = allBoxes.Where(item => listSerialNumbers.Contains(item.Box.SerialNumber));
                foreach (var optionalBoxInfo in allBoxesView)
                {
                    var boxInfo = optionalBoxInfo;
                    optionalBoxInfo.Password =
                        recentBoxes.First(a => a.SerialNumber.Equals(boxInfo.Box.SerialNumber)).Password;
                }
                var serverPasswordVerifyDtos = allBoxesView.Where(t => t.Box.HmiVerify).Select(CreateVerifyDto).ToList();
                if (serverPasswordVerifyDtos.Any())
                {
                    var boxesPwdResult = await CheckPasswordsAsync(serverPasswordVerifyDtos);
                    foreach (var boxPwdResult in boxesPwdResult)
                    {
                        // Only a Success state sets true; any other result leaves the box at
                        // false, which counts toward InvalidCount.
                        allBoxesView.First(t => t.Box.SerialNumber == boxPwdResult.SerialNumber).IsVerifyed =(boxPwdResult.State == ServerPasswordCheckState.Success);
                    }
                    // Raised so the view re-reads CanGoToNext after the verification states
                    // change.
                    NotifyOfPropertyChange(() => CanGoToNext);
                }
                RecentBoxes = allBoxesView;
            }
            foreach (var moduleInfo in this.SearchModel.Modules)
            {
                moduleInfo.PropertyChanged += OnSearchModulesPropertyChanged;
            }
            // ContinuousCount keeps these counts live as IsSelected and IsVerifyed change, instead
            // of computing them once.
            SelectedCount = allBoxes.Where(t => t.IsSelected).ContinuousCount();
            InvalidCount = allBoxes.Where(t => t.IsSelected && t.IsVerifyed==false).ContinuousCount();
            Search();
        }
    }
}
