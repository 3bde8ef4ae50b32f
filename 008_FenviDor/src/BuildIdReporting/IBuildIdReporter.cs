/*
 * Contract for reporting build ids per picture and for awaiting them through callbacks.
 */
using System;
using Torvoto.Annotations;

namespace BuildIdReporting
{
	internal interface IBuildIdReporter
	{
		void SetBuildIdWhenReady([NotNull] PictureInfo pictureInfo, [NotNull] Action<uint> callback);

		void ReportBuildId([NotNull] PictureInfo pictureInfo, uint buildId);

		void Freeze();
	}
}
