/*
 * Models an arc graphic: its general settings plus its lamp, dynamic graph and display parts,
 * loaded from and saved to an ArcInfoDto. Load builds each part only when the DTO carries it, then
 * lets the base class read its own fields. Save fills the DTO part by part, creating any missing
 * part DTO first, and then calls the base save. The IArcModel members expose the parts under their
 * interface types.
 */
using System;

using Torvoto.Annotations;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Components.Graphicses.Arc;
using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Graphicses.Lamp;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Graphicses.Lamp;
using FenviDor.Components.Graphicses;

namespace FenviDor.Hmi.Models.Components.Graphicses.Arc
{
    [Serializable]
    public class ArcModel :VectorComponentBaseModel, IArcModel
    {
        public override GraphicType GraphicType
        {
            get { return GraphicTypes.Arc; }
        }

        /// <summary>
        /// This requires NormalInfo to be set, since the arc's position is stored there.
        /// </summary>
        public override IGraphicPosition Position
        {
            get { return NormalInfo.Position; }
        }

		public ArcNormalModel NormalInfo
		{
		  get;
          set;
		} 
					
		public LampForUnClosedGraphModel LampInfo
		{
		  get;
          set;
		} 
					
		public DynamicGraphModel DynamicGraphInfo
		{
		  get;
          set;
		} 
					
		public DisplaySettingModel DisplayInfo
		{
		  get;
          set;
		} 

		#region IArcModel Members

		/// <summary>
		/// These return the same instances as LampInfo, DynamicGraphInfo and DisplayInfo, so each
		/// is null when the loaded DTO lacked that part.
		/// </summary>
		public ILampForUnClosedGraphModel Lamp
		{
			get { return LampInfo; }
		}

		public IDynamicGraphModel DynamicGraph
		{
			get { return DynamicGraphInfo; }
		}

		public IDisplaySettingModel DisplaySetting
		{
			get { return DisplayInfo; }
		}
		#endregion

		[NotNull]
		public static ArcModel Load(ArcInfoDto arcInfoDto)
		{
			if (arcInfoDto == null)
				throw new ArgumentNullException("arcInfoDto");

			var model = new ArcModel();

			model.LoadCore(arcInfoDto);
			return model;
		}

		/// <summary>
		/// Parts missing from the DTO stay null rather than getting defaults; base.LoadCore runs
		/// after the arc-specific parts are set.
		/// </summary>
		private void LoadCore(ArcInfoDto arcInfoDto)
		{
			if (arcInfoDto.NormalInfo != null)
			{
				NormalInfo = ArcNormalModel.Load(arcInfoDto.NormalInfo);
			}
			if (arcInfoDto.LampInfo != null)
			{
				LampInfo = LampForUnClosedGraphModel.Load(arcInfoDto.LampInfo);
			}
			if (arcInfoDto.DynamicGraphInfo != null)
			{
				DynamicGraphInfo = DynamicGraphModel.Load(arcInfoDto.DynamicGraphInfo);
			}
			if (arcInfoDto.DisplayInfo != null)
			{
				DisplayInfo = DisplaySettingModel.Load(arcInfoDto.DisplayInfo);
			}

			base.LoadCore(arcInfoDto);
		}

		/// <summary>
		/// Writes into the caller's DTO and returns that same object. A part that is null on the
		/// model leaves the DTO's existing entry for it untouched.
		/// </summary>
		public GraphicsBaseDto Save(ArcInfoDto arcInfoDto)
		{
			if (arcInfoDto == null)
				throw new ArgumentNullException("arcInfoDto");

			if (NormalInfo != null)
			{
				if (arcInfoDto.NormalInfo == null)
				{
					arcInfoDto.NormalInfo = new ArcNormalInfoDto();
				}
				NormalInfo.Save(arcInfoDto.NormalInfo);
			}
			if (LampInfo != null)
			{
				if (arcInfoDto.LampInfo == null)
				{
					arcInfoDto.LampInfo = new LampForUnClosedGraphInfoDto();
				}
				LampInfo.Save(arcInfoDto.LampInfo);
			}
			if (DynamicGraphInfo != null)
			{
				if (arcInfoDto.DynamicGraphInfo == null)
				{
					arcInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto();
				}
				DynamicGraphInfo.Save(arcInfoDto.DynamicGraphInfo);
			}
			if (DisplayInfo != null)
			{
				if (arcInfoDto.DisplayInfo == null)
				{
					arcInfoDto.DisplayInfo = new DisplaySettingInfoDto();
				}
				DisplayInfo.Save(arcInfoDto.DisplayInfo);
			}

		    // The base class writes its shared fields last, after the arc-specific parts.
		    base.Save(arcInfoDto);

			return arcInfoDto;
		}
    }
}
