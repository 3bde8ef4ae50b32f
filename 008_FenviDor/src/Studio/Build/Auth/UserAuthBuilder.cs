/*
 * Builds the user-authority segment from the project settings' UserAuthorities by handing them,
 * with the context, to a shared segment builder.
 */
using Torvoto.Annotations;
using FenviDor.Build.Common.Structs;
using System;

namespace Studio.Build.Auth
{
	internal class UserAuthBuilder
	{
		[NotNull]
		public UserAuthSeg Build([NotNull] BuildContexts.BuildContext buildContext)
		{
			if (buildContext == null)
			{
				throw new ArgumentNullException("buildContext");
			}
			// The cast throws InvalidCastException if another segment type comes back.
			return (UserAuthSeg)UserAuthBuilders.UserAuthSegmentBuilder.BuildUserAuthSegment(buildContext.Services.GetProjectSettings().UserAuthorities, buildContext);
		}
	}
}
