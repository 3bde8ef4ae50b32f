/*
 * Internal class that only stores the non-null graph property model passed to its constructor. A
 * null model throws ArgumentNullException.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchPart.GraphProperty;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty
{
	class GraphPropertyProvider
	{
        private readonly IGraphPropertyModel _model;

        public GraphPropertyProvider([NotNull] IGraphPropertyModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
		}
	}
}
