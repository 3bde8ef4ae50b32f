/*
 * Resolves an address-label reference key to a label name by searching the current project's
 * address labels for a matching Id. The key must be a boxed Guid, and an unknown Id yields null.
 */
using System.Linq;
using FenviDor.Hmi.Reference;
using FenviDor.Models.HMI;
using FenviDor.Project;
using FenviDor.Reference;

namespace FenviDor.ReferenceImp
{
	/// <summary>
	/// <see cref="AddressLabelInfo.Id"/>のタイプ
	/// </summary>
	public class AddressLabelReferenceDisplayNameProvider : ReferenceKeyDisplayNameProviderBase
	{
		public override string ReferenceType
		{
			get { return ReferenceTypes.AddressLabelLib.TypeName; }
		}

		public override string GetDisplayName(object key)
		{
			AddressLabelInfo addressLabelInfo = FsProjectService.CurrentProject.AddressLabelLib.AddressLabels.FirstOrDefault(x => x.Id == (System.Guid)key);
			return addressLabelInfo == null ? null : addressLabelInfo.Name;
		}
	}
}
