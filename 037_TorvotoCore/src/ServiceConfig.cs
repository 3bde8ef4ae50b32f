namespace Torvoto.Core
{
	/// <summary>
	/// 服务的配置信息类，ServiceConfig对象用于保存一项服务的调用信息或配置信息，
	/// 每个ServiceConfig对象都应与程序集中实现服务的某个方法对应。
	/// </summary>
	public class ServiceConfig:IArchivable
	{
		/// <summary>
		/// 创建一个空的ServiceConfig对象，用于保存服务调用信息，
		/// 或者通过Archive序列化此类对象。
		/// </summary>
		public ServiceConfig(){}
		
		/// <summary>
		///  服务名
		/// </summary>
		public string ServiceName{get;set;}
		
		/// <summary>
		/// 服务的提供者的类名
		/// </summary>
		public string ServiceTypeName{get;set;}
		
		/// <summary>
		/// 提供服务的方法名
		/// </summary>
		public string MethodName{get;set;}
		
		#region IArchivable
		/// <summary>
		/// IArchivable的虚成员。
		/// </summary>
		/// <param name="ar"></param>
		public void Serialize(Archive ar)
		{
			if(ar.IsWrite)
			{
				// Leading byte written before the fields; the read branch consumes and ignores it,
				// so both branches must keep the same field order.
				byte t=1;
				ar.Write(t);
				ar.Write(ServiceName);
				// The type name uses the overload taking true, which ReadString(true) mirrors on
				// the read side.
				ar.Write(ServiceTypeName,true);
				ar.Write(MethodName);
			}
			else
			{
				ar.ReadByte();
				ServiceName=ar.ReadString();
				ServiceTypeName=ar.ReadString(true);
				MethodName=ar.ReadString();
			}
		}
		#endregion
	}
}
