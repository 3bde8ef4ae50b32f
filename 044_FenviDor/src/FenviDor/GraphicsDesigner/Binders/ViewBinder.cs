/*
 * Binds or unbinds a designer view element and its graphic model within one project by asking a
 * factory for a binder matched to that view and model, then delegating to it; when the factory
 * returns null the call does nothing.
 */
using System;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.GraphicsDesign;
using FenviDor.Project;

namespace FenviDor.GraphicsDesigner.Binders
{
	public class ViewBinder : IViewBinder
	{
		private readonly FsProject _project;
		private readonly IProjectViewBinderFactory _projectViewBinderFactory;

		/// <summary>
		/// Both dependencies are required, so a null argument fails at construction rather than on
		/// the first Bind.
		/// </summary>
		public ViewBinder([NotNull]FsProject project, [NotNull]IProjectViewBinderFactory projectViewBinderFactory)
		{

			if (null == project)
				throw new ArgumentNullException("project");

			if (null == projectViewBinderFactory)
				throw new ArgumentNullException("projectViewBinderFactory");

			_project = project;

			_projectViewBinderFactory = projectViewBinderFactory;
		}

		public void Bind(UIElement view, IGraphic model)
		{
			var controlUpdateShapeBinder = _projectViewBinderFactory.GetBinder(view, model);
			if( null != controlUpdateShapeBinder )
				controlUpdateShapeBinder.Bind(null, view, model, _project);
		}

		public void UnBind(UIElement view, IGraphic model)
		{
			var controlUpdateShapeBinder = _projectViewBinderFactory.GetBinder(view, model);
			if (null != controlUpdateShapeBinder)
				controlUpdateShapeBinder.UnBind(null, view, model, _project);
		}
	}
}
