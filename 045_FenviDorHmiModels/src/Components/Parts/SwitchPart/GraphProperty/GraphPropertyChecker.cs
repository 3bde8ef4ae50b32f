/*
 * Validates a graph property model against a rule context. When the model uses a graph, it reports
 * an error if the graph id is empty or if the graph library service does not find that id. Both
 * errors are located at the Graph frame appended to the caller's location. The error messages are
 * resolved through StringParser resource lookups.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty
{
    public class GraphPropertyChecker
    {
        private readonly IGraphPropertyModel _model;

        public GraphPropertyChecker([NotNull] IGraphPropertyModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
		}
		
		public void Check(IRuleContext ruleContext, Location parentLocation)
		{
			// A model that doesn't use a graph is not checked at all, so any Id it still holds is
			// ignored.
			if (!_model.UseGraph)
			{
				return;
			}

			if (_model.Id.IsEmpty())
			{
				ruleContext.AddErrorResult(GetGraphIsRequiredMessage(), 
					parentLocation.AppendNew(GraphPropertyLocationTable.Graph));
				// Returns early so that an empty id produces only the "required" error and never
				// also the "not exists" error.
				return;
			}

			// Only reached with a non-empty id; the lookup goes to the rule context's
			// GraphLibraryService.
			if (!ruleContext.Services.GraphLibraryService.Exists(_model.Id))
			{
				ruleContext.AddErrorResult(GetGraphNotExistsMessage(), 
					parentLocation.AppendNew(GraphPropertyLocationTable.Graph));
			}
		}

        public static string GetGraphIsRequiredMessage()
        {
            return StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.GraphProperty.MUST_BE_CHOOSE_ONE_GRAPH}");
		}
		
		public static string GetGraphNotExistsMessage()
		{
			return StringParser.Parse("${res:引用的图形不存在}");
		}
	}
}
