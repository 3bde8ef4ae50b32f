using System;
using System.Collections.Generic;

using Torvoto.Annotations;


namespace FenviDor.Model
{
	/// <summary>
	/// 模型行为工厂类
	/// </summary>
	/// <typeparam name="T">类型</typeparam>
	/// <remarks>
	/// <list type="bullet">
	/// 	<item>要注册行为的类必须从这个模版类继承。</item>
	/// 	<item>CreateBehaviors用于创建该类型的行为。</item>
	/// </list>
	/// </remarks>
	public abstract class ModelBehaviorFactory<T> : IModelBehaviorFactory
		where T : class
	{
		#region IModelBehaviorFactory implementation

		/// <summary>
		/// 创建行为
		/// </summary>
		/// <param name="instance">在行为中使用的这个对象类型必须和子类型的类型相同。</param>
		/// <returns>行为集合</returns>
		protected abstract IEnumerable<object> CreateBehaviors([NotNull] T instance);


		/// <summary>
		/// 创建行为
		/// </summary>
		/// <param name="instance">在行为中使用的这个对象类型必须和子类型的类型相同。</param>
		/// <returns>行为集合</returns>
		public IEnumerable<object> CreateBehaviors(object instance)
		{
			if (instance == null)
				throw new ArgumentNullException("instance");

			// The as cast accepts subclasses of T; any other type is rejected with
			// ArgumentException instead of reaching the typed overload.
			var tInstance = instance as T;
			if (tInstance == null)
				throw new ArgumentException("The instance must be " + typeof(T).AssemblyQualifiedName + ".", "instance");

			// Derived factories implement only the typed overload and always receive a non-null T.
			return CreateBehaviors(tInstance);
		}

		#endregion
    }
}
