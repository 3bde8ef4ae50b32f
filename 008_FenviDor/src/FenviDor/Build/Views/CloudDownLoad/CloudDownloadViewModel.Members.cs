using System.Collections.Generic;
using System.Threading.Tasks;
using Caliburn.Micro;
using FenviDor.Hmi.FBox;
using FenviDor.HMIWizard.Configurations;

namespace FenviDor.Build.Views.CloudDownLoad
{
    /// <summary>
    /// Members the other halves of the view model call.
    /// </summary>
    public sealed partial class CloudDownloadViewModel : Screen
    {
        /// <summary>
        /// Only models whose catalogue entry supports the cloud are offered in the model filter.
        /// </summary>
        private static bool IsCloudSupported(HMIConfig config)
        {
            return config.IsSupportCloud;
        }

        /// <summary>
        /// md5List is what the server answered to the file check (LoadMd5ListAsync): the files it
        /// does not hold yet. Null means the check did not finish, so nothing goes on; otherwise
        /// those files are uploaded and the result says whether every upload succeeded.
        /// </summary>
        private async Task<bool> VerifyMd5ListAsync(List<string> md5List)
        {
            if (md5List == null)
            {
                return false;
            }
            return await InnerUploadAsync(md5List);
        }

        private sealed class DelegateCache
        {
            /// <summary>
            /// The box filters of Init: the boxes a cloud download can go to, online boxes first.
            /// </summary>
            internal static class Converters2
            {
                /// <summary>
                /// A box whose product id names an HMI of the catalogue (InitBoxes fills HmiModel).
                /// </summary>
                internal static bool HasCloudBoxType(Box box)
                {
                    return !string.IsNullOrEmpty(box.HmiModel);
                }

                internal static bool HasSpecifiedState(Box box)
                {
                    return box.State == BoxState.UseageOnline;
                }

                internal static bool HasOtherState(Box box)
                {
                    return box.State != BoxState.UseageOnline;
                }
            }
        }
    }
}
