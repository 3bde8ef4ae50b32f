/*
 * Base model for HMI components. It adds a component id and a free-text comment to the general
 * graphic model and copies both to and from the component DTO alongside the base graphic fields.
 * It also builds the name-with-id label and the component's location frame.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Graphic;
using FenviDor.Locating;
using Csla;
using Torvoto;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses.Ellipse;
using FenviDor.Hmi.Models.Components.Graphicses.Line;
using FenviDor.Hmi.Models.Components.Graphicses.Polygon;
using FenviDor.Hmi.Models.Components.Graphicses.PolyLine;
using FenviDor.Hmi.Models.Components.Graphicses.Rectangle;
using FenviDor.Hmi.Models.Components.Graphicses.StaticPicture;
using FenviDor.Hmi.Models.Components.Graphicses.StaticText;
using FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Models.Components.Parts.GCodeEditor;
using FenviDor.Hmi.Models.Components.Parts.HelpToolsPart.CalendarAndTime;
using FenviDor.Hmi.Models.Components.Parts.MediaPlayerPart;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models.Components.Parts.PDF;
using FenviDor.Hmi.Models.Components.Parts.PipelinePart;
using FenviDor.Hmi.Models.Components.Parts.QRCodePart;
using FenviDor.Hmi.Models.Components.Parts.SlidingPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.WebCameraPart;

namespace FenviDor.Hmi.Models.Components
{
    [Serializable]
    public abstract class ComponentBaseModel : GraphicBaseModel, IComponentModel, IHasComment
    {
        public int ComponentId { get; set; }

        public string Comment { get; set; }

        /// <summary>
        /// Copies the component fields, then passes the same DTO to the base overload to load the
        /// graphic fields.
        /// </summary>
        protected void LoadCore([NotNull] ComponentBaseDto componentBaseDto)
        {
            ComponentId = componentBaseDto.ComponentId;
            Comment = componentBaseDto.Comment;

            base.LoadCore(componentBaseDto);
        }

        /// <summary>
        /// Rejects a null DTO before writing anything. It then writes the component fields and lets
        /// the base class fill in the graphic fields of the same object.
        /// </summary>
        protected void Save([NotNull] ComponentBaseDto componentBaseDto)
        {
            if (componentBaseDto == null)
                throw new ArgumentNullException("componentBaseDto");

            componentBaseDto.ComponentId = ComponentId;
            componentBaseDto.Comment = Comment;

            base.Save(componentBaseDto);
        }

        /// <summary>
        /// Location frames for the component's own properties. Comment is one static instance
        /// shared by all components.
        /// </summary>
        public class LocationTable
        {
            [NotNull]
            public static readonly IdentityLocationFrame Comment = new IdentityLocationFrame("Comment");
        }

        /// <summary>
        /// Joins name and id with an underscore: "Valve" and 12 give "Valve_12". A null name gives
        /// "_12", because string concatenation treats null as empty.
        /// </summary>
        public static string GetComponentNameWithId(string graphicName, int componentId)
        {
            return graphicName + "_" + componentId;
        }

        public string GetComponentNameWithId()
        {
            return GetComponentNameWithId(GraphicName, ComponentId);
        }

        [NotNull]
        public ComponentLocationFrame GetLocationFrame()
        {
            return GraphicExtensions.GetLocationFrame(this);
        }

    }
}
