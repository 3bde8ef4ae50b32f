/*
 * Sends the passwords of boxes that require HMI verification to the server and marks each box
 * verified from the result, then tells the view to re-read CanGoToNext.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Timers;

using Caliburn.Micro;
using ContinuousLinq;

using Torvoto.Core;
using FenviDor.Build.Common;
using FenviDor.Hmi;
using FenviDor.Hmi.FBox;
using FenviDor.Models;

using Timer = System.Timers.Timer;

namespace FenviDor.Build.Views.CloudDownLoad
{
    /// <summary>
    /// 云端下载模块，命令虚机
    /// </summary>
    public sealed partial class CloudDownloadViewModel : Screen
    {
        private async Task GetVerifyResult(ReadOnlyContinuousCollection<OptionalBoxInfo> source)
        {
            var verifySource = source.Where(t => t.Box.HmiVerify);
            // Each password goes out hex-encoded, paired with its box serial number.
            var dtoList = verifySource.Select(t => new ServerPasswordVerifyDto { Password = this.ToHexString(t.Password), SerialNumber = t.Box.SerialNumber }).ToList();

            // With no box needing verification, the server isn't called and nothing is notified.
            if (dtoList.Count > 0)
            {
                var check = await this.CheckPasswordsAsync(dtoList);
                foreach (var boxPwdResult in check)
                {
                    // Results match boxes by serial number, and any state other than Success marks
                    // the box unverified.
                    source.First(t => t.Box.SerialNumber == boxPwdResult.SerialNumber).IsVerifyed = boxPwdResult.State == ServerPasswordCheckState.Success;
                }

                this.NotifyOfPropertyChange(() => CanGoToNext);
            }
        }
    }
}
