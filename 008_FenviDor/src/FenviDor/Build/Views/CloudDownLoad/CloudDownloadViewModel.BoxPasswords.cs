/*
 * Sets and verifies passwords for boxes in the list of whichever tab is active, either the full
 * list or the recent list. One path asks for a single password and applies it to every ticked box,
 * and the other re-checks the password already entered on the focused item. Both hex-encode the
 * password and send it with each serial number for a server check. Each box's IsVerifyed flag is
 * then set from the check result, and CanGoToNext is re-raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using FenviDor.Build.Services;
using FenviDor.Hmi.FBox;
using FenviDor.Models;
using FenviDor.View;
using ICSharpCode.SharpDevelop.Gui;
using Torvoto.Infrastructure;
using IoC = Torvoto.Infrastructure.IoC;
using FenviDor.Hmi.Models;
using FenviDor.Models;

namespace FenviDor.Build.Views.CloudDownLoad
{
    public sealed partial class CloudDownloadViewModel : Screen
    {
        private async Task SetPasswordOfSelectedBoxes()
        {
            var setPasswordView = new SetPasswordViewModel();
            var result = IoC.Resolve<IWindowManager>().ShowDialog(setPasswordView,
                settings: WindowManagerSettings.DefaultShowDialogSettings);

            // ShowDialog returns a nullable bool, so a cancelled or closed dialog (false or null)
            // exits before any box is changed.
            if (result != true) return;

            var passWords = new List<ServerPasswordVerifyDto>();

            var selectedBoxes = IsCurrentTabAllList ? Boxes : RecentBoxes;

            foreach (var info in selectedBoxes.Where(x => x.IsSelected))
            {
                // The item keeps the plain password, and only the request carries the hex form.
                info.Password = setPasswordView.Password;

                passWords.Add(new ServerPasswordVerifyDto
                {
                    Password = ToHexString(setPasswordView.Password),
                    SerialNumber = info.Box.SerialNumber
                });
            }

            var passWordCheckResults = await CheckPasswordsAsync(passWords);

            foreach (var boxPwdResult in passWordCheckResults)
            {
                // First throws if a returned serial matches no box in this list. Boxes without a
                // result keep their previous flag.
                selectedBoxes.First(b => b.Box.SerialNumber.Equals(boxPwdResult.SerialNumber)).IsVerifyed =
                    (boxPwdResult.State == ServerPasswordCheckState.Success);
            }

            // Verification flags feed CanGoToNext, so the binding must be told to re-query it.
            NotifyOfPropertyChange(() => CanGoToNext);
        }

        private async Task SetPasswordOfCurrentTab()
        {
            var item = IsCurrentTabAllList ? SelectedItem : SelectedRecent;

            var list = new List<ServerPasswordVerifyDto>
            {
                new ServerPasswordVerifyDto
                {
                    // No dialog is shown here, so the item must already hold a password.
                    Password = ToHexString(item.Password),
                    SerialNumber = item.Box.SerialNumber
                }
            };

            var results = await CheckPasswordsAsync(list);
            // Reads only the first result, so the check must return at least one entry.
            item.IsVerifyed = (results[0].State == ServerPasswordCheckState.Success);

            NotifyOfPropertyChange(() => CanGoToNext);
        }
    }
}
