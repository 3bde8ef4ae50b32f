/*
 * Names a behavior type to attach to a model class. Several can be stacked, and subclasses inherit
 * them. ModelBehaviorManager creates each one with the model instance as its only constructor
 * argument.
 */
using System;

using Torvoto.Annotations;


namespace FenviDor.Model
{
	/// <summary>
	/// 模型行为特性
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
	public class ModelBehaviorAttribute : Attribute
	{
		#region Apis

		#region Properties

		/// <summary>
		/// 行为类型
		/// </summary>
		[NotNull]
		public Type BehaviorType { get; private set; }

		#endregion

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="behaviorType">行为类型</param>
		public ModelBehaviorAttribute([NotNull] Type behaviorType)
		{
			if (behaviorType == null)
				throw new ArgumentNullException("behaviorType");

			BehaviorType = behaviorType;
		}

		#endregion
	}
}
