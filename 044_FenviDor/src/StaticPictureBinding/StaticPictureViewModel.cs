/*
 * View model for a static picture shape. The constructor checks its three arguments and builds a
 * combined picture source from the wrapped info and the graphics library. It then applies the
 * static-picture style and makes itself the shape's data context, so bindings reach Model and
 * Source.
 */
using Torvoto.Model;
using FenviDor.Components.Graphicses;
using System;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Binders.Components.StaticPicturePart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.HMI;

namespace StaticPictureBinding {
	
internal class StaticPictureViewModel : DisposableInfo
{
	private readonly object _view;
	private readonly object _graphLibInfo;
	private readonly StaticPictureInfo _model;
	private readonly CombindedStaticPictureSource _source;

	public StaticPictureInfo Model
	{
		get
		{
			return this._model;
		}
	}

	public CombindedStaticPictureSource Source
	{
		get
		{
			return this._source;
		}
	}

	public StaticPictureViewModel([NotNull] StaticPictureInfo model, [NotNull] StaticPicture view, [NotNull] GraphLibInfo graphLibInfo)
	{
		if (model == null)
		{
			throw new ArgumentNullException("model");
		}
		if (view == null)
		{
			throw new ArgumentNullException("view");
		}
		if (graphLibInfo == null)
		{
			throw new ArgumentNullException("graphLibInfo");
		}
		this._view = view;
		this._graphLibInfo = graphLibInfo;
		this._model = model;
// This step must come after _model is assigned, because it reads Model. Source is built once here;
// its field is readonly.
this._source = new CombindedStaticPictureSource(new StaticPictureInfoWrapper(this.Model), (GraphLibInfo) this._graphLibInfo);
view.Style = view.FindResource(BinderResources.StaticPictureStyleKey) as Style;
view.DataContext = this;
	}
}
}
