/*
 * Defines the serializable CSLA child objects behind a switch part's graphic states, plus a lookup
 * list of cursor directions. Each GraphStateInfo is built in one of three ways: with defaults,
 * from an IStatusVectorGraphic, or from a GraphStateInfoDto. All three go through DataPortal,
 * which calls the matching private Child_Create or Child_Fetch overload. Save copies the values
 * back into a DTO. GraphStateInfoCollection does the same for a whole list, one DTO per item, in
 * order. SwitchCursorDirectionCollection pairs each SwitchCursorDirection value with display text
 * taken from the resource strings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

using Csla;

using ICSharpCode.Core;

using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.Model;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Graphic;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Components.Graphicses;

namespace FenviDor.Components.Parts.SwitchPart {    
    [Serializable]
    public class GraphStateInfo : XmlModelBase<GraphStateInfo>, IGraphStateModel {
        #region Model propertys

        public static readonly PropertyInfo<int> IndexProperty = RegisterProperty<int>(c => c.Index);
        public int Index {
            get { return GetProperty(IndexProperty); }
            set { SetProperty(IndexProperty, value); }
        }

        public static readonly PropertyInfo<string> BorderColorProperty = RegisterProperty<string>(c => c.BorderColor);
        public string BorderColor {
            get { return GetProperty(BorderColorProperty); }
            set { SetProperty(BorderColorProperty, value); }
        }

        /// <summary>
        /// Registered as a child relationship, so CSLA treats the fill as an owned child object
        /// rather than a plain value; its setter is private, so only the create and fetch methods
        /// below assign it.
        /// </summary>
        public static readonly PropertyInfo<GraphicsFill> FillProperty = RegisterProperty<GraphicsFill>(c => c.Fill, RelationshipTypes.Child);
        public GraphicsFill Fill {
            get { return GetProperty(FillProperty); }
            private set { SetProperty(FillProperty, value); }
        }
        /// <summary>
        /// Explicit interface implementation that hands the same fill object to IGraphStateModel
        /// callers, typed as IGraphicsFillModel and without a setter.
        /// </summary>
        IGraphicsFillModel IGraphStateModel.Fill {
            get { return Fill; }
        }

        public static readonly PropertyInfo<bool> CanChangeBorderProperty = RegisterProperty<bool>(c => c.CanChangeBorder);
        public bool CanChangeBorder {
            get { return GetProperty(CanChangeBorderProperty); }
            set { SetProperty(CanChangeBorderProperty, value); }
        }

        public static readonly PropertyInfo<bool> CanChangeFillProperty = RegisterProperty<bool>(c => c.CanChangeFill);
        public bool CanChangeFill {
            get { return GetProperty(CanChangeFillProperty); }
            set { SetProperty(CanChangeFillProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseShadowEffectsProperty = RegisterProperty<bool>(c => c.UseShadowEffects);
        public bool UseShadowEffects {
            get { return GetProperty(UseShadowEffectsProperty); }
            set { SetProperty(UseShadowEffectsProperty, value); }
        }

        public static readonly PropertyInfo<string> ShadowColorProperty = RegisterProperty<string>(c => c.ShadowColor);
        public string ShadowColor {
            get { return GetProperty(ShadowColorProperty); }
            set { SetProperty(ShadowColorProperty, value); }
        }

        public static readonly PropertyInfo<string> ShadowOffsetXProperty = RegisterProperty<string>(c => c.ShadowOffsetX);
        public string ShadowOffsetX {
            get { return GetProperty(ShadowOffsetXProperty); }
            set { SetProperty(ShadowOffsetXProperty, value); }
        }

        public static readonly PropertyInfo<string> ShadowOffsetYProperty = RegisterProperty<string>(c => c.ShadowOffsetY);
        public string ShadowOffsetY {
            get { return GetProperty(ShadowOffsetYProperty); }
            set { SetProperty(ShadowOffsetYProperty, value); }
        }

        /// <summary>
        /// Reads a stored shadow offset: the current culture first, then the invariant culture; missing or malformed
        /// text yields zero.
        /// </summary>
        public static double ParseShadowOffset(string text) {
            double result;
            // NumberStyles.Float allows a sign, exponent and decimal point but no group
            // separators. For example, under a culture whose decimal mark is a comma, "2.5" fails
            // the first attempt and parses as 2.5 on the invariant retry.
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out result))
                return result;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
                return result;
            return 0;
        }

        #endregion

        public static GraphStateInfo CreateAsChild([NotNull] IStatusVectorGraphic statusVectorGraphic)
        {
            if (statusVectorGraphic == null)
            {
                throw new ArgumentNullException("statusVectorGraphic");
            }
            return DataPortal.CreateChild<GraphStateInfo>(statusVectorGraphic);
        }

        public static GraphStateInfo CreateAsChild()
        {
            return DataPortal.CreateChild<GraphStateInfo>();
        }

        /// <summary>
        /// The private constructor leaves the CreateAsChild and FetchAsChild factories as the only
        /// way to obtain an instance.
        /// </summary>
        private GraphStateInfo() { }

        protected override void Child_Create()
        {
            // BypassPropertyChecks lets these defaults be assigned without going through CSLA's
            // property authorization and rule checks.
            using (BypassPropertyChecks)
            {
                // This default path uses -1, whereas the graphic overload copies the graphic's own
                // index.
                Index = -1;
                // Hex ARGB text whose alpha byte is FF.
                BorderColor = "#FF000000";
                Fill = GraphicsFill.CreateAsChild();
                Fill.UseFill = true;
                // The default fill starts enabled but not changeable. The graphic overload sets
                // UseFill only, so FillCanChanged there keeps whatever GraphicsFill's own creation
                // set.
                Fill.FillCanChanged = false;

                ShadowColor = "Black";
                // Offsets are stored as text; Convert.ToString(4) yields "4", and
                // ParseShadowOffset turns the text back into a number.
                ShadowOffsetX = Convert.ToString(4);
                ShadowOffsetY = Convert.ToString(4);
            }
            // Only this parameterless path hands control to the base class after the defaults; the
            // graphic overload below returns without it.
            base.Child_Create();
        }

        /// <summary>
        /// DataPortal.CreateChild picks this overload by reflection when a graphic is passed, so it
        /// has no direct callers.
        /// </summary>
        [UsedImplicitly]
        private void Child_Create(IStatusVectorGraphic statusVectorGraphic)
        {
            using (BypassPropertyChecks)
            {
                Index = statusVectorGraphic.Index;
                // The stored text is whatever ToString returns for the graphic's line colour, so
                // its format depends on that type.
                BorderColor = statusVectorGraphic.GetLineColorCanChanged().ToString();
                var canChangeFill = statusVectorGraphic.GetFillCanChanged();
                // When the graphic reports no changeable fill, a default fill is created instead,
                // so Fill is never null after this method.
                Fill = canChangeFill != null ? GraphicsFill.CreateAsChild(canChangeFill) : GraphicsFill.CreateAsChild();
                Fill.UseFill = true;

                ShadowColor = "Black";
                ShadowOffsetX = Convert.ToString(4);
                ShadowOffsetY = Convert.ToString(4);
            }
        }

        public static GraphStateInfo FetchAsChild(GraphStateInfoDto graphStateInfoDto)
        {
            return DataPortal.FetchChild<GraphStateInfo>(graphStateInfoDto);
        }

        [UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch(GraphStateInfoDto graphStateInfoDto)
        {
            if (graphStateInfoDto == null)
            {
                throw new ArgumentNullException("graphStateInfoDto");
            }
            using (BypassPropertyChecks)
            {
                Index = graphStateInfoDto.Index;
                BorderColor = graphStateInfoDto.BorderColor;
                // When the DTO has no fill, Fill stays unset (null), because fetch runs no create
                // defaults. Save then skips the fill, so a fill-less state stays fill-less across
                // a round trip.
                if (graphStateInfoDto.Fill != null)
                {
                    Fill = GraphicsFill.FetchAsChild(graphStateInfoDto.Fill);
                }
                // The CanChange flags are copied only here; both create paths leave them at false.
                CanChangeBorder = graphStateInfoDto.CanChangeBorder;
                CanChangeFill = graphStateInfoDto.CanChangeFill;
                UseShadowEffects = graphStateInfoDto.UseShadowEffects;
                ShadowColor = graphStateInfoDto.ShadowColor;
                ShadowOffsetX = graphStateInfoDto.ShadowOffsetX;
                ShadowOffsetY = graphStateInfoDto.ShadowOffsetY;
            }
        }

        public void Save(GraphStateInfoDto graphStateInfoDto)
        {
            if (graphStateInfoDto == null)
            {
                throw new ArgumentNullException("graphStateInfoDto");
            }
            graphStateInfoDto.Index = Index;
            graphStateInfoDto.BorderColor = BorderColor;
            if (Fill != null)
            {
                // An existing DTO fill is reused and overwritten in place; a new one is made only
                // when the DTO has none.
                if (graphStateInfoDto.Fill == null)
                {
                    graphStateInfoDto.Fill = new GraphicsFillDto();
                }
                Fill.Save(graphStateInfoDto.Fill);
            }
            graphStateInfoDto.CanChangeBorder = CanChangeBorder;
            graphStateInfoDto.CanChangeFill = CanChangeFill;
            graphStateInfoDto.UseShadowEffects = UseShadowEffects;
            graphStateInfoDto.ShadowColor = ShadowColor;
            graphStateInfoDto.ShadowOffsetX = ShadowOffsetX;
            graphStateInfoDto.ShadowOffsetY = ShadowOffsetY;
        }
    }

    [Serializable]
    public class GraphStateInfoCollection : XmlModelList<GraphStateInfoCollection, GraphStateInfo>
    {
        private GraphStateInfoCollection()
        {

        }

        public static GraphStateInfoCollection CreateAsChild()
        {
            return DataPortal.CreateChild<GraphStateInfoCollection>();
        }

        public bool IsAnyStateCanChangeColor
        {
            get
            {
                // True as soon as one state allows changing either its border or its fill; an
                // empty collection gives false.
                return this.Any(item => item.CanChangeBorder || item.CanChangeFill);
            }
        }

        public static GraphStateInfoCollection FetchAsChild(IEnumerable<GraphStateInfoDto> graphStateInfoDtoList)
        {
            return DataPortal.FetchChild<GraphStateInfoCollection>(graphStateInfoDtoList);
        }

        [Obfuscation]
        private void Child_Fetch(IEnumerable<GraphStateInfoDto> graphStateInfoDtoList)
        {
            if (graphStateInfoDtoList == null)
            {
                throw new ArgumentNullException("graphStateInfoDtoList");
            }
            // Items are added in the DTO order. A null entry reaches GraphStateInfo.Child_Fetch,
            // which throws ArgumentNullException.
            foreach (var graphStateInfoDto in graphStateInfoDtoList)
            {
                Add(GraphStateInfo.FetchAsChild(graphStateInfoDto));
            }
        }

        public void Save(ICollection<GraphStateInfoDto> graphStateInfoDtoList)
        {
            if (graphStateInfoDtoList == null)
            {
                throw new ArgumentNullException("graphStateInfoDtoList");
            }
            // Save appends one new DTO per item and never clears the target first. A caller
            // passing a collection that already holds two DTOs ends up with those two followed by
            // the saved states.
            foreach (var item in this)
            {
                GraphStateInfoDto dto = new GraphStateInfoDto();
                item.Save(dto);
                graphStateInfoDtoList.Add(dto);
            }
        }
    }

    [Serializable]
    public class SwitchCursorDirectionCollection : NameValueListBase<SwitchCursorDirection, string>
    {
        private SwitchCursorDirectionCollection() { }

        public static SwitchCursorDirectionCollection Fetch()
        {
            return DataPortal.Fetch<SwitchCursorDirectionCollection>();
        }

        /// <summary>
        /// Builds eight fixed pairs. Each display name is resolved through StringParser's resource
        /// tags when the fetch runs, so the text reflects whatever resources are loaded at that
        /// moment.
        /// </summary>
        private void DataPortal_Fetch()
        {
            Items.Add(new NameValuePair(SwitchCursorDirection.MoveUp, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchCursorDirection.MoveUp}")));
            Items.Add(new NameValuePair(SwitchCursorDirection.MoveDown, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchCursorDirection.MoveDown}")));
            Items.Add(new NameValuePair(SwitchCursorDirection.MoveLeft, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchCursorDirection.MoveLeft}")));
            Items.Add(new NameValuePair(SwitchCursorDirection.MoveRight, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchCursorDirection.MoveRight}")));
            Items.Add(new NameValuePair(SwitchCursorDirection.BOL, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchCursorDirection.BOL}")));
            Items.Add(new NameValuePair(SwitchCursorDirection.EOL, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchCursorDirection.EOL}")));
            Items.Add(new NameValuePair(SwitchCursorDirection.First, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchCursorDirection.First}")));
            Items.Add(new NameValuePair(SwitchCursorDirection.Last, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchCursorDirection.Last}")));
        }
    }
}
