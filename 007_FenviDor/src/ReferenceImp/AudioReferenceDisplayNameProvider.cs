/*
 * Turns an audio reference key, a boxed Guid, into a display name by finding the current project's
 * audio file whose FileId matches. It returns null when no file matches.
 */
using System.Linq;
using FenviDor.Hmi.Reference;
using FenviDor.Project;
using FenviDor.Reference;

namespace FenviDor.ReferenceImp
{
	/// <summary>
	/// <see cref="HMI.AudioFileInfo.FileId"/>のタイプ
	/// </summary>
	public class AudioReferenceDisplayNameProvider : ReferenceKeyDisplayNameProviderBase
	{
		public override string ReferenceType
		{
			get { return ReferenceTypes.AudioLib.TypeName; }
		}

		public override string GetDisplayName(object key)
		{
			HMI.AudioFileInfo fileInfo = FsProjectService.CurrentProject.AudioLib.FileCollection.FirstOrDefault(x => x.FileId == (System.Guid)key);
			return fileInfo == null ? null : fileInfo.Name;
		}
	}
}
