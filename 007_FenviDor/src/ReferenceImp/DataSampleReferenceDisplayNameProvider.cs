/*
 * Maps a data-sample reference key, a boxed Guid, to display text by finding the current project's
 * data-sample entry with that Id. The text shown is the entry's property description, not a name,
 * and a miss yields null.
 */
using System.Linq;
using FenviDor.Hmi.Reference;
using FenviDor.Project;
using FenviDor.Reference;

namespace FenviDor.ReferenceImp
{
	/// <summary>
	/// <see cref="HMI.DataSampleInfo.Id"/>のタイプ
	/// </summary>
	public class DataSampleReferenceDisplayNameProvider : ReferenceKeyDisplayNameProviderBase
	{
		public override string ReferenceType
		{
			get { return ReferenceTypes.DataSample.TypeName; }
		}

		public override string GetDisplayName(object key)
		{
			HMI.DataSampleInfo dataSampleInfo = FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo.DataSampleInfos.FirstOrDefault(x => x.Id == (System.Guid)key);
			return dataSampleInfo == null ? null : dataSampleInfo.PropertyInfo.Description;
		}
	}
}
