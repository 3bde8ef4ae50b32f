/*
 * View model for a Pipeline shape. The constructor stores the window designer options. It then
 * builds a gallery info for the flow block from the model's GraphicsesProperty, the graph library
 * and a fixed status. It calls Bind last, so both properties hold values before binding. The
 * pipeline style key supplies its look, and Dispose releases the flow block gallery info before
 * the base class.
 */
using System.Linq.Expressions;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Components.Parts.PipelinePart;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Binders.Gallery;
using FenviDor.GraphicsDesigner.Binders.Components;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Options;

namespace PipelineViewModels
{
	internal class PipelineViewModel : ViewModelBase<Pipeline, PipelineInfo>
	{
		#region Overrides of ViewModelBase<Pipeline,PipelineInfo>

		/// <inheritdoc />
		protected override ComponentResourceKey GetComponentResourceKey()
		{
			return BinderResources.PipelineStyleKey;
		}

		#endregion

		#region Fields

		/// <summary>
		/// This field is assigned only in the constructor and is disposed by Dispose.
		/// </summary>
		private GraphPropertyGalleryInfo m_flowBlockGalleryInfo;

		#endregion

		#region Ctor

		public PipelineViewModel([NotNull] Pipeline view, [NotNull] PipelineInfo model, [NotNull] FenviDor.HMI.GraphLibInfo graphLib,
			[NotNull] IWindowDesignerOptions windowDesignerOptions)
			: base(view, model)
		{
			WindowDesignerOptions = windowDesignerOptions;
			// The flow block is drawn from the pipeline's graph in its own chosen state.
			FlowBlockGalleryInfo = new GraphPropertyGalleryInfo(model.GraphicsesProperty, graphLib,
				FenviDor.Components.Status.NeverChangedStatusNotifier.FixedStatus0, false);
			// Bind runs after FlowBlockGalleryInfo and WindowDesignerOptions are assigned.
			Bind();
		}

		#endregion

		#region Properties

		[NotNull]
		public GraphPropertyGalleryInfo FlowBlockGalleryInfo
		{
			get { return m_flowBlockGalleryInfo; }
			private set
			{
				// Assigning the instance that is already held is ignored, so no duplicate change
				// notice is sent.
				if (value == m_flowBlockGalleryInfo) return;

				m_flowBlockGalleryInfo = value;
				NotifyOfPropertyChange(() => FlowBlockGalleryInfo);
			}
		}

		[NotNull]
		public IWindowDesignerOptions WindowDesignerOptions { get; private set; }

		#endregion

		#region Overrides of DisposableObject

		/// <inheritdoc />
		public override void Dispose()
		{
			// The constructor always assigns this property and nothing clears it, so it is
			// non-null here.
			FlowBlockGalleryInfo.Dispose();

			base.Dispose();
		}

		#endregion
	}
}
