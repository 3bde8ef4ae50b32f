/*
 * A plain record holding an id, a window id, a name and a component id.
 */
namespace FenviDor.Model
{
	/// <summary>
	/// 操作关系记录模型
	/// </summary>
	public class OperationRecordModel
	{
		public int Id { set; get; }

		public string windowId { set; get; }

		public string Name { set; get; }

		public string ComponentId { set; get; }
	}
}
