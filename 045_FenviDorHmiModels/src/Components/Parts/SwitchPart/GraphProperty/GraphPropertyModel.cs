/*
 * Maps graph property settings between the serializable model and its GraphPropertyInfoDto. Load
 * builds a model from a DTO after first upgrading an older DTO version in place. Save writes the
 * fields back and stamps version 2. Graph state entries are converted one by one through
 * GraphStateModel.Load and GraphStateModel.Save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.GraphProperty;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty
{
	[Serializable]
	public class GraphPropertyModel : ModelBaseModel, IGraphPropertyModel
	{
        public int StatusIndex { get; set; }

		public bool UseGraph { get; set; }

		public Guid Id { get; set; }

		public List<GraphStateModel> GraphStateInfos { get; set; }

		public double GraphWidth { get; set; }

		public double GraphHeight { get; set; }

		public bool IsGraphNecessary { get; set; }

		[NotNull]
		public static GraphPropertyModel Load([NotNull] GraphPropertyInfoDto graphPropertyInfoDto)
		{
            if (graphPropertyInfoDto == null)
            {
                throw new ArgumentNullException("graphPropertyInfoDto");
            }

			var graphPropertyModel = new GraphPropertyModel();
			graphPropertyModel.LoadCore(graphPropertyInfoDto);
			return graphPropertyModel;
		}

		private void LoadCore([NotNull] GraphPropertyInfoDto graphPropertyInfoDto)
		{
			// For a DTO below version 1, StatusIndex is forced to 0 and the version is raised to
			// 1. This changes the caller's DTO object itself.
			if (graphPropertyInfoDto.Version < 1)
			{
				graphPropertyInfoDto.StatusIndex = 0;
				graphPropertyInfoDto.Version = 1;
			}
			
			// For a DTO below version 2, IsGraphNecessary is forced to false. A version-0 DTO
			// passes through both upgrade steps in order.
			if (graphPropertyInfoDto.Version < 2)
			{
				graphPropertyInfoDto.IsGraphNecessary = false;
	      	}

			UseGraph = graphPropertyInfoDto.UseGraph;
			
			Id = graphPropertyInfoDto.Id;
			
			
			// When the DTO list is null, GraphStateInfos stays null instead of becoming an empty
			// list.
			if (graphPropertyInfoDto.GraphStateInfos != null)
			{
				GraphStateInfos = graphPropertyInfoDto.GraphStateInfos
				                                       .Select(GraphStateModel.Load).ToList();
			}
						
			GraphWidth = graphPropertyInfoDto.GraphWidth;			
			GraphHeight = graphPropertyInfoDto.GraphHeight;

			StatusIndex = graphPropertyInfoDto.StatusIndex;

			IsGraphNecessary = graphPropertyInfoDto.IsGraphNecessary;
        }

		public void Save(GraphPropertyInfoDto graphPropertyInfoDto)
		{
            if (graphPropertyInfoDto == null)
            {
                throw new ArgumentNullException("graphPropertyInfoDto");
            }

			graphPropertyInfoDto.UseGraph = UseGraph;
			
			graphPropertyInfoDto.Id = Id;
			
			
			// A null list leaves whatever GraphStateInfos the target DTO already held.
			if (GraphStateInfos != null)
			{
				graphPropertyInfoDto.GraphStateInfos = GraphStateInfos.Select(t =>
				{
					var dto = new GraphStateInfoDto();
					t.Save(dto);
					return dto;
				}).ToList();
			}
			
			
			graphPropertyInfoDto.GraphWidth = GraphWidth;			
			graphPropertyInfoDto.GraphHeight = GraphHeight;
			
			graphPropertyInfoDto.StatusIndex = StatusIndex;

			graphPropertyInfoDto.IsGraphNecessary = IsGraphNecessary;


			// Always writes version 2, so loading a saved DTO skips both upgrade steps.
			graphPropertyInfoDto.Version = 2;
		}		
        
	}
}
