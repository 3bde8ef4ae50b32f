/*
 * Raised when a behavior lookup finds no match. It carries the requested behavior type, puts its
 * assembly-qualified name into the message, and round-trips the type through serialization.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

using Torvoto.Annotations;


namespace FenviDor.Model
{
	/// <summary>
	/// 模型行为未注册异常
	/// </summary>
	[Serializable]
	public class ModelBehaviorNotRegisteredException : Exception
	{
		#region Apis

		#region Properties

		/// <summary>
		/// 行为运行时类型
		/// </summary>
		public Type BehaviorType { get; private set; }

		#endregion

		#region Constructors

		/// <summary>
		/// 构造函数
		/// </summary>
		public ModelBehaviorNotRegisteredException() { }

		/// <summary>
		/// 构造函数
		/// </summary>
		public ModelBehaviorNotRegisteredException(string message) : base(message) { }

		/// <summary>
		/// 构造函数
		/// </summary>
		public ModelBehaviorNotRegisteredException(string message, Exception inner) : base(message, inner) { }

		#endregion

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="behaviorType">behaviorType</param>
		public ModelBehaviorNotRegisteredException([NotNull] Type behaviorType)
			: base("The model behavior is not registered, the type is " + behaviorType.AssemblyQualifiedName)
		{
			if (behaviorType == null)
				throw new ArgumentNullException("behaviorType");

			// Only set by this constructor; the message-only constructors leave BehaviorType null.
			BehaviorType = behaviorType;
		}

		#endregion

		#region Serialization

		/// <summary>
		/// Deserialization构造函数.
		/// </summary>
		protected ModelBehaviorNotRegisteredException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// The key must match the one written in GetObjectData, or deserialization cannot find
			// the stored type.
			BehaviorType = (Type)info.GetValue("BehaviorType", typeof(Type));
		}

		/// <summary>
		/// ISerializable方法覆盖
		/// </summary>
		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			// Stored after the base data under the key "BehaviorType", which the deserialization
			// constructor reads back.
			info.AddValue("BehaviorType", BehaviorType);
		}

		#endregion
    }
}
