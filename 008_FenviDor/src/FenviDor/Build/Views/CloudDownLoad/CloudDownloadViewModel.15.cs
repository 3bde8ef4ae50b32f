/*
 * Checks the passwords of boxes that require HMI verification against the server, stores each
 * result on the matching box entry, and then refreshes whether the user can go to the next step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using ContinuousLinq;
using FenviDor.Hmi.FBox;
using FenviDor.Models;
using Screen = Caliburn.Micro.Screen;

namespace FenviDor.Build.Views.CloudDownLoad
{
	public sealed partial class CloudDownloadViewModel : Screen
	{
		private async Task VerifyBoxPasswordsAsync(ReadOnlyContinuousCollection<OptionalBoxInfo> source)
		{
			// Only boxes with HmiVerify set are sent, and each password is sent as its
			// ComputeStringHash value together with the box's serial number.
			var verifyDtos = source.Where((OptionalBoxInfo t) => t.Box.HmiVerify).Select((OptionalBoxInfo t) => new ServerPasswordVerifyDto
			{
				Password = ComputeStringHash(t.Password),
				SerialNumber = t.Box.SerialNumber
			}).ToList();
			// If no box needs verification, there is no server call and no change notification.
			if (verifyDtos.Count <= 0)
			{
				return;
			}
			List<ServerPasswordCheckResultDto> results = await VerifyPasswordsAsync(verifyDtos);
			foreach (ServerPasswordCheckResultDto boxPwdResult in results)
			{
				// Each result is matched to a box by serial number, and IsVerifyed is true only
				// when the state is Success.
				source.First((OptionalBoxInfo t) => t.Box.SerialNumber == boxPwdResult.SerialNumber).IsVerifyed = boxPwdResult.State == ServerPasswordCheckState.Success;
			}
			// This is raised once, after all the flags are updated, so anything bound to
			// CanGoToNext re-reads it with the new results.
			NotifyOfPropertyChange(() => CanGoToNext);
		}
	}
}
