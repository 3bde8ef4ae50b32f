/*
 * A model base that reports progress while its children are referenced. EnableReference stores a
 * progress monitor for the duration of the base EnableReference call. OnChildrenReferencing
 * records the expected child count. Each referenced child can rename the monitor's task and then
 * moves Progress to the referenced count divided by the expected count. OnChildrenReferenced
 * resets both counters. Without a monitor, child referencing runs without any progress reporting.
 */
using System;
using System.Security.Permissions;

using Csla;
using Csla.Core;

using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.Reference;
using FenviDor.Hmi.Project;


namespace FenviDor.Model
{
	/// <summary>
	/// 进度模型base
	/// </summary>
	/// <typeparam name="T">类型</typeparam>
	[Serializable]
	public abstract class ProgressModelBase<T> : ModelBase<T>
		where T : ProgressModelBase<T>
	{
		#region Fields

		/// <summary>
		/// 需要引用的子对象的数目
		/// </summary>
		[NonSerialized]
		[NotUndoable]
		protected double ToBeReferencedChildrenCount;

		/// <summary>
		/// 已引用的子对象的数目
		/// </summary>
		[NonSerialized]
		[NotUndoable]
		protected double ReferencedChildrenCount;

		/// <summary>
		/// 进度监视器
		/// </summary>
		[NonSerialized]
		[NotUndoable]
		protected IProgressMonitor ProgressMonitor; 

		#endregion

		#region Apis

		#region Methods

		/// <summary>
		/// 启用引用
		/// </summary>
		/// <param name="projectContext">项目上下文</param>
		/// <param name="progressMonitor">progressMonitor，不能为null</param>
		public void EnableReference([NotNull] IHmiProject projectContext, [NotNull] IProgressMonitor progressMonitor)
		{
			#region Preconditions

			// Only the monitor is checked here; projectContext is passed on without a check.
			if (progressMonitor == null)
				throw new ArgumentNullException("progressMonitor");

			#endregion

			ProgressMonitor = progressMonitor;

			EnableReference(projectContext);

			// 此处很重要，当引用完毕后清掉progressMonitor，如果引用没有正常结束，状态会残留需要注意
			ProgressMonitor = null;
		} 

		#endregion
		#endregion

        /// <summary>
        /// 用于重写特定的子元素内的引用行为
        /// </summary>
        /// <param name="projectContext">项目上下文</param>
		/// <param name="childPropertyInfo">子元素属性信息</param>
		/// <param name="child">子元素</param>
		protected internal override void EnableChildReference(IHmiProject projectContext, IPropertyInfo childPropertyInfo, IReferenceAware child)
		{
			// The task name is set before the child is processed, so the monitor shows it during
			// the work. A null name leaves the previous name showing.
			if (ProgressMonitor != null)
			{
				string taskName = GetTaskName(childPropertyInfo);
				if (taskName != null)
				{
					ProgressMonitor.TaskName = taskName;
				}
			}

            //调用子元素内的引用行为
			EnableChildReferenceOverride(projectContext, childPropertyInfo, child);

			if (ProgressMonitor != null)
			{
				ReferencedChildrenCount++;
				// Example: with 3 expected children, Progress goes 1/3, 2/3, 1. This is double
				// division, so an expected count of 0 gives infinity rather than an exception.
				ProgressMonitor.Progress = ReferencedChildrenCount / ToBeReferencedChildrenCount;
			}
		}

		protected override void OnChildrenReferencing(int count)
		{
			base.OnChildrenReferencing(count);

			// The expected count is recorded only while a monitor is set.
			if (ProgressMonitor == null)
				return;

			ToBeReferencedChildrenCount = count;
		}

		protected override void OnChildrenReferenced()
		{
			base.OnChildrenReferenced();

			// Both counters are reset, monitor or not, so the next batch starts from zero.
			ToBeReferencedChildrenCount = 0;
			ReferencedChildrenCount = 0;
		}

		/// <summary>
		/// Override this to give a task name per child property; null leaves the current name.
		/// </summary>
		protected virtual string GetTaskName([NotNull] IPropertyInfo childPropertyInfo)
		{
			return null;
		}

		/// <summary>
		/// Forwards to the base class's child referencing. Overrides that do not call this base
		/// method replace that referencing for the child.
		/// </summary>
		protected virtual void EnableChildReferenceOverride(
			[NotNull] IHmiProject projectContext, 
			[NotNull] IPropertyInfo childPropertyInfo, 
			[NotNull] IReferenceAware child)
		{
			base.EnableChildReference(projectContext, childPropertyInfo, child);
		}
	}
}
