/*
 * A reactive base holding a model object. Setting Model raises a change notification only when the
 * new reference differs from the current one. Initing is a flag that subclasses set.
 */
using System.Linq.Expressions;

using ContinuousLinq.Reactive;
using Torvoto.Annotations;


namespace FenviDor.Model
{
	#region Apis

	#region Classes

	/// <summary>
	/// 模型ReactiveObject
	/// </summary>
	/// <typeparam name="T">模型对象类型</typeparam>
	public abstract class ModelReactiveObject<T> : ReactiveObject
		where T : class
	{
		private T _model;

		/// <summary>
		/// 初始化标记
		/// </summary>
		public bool Initing { get; protected set; }

		/// <summary>
		/// 模型对象
		/// </summary>
		[NotNull]
		public T Model
		{
			get { return _model; }
			protected set
			{
				// Because T is only constrained to class, == compares references here; an
				// overloaded equality operator on T is not used.
				if (value == _model)
					return;

				_model = value;

				OnPropertyChanged(() => Model);
			}
		}
	}

	#endregion

	#endregion
}
