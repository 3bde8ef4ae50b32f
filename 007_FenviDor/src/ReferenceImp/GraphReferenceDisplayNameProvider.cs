/*
 * Turns a graph reference key, a boxed Guid, into a graph name through GraphCategory's lookup in
 * the current project, giving null if no graph is found.
 */
using FenviDor.HMI;
using FenviDor.Hmi.Reference;
using FenviDor.Reference;

namespace FenviDor.ReferenceImp
{
	/// <summary>
	/// <see cref="GraphInfo.GraphId"/>type
	/// </summary>
	public class GraphReferenceDisplayNameProvider : ReferenceKeyDisplayNameProviderBase
	{
		public override string ReferenceType
		{
			get { return ReferenceTypes.GraphicsLib.TypeName; }
		}

		public override string GetDisplayName(object key)
		{
			var graphInfo = GraphCategory.FindCurrentProjectGraph((System.Guid)key);
			return graphInfo == null ? null : graphInfo.Name;
		}
	}
}
