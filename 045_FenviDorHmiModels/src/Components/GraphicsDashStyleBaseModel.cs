/*
 * Holds line settings (whether a line is drawn, its color, width and dash style, and whether it
 * may be changed) and maps them to and from a GraphicsDashStyleBaseDto. It is also the base of the
 * dash-style models. A subclass passes its own DTO to the protected LoadCore and to Save, and so
 * inherits the copying of all five fields.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Components.Graphicses;

namespace FenviDor.Hmi.Models.Components
{
    [Serializable]
    public class GraphicsDashStyleBaseModel : ModelBaseModel, IGraphicDashStyleModel
    {
        public bool IsLineUsed { get; set; }

        /// <summary>
        /// Kept as the string the DTO stores. Nothing is parsed or checked here, so null or any
        /// text round-trips unchanged.
        /// </summary>
        public string LineColor { get; set; }

        public double LineWidth { get; set; }

        public DashStyleType LineDashStyle { get; set; }

        public bool LineCanChanged { get; set; }

        [NotNull]
        public static GraphicsDashStyleBaseModel Load([NotNull] GraphicsDashStyleBaseDto graphicsDashStyleBaseDto)
        {
            if (graphicsDashStyleBaseDto == null)
            {
                throw new ArgumentNullException("graphicsDashStyleBaseDto");
            }

            var model = new GraphicsDashStyleBaseModel();
            model.LoadCore(graphicsDashStyleBaseDto);
            return model;
        }

        /// <summary>
        /// Protected so that subclasses can reuse it. It does no null check of its own, so every
        /// caller must check first, as Load does.
        /// </summary>
        protected void LoadCore([NotNull] GraphicsDashStyleBaseDto graphicsDashStyleBaseDto)
        {
            IsLineUsed = graphicsDashStyleBaseDto.IsLineUsed;
            LineColor = graphicsDashStyleBaseDto.LineColor;
            LineWidth = graphicsDashStyleBaseDto.LineWidth;
            LineDashStyle = graphicsDashStyleBaseDto.LineDashStyle.FromDto();
            LineCanChanged = graphicsDashStyleBaseDto.LineCanChanged;
        }

        public void Save([NotNull] GraphicsDashStyleBaseDto graphicsDashStyleBaseDto)
        {
            if (graphicsDashStyleBaseDto == null)
            {
                throw new ArgumentNullException("graphicsDashStyleBaseDto");
            }

            graphicsDashStyleBaseDto.IsLineUsed = IsLineUsed;
            graphicsDashStyleBaseDto.LineColor = LineColor;
            graphicsDashStyleBaseDto.LineWidth = LineWidth;
            graphicsDashStyleBaseDto.LineDashStyle = LineDashStyle.ToDto();
            graphicsDashStyleBaseDto.LineCanChanged = LineCanChanged;
        }
    }
}
