/*
 * Names and locates macro references by finding the current project's macro whose UniqueId equals
 * the key, which must be a boxed Guid.
 */
using System.Linq;
using FenviDor.Hmi.Reference;
using FenviDor.Locating;
using FenviDor.Macro;
using FenviDor.Project;
using FenviDor.Reference;

namespace FenviDor.ReferenceImp
{
	/// <summary>
	/// <see cref="MacroInfo.UniqueId"/>のタイプ
	/// </summary>
	public class MacroReferenceDisplayNameProvider : ReferenceKeyDisplayNameProviderBase
	{
		public override string ReferenceType
		{
			get { return ReferenceTypes.MacroLib.TypeName; }
		}

		public override string GetDisplayName(object key)
		{
			MacroInfo macroInfo = FsProjectService.CurrentProject.MacroLib.Macros.FirstOrDefault(x => x.UniqueId == (System.Guid)key);
			return macroInfo == null ? null : macroInfo.Name;
		}

		/// <summary>
		/// A known macro gets a combined descriptor built from the key, the UniqueId property name
		/// and the macro itself; an unknown macro falls back to the base class behaviour.
		/// </summary>
		public override ILocationDescriptor GetLocationDescriptor(object key)
		{
			MacroInfo macroInfo = FsProjectService.CurrentProject.MacroLib.Macros.FirstOrDefault(x => x.UniqueId == (System.Guid) key);
			if (macroInfo != null)
			{
				return LocationService.GetCombinedLocationDescriptor(key, "UniqueId", macroInfo);
			}
			return base.GetLocationDescriptor(key);
		}
	}
}
