/*
 * Verifies cloud box login passwords with the server and refreshes whether the view can move on.
 * One path asks for a new password in a dialog, applies it to every LAN box in the active list,
 * and sends hashed copies for checking. The other checks the stored password of the selected box
 * only. Both set each box's IsVerifyed from the returned state, then raise CanGoToNext.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using Csla;
using Csla.Rules.CommonRules;
using Torvoto.Obdetor.Commons;
using Torvoto.Infrastructure;
using FenviDor.Build.Common;
using FenviDor.Hmi.FBox;
using FenviDor.Models;
using FenviDor.Services;
using FenviDor.View;
using DataContractJsonSerializer = System.Runtime.Serialization.Json.DataContractJsonSerializer;
using IoC = Torvoto.Infrastructure.IoC;
using ContinuousLinq;
using Caliburn.Micro;
#endregion

namespace FenviDor.Build.Views.CloudDownLoad
{
  public sealed partial class CloudDownloadViewModel : Screen
  {
    private async System.Threading.Tasks.Task UpdatePasswordsStateAsync()
    {
      SetPasswordViewModel setPasswordViewModel = new SetPasswordViewModel();
      // Nothing changes unless the dialog returns true; cancelling leaves every password as it
      // was.
      if (IoC.Resolve<IWindowManager>().ShowDialog(setPasswordViewModel, null, WindowManagerSettings.DefaultShowDialogSettings) == true)
      {
        List<ServerPasswordVerifyDto> serverPasswords = new List<ServerPasswordVerifyDto>();
        // The active tab decides which collection is updated, and results are matched against that
        // same collection.
        var boxes = IsCurrentTabAllList ? Boxes : RecentBoxes;
        foreach (var box in boxes.Where(x => x.IsLanBox))
        {
          box.Password = setPasswordViewModel.Password;
          // The server gets only a hash of the password; the plain text stays on the box model.
          serverPasswords.Add(new ServerPasswordVerifyDto
          {
            Password = ComputeStringHash(setPasswordViewModel.Password),
            SerialNumber = box.Box.SerialNumber
          });
        }
        var result = await VerifyPasswordsAsync(serverPasswords);
        foreach (var boxPwdResult in result)
        {
          // First throws if a returned serial number is not in the list, and boxes missing from
          // the result keep their previous state.
          boxes.First(box => box.Box.SerialNumber == boxPwdResult.SerialNumber).IsVerifyed = boxPwdResult.State == ServerPasswordCheckState.Success;
        }
        NotifyOfPropertyChange(() => CanGoToNext);
      }
    }

    /// <summary>
    /// 校验云盒子登录密码
    /// </summary>
    private async System.Threading.Tasks.Task UpdateBoxPasswordStateAsync()
    {
      var serverPasswords = new List<ServerPasswordVerifyDto>();
      var box = IsCurrentTabAllList ? SelectedItem : SelectedRecent;
      serverPasswords.Add(new ServerPasswordVerifyDto
      {
        Password = ComputeStringHash(box.Password),
        SerialNumber = box.Box.SerialNumber
      });
      var result = await VerifyPasswordsAsync(serverPasswords);
      // Only one entry is sent, so the first result is taken as this box's answer.
      box.IsVerifyed = result[0].State == ServerPasswordCheckState.Success;
      NotifyOfPropertyChange(() => CanGoToNext);
    }
  }
}
