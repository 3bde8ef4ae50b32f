/*
 * Serializable model of a PDF component made of normal-info, display-settings and dynamic-graph
 * sections, converted from and to PDFInfoDto. Load creates the model and fills only the sections
 * present in the DTO, then lets the base class load its shared fields. Save fills the given DTO,
 * creating any missing section DTO first, and finishes with the base save. The explicit interface
 * members expose the same section objects through their interfaces.
 */
using System;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.PDFPart;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.PDF;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using Torvoto.Annotations;

using FenviDor.Components;
using FenviDor.Components.Graphicses;



namespace FenviDor.Hmi.Models.Components.Parts.PDF
{
	[Serializable]
	public class PDFModel : ComponentBaseModel, IPDFModel, IComponentModel, IGraphicModel, IHasComment
	{
		#region Properties

		#region Overrides of ComponentBaseModel

		public override GraphicType GraphicType => GraphicTypes.PDF;

		/// <summary>
		/// Position comes from the display settings, so reading it throws NullReferenceException
		/// when DisplaySettings was never loaded.
		/// </summary>
		public override IGraphicPosition Position => DisplaySettings.Position;

		#endregion


		public PDFNormalModel NormalInfo { get; set; }

		public DisplaySettingsWithConditionModel DisplaySettings { get; set; }

		public DynamicGraphModel DynamicGraphInfo { get; set; }

		#region Implementation of IPDFModel

		IDisplaySettingsWithConditionModel IPDFModel.DisplaySettings => DisplaySettings;

		IDynamicGraphModel IPDFModel.DynamicGraphInfo => DynamicGraphInfo;

		IPDFNormalModel IPDFModel.NormalInfo => NormalInfo;

		#endregion
		#endregion

		#region Implementation

		[NotNull]
		public static PDFModel Load(PDFInfoDto pdfInfoDto)
		{
			if (pdfInfoDto == null)
			{
				throw new ArgumentNullException(nameof(pdfInfoDto));
			}
			PDFModel pdfModel = new PDFModel();
			pdfModel.LoadCore(pdfInfoDto);

			return pdfModel;
		}

		/// <summary>
		/// A section that is null in the DTO stays null on the model, and base.LoadCore runs only
		/// after the sections are loaded.
		/// </summary>
		private void LoadCore(PDFInfoDto pdfInfoDto)
		{
			//DisplaySettings
			if (pdfInfoDto.DisplaySettings != null)
				DisplaySettings = DisplaySettingsWithConditionModel.Load(pdfInfoDto.DisplaySettings,false);

			//NormalInfo
			if (pdfInfoDto.NormalInfo != null)
				NormalInfo = PDFNormalModel.Load(pdfInfoDto.NormalInfo);
			//DynamicGraphInfo
			if (pdfInfoDto.DynamicGraphInfo != null)
				DynamicGraphInfo = DynamicGraphModel.Load(pdfInfoDto.DynamicGraphInfo);

			base.LoadCore(pdfInfoDto);
		}

		/// <summary>
		/// Save is called on each of the model's sections, so all three must be non-null. For a DTO
		/// whose NormalInfo is null, a new PDFNormalInfoDto is created and filled before the
		/// dynamic-graph section is written.
		/// </summary>
		public PDFInfoDto Save(PDFInfoDto pdfInfoDto)
		{
			if (pdfInfoDto == null)
			{
				throw new ArgumentNullException(nameof(pdfInfoDto));
			}
			if (pdfInfoDto.DisplaySettings == null)
			{
				pdfInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
			}
			DisplaySettings.Save(pdfInfoDto.DisplaySettings);

			// NormalInfo
			if (pdfInfoDto.NormalInfo == null)
			{
				pdfInfoDto.NormalInfo = new PDFNormalInfoDto(); 
			}
			NormalInfo.Save(pdfInfoDto.NormalInfo);

			//DynamicGraphInfo
			if(pdfInfoDto.DynamicGraphInfo == null)
			{
				pdfInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto(); 
			}
			DynamicGraphInfo.Save(pdfInfoDto.DynamicGraphInfo);
			base.Save(pdfInfoDto);
			return pdfInfoDto;
		}
		
		#endregion
	}
}
