/*
 * Names RemotePrm entries: id 0, the only uint with id <= 0, is the local connection. Other ids
 * become "远程连接_" plus the id, e.g. "远程连接_3".
 */
namespace FenviDor.Build.Common.Structs
{
	class RemotePrmLibFrm : LibFrm<RemotePrm>
	{
		protected override string GetTypeName()
		{
			return "->RemotePrm";
		}

		protected override RemotePrm CreateObject(uint id)
		{
			return new RemotePrm();
		}

		protected override string GetDescription(uint id)
		{
			if (id <= 0)
			{
				return "本地连接";
			}
			return "远程连接_" + id;
		}
	}
}
