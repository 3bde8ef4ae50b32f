/*
 * Resolves a text reference key, a boxed Guid, to the name of the current project's text item with
 * that Id, or to null when no item matches.
 */
using System.Linq;
using FenviDor.Hmi.Reference;
using FenviDor.Project;
using FenviDor.Reference;

namespace FenviDor.ReferenceImp
{
	/// <summary>
	/// <see cref="HMI.TextItemInfo.Id"/>のタイプ
	/// </summary>
	public class TextReferenceDisplayNameProvider : ReferenceKeyDisplayNameProviderBase
	{
		public override string ReferenceType
		{
			get { return ReferenceTypes.TextLib.TypeName; }
		}

		public override string GetDisplayName(object key)
		{
			HMI.TextItemInfo textItemInfo = FsProjectService.CurrentProject.TextLib.TextItemInfos.FirstOrDefault(x => x.Id == (System.Guid)key);
			return textItemInfo == null ? null : textItemInfo.Name;
		}
	}
}
