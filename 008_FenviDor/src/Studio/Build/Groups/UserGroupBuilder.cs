/*
 * Builds the user-group segment by passing the project settings' UserGroups and the build context
 * to the user-level segment builder.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Build.Common.Structs;

namespace Studio.Build.Groups
{
    internal class UserGroupBuilder
    {
        [NotNull]
        public UserGrdSeg Build([NotNull] BuildContexts.BuildContext buildContext)
        {
            // Checked before Services is read, so a null context raises ArgumentNullException
            // instead of NullReferenceException.
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }

            return
                (UserGrdSeg)UserLevelBuilders.UserLevelSegmentBuilder.BuildUserLevelSegment(
                    buildContext.Services.GetProjectSettings().UserGroups,
                    buildContext);
        }
    }
}
