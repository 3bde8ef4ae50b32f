/*
 * Collects the behavior objects for one model instance and looks them up by type. Init has to run
 * before any lookup and builds the list from two sources, in order. First, each
 * ModelBehaviorAttribute on the type, inherited ones included, is instantiated with the instance.
 * Then an IModelBehaviorFactory registered in IoC under the type's assembly-qualified name plus
 * "$ModelBehaviorFactory" adds its behaviors. Lookups match the requested type or any type
 * assignable to it, in list order. AddBehavior appends at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Torvoto.Annotations;
using Infrastructure = Torvoto.Infrastructure;


namespace FenviDor.Model
{
	/// <summary>
	/// 模型行为的管理类
	/// </summary>
	public class ModelBehaviorManager : IModelBehaviorManager
	{
		#region Fields

		/// <summary>
		/// 行为工厂后缀名
		/// </summary>
		private static readonly string ModelBehaviorFactoryPostfix = "$ModelBehaviorFactory";

		/// <summary>
		/// 类型
		/// </summary>
		private Type _type;

		/// <summary>
		/// 模型对象实例
		/// </summary>
		private object _instance;

		/// <summary>
		/// 模型之下的所有行为
		/// </summary>
		private IList<object> _behaviors;

		#endregion

		#region CTor

		/// <summary>
		/// 构造函数，用于MetaGeneration生成模型的时候使用。
		/// </summary>
		internal ModelBehaviorManager() { }

		/// <summary>
		/// 初始化，表示动态源码生成的模型没有自己的Manager，应该将Manager从基础模型传过来
		/// </summary>
		/// <param name="type">类型</param>
		/// <param name="instance">模型对象实例</param>
		internal void Init([NotNull] Type type, [NotNull] object instance)
		{
			if(type == null)
				throw new ArgumentNullException("type");

			if(instance == null)
				throw new ArgumentNullException("instance");

			_type = type;
			_instance = instance;
			// The list is materialized here, so attribute behaviors are constructed and the
			// factory runs once per Init. Calling Init again replaces every behavior, including
			// ones added later with AddBehavior.
			_behaviors = new List<object>(GetBehaviorsFromAttribute().Concat(GetBehaviorsFromIoC()));
		}

		#endregion

		#region Utilities

		/// <summary>
		/// 通过ioc注入获取行为集合
		/// </summary>
		/// <returns>要获取的行为集合</returns>
		private IEnumerable<object> GetBehaviorsFromIoC()
		{
			string key = GetModelBehaviorFactoryName(_type);
			// Without a registered factory under this key, the IoC source contributes nothing.
			if (!Infrastructure.IoC.IsRegistered<IModelBehaviorFactory>(key))
				return Enumerable.Empty<object>();

			var factory = Infrastructure.IoC.Resolve<IModelBehaviorFactory>(key);

			return factory.CreateBehaviors(_instance);
		}

		#endregion


		#region Methodss
      
		/// <summary>
		/// 通过属性获取行为集合
		/// </summary>
		/// <returns>要获取的行为集合</returns>
		private IEnumerable<object> GetBehaviorsFromAttribute()
		{
			// Activator.CreateInstance with one argument needs a public constructor that accepts
			// the instance. Passing true includes attributes declared on base classes.
			return from ModelBehaviorAttribute customAttribute in Attribute.GetCustomAttributes(_type, typeof(ModelBehaviorAttribute), true)
			       select Activator.CreateInstance(customAttribute.BehaviorType, _instance);
		}

		/// <summary>
		/// 获取注入行为工厂名称
		/// </summary>
		/// <param name="type">类型</param>
		/// <returns>注入行为工厂名称</returns>
		[NotNull]
		public static string GetModelBehaviorFactoryName([NotNull] Type type)
		{
			if (type == null)
				throw new ArgumentNullException("type");

			return type.AssemblyQualifiedName + ModelBehaviorFactoryPostfix;
		}

		#endregion

		#region IModelBehaviorManager Members

		/// <summary>
		/// 获取行为，首先进行精确类型匹配，失败后会进行子类匹配
		/// </summary>
		/// <param name="behaviorType">behaviorType</param>
		/// <returns>结果</returns>
		public object GetBehavior(Type behaviorType)
		{
			// The first match in list order wins. Attribute behaviors come before IoC behaviors,
			// so an attribute behavior is returned when both fit.
			var firstOrDefault = _behaviors.FirstOrDefault(
				t =>
				{
					Type type = t.GetType();
					return type == behaviorType || behaviorType.IsAssignableFrom(type);
				});

			// A missing behavior throws instead of returning null.
			if (firstOrDefault == null)
				throw new ModelBehaviorNotRegisteredException(behaviorType);

			return firstOrDefault;
		}

		/// <summary>
		/// 获取行为
		/// </summary>
		/// <typeparam name="TType">行为类型</typeparam>
		/// <returns>结果</returns>
		public TType GetBehavior<TType>()
		{
			Type behaviorType = typeof(TType);

			// The cast succeeds because the match is assignable to TType.
			return (TType)GetBehavior(behaviorType);
		}

		/// <summary>
		/// 获取行为集合
		/// </summary>
		/// <param name="behaviorType">behaviorType</param>
		/// <returns>结果</returns>
		public IEnumerable<object> GetBehaviors(Type behaviorType)
		{
			// Evaluated lazily when enumerated, so behaviors added after this call are still seen.
			// No match gives an empty sequence rather than an exception.
			return _behaviors.Where(
				t =>
				{
					Type type = t.GetType();
					return type == behaviorType || behaviorType.IsAssignableFrom(type);
				});
		}

		/// <summary>
		/// 获取行为集合
		/// </summary>
		/// <typeparam name="TType">行为类型</typeparam>
		/// <returns>结果</returns>
		public IEnumerable<TType> GetBehaviors<TType>()
		{
			Type behaviorType = typeof(TType);

			return GetBehaviors(behaviorType).OfType<TType>();
		}

		/// <summary>
		/// 增加行为
		/// </summary>
		/// <param name="behavior">行为</param>
		public void AddBehavior(object behavior)
		{
			if (behavior == null)
				throw new ArgumentNullException("behavior");

			// Duplicates are not checked; an appended behavior is found only after earlier
			// matches.
			_behaviors.Add(behavior);
		}

		#endregion
	}
}
