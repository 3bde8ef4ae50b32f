/*
 * Holds an elbow component's three parts (graphic property, conditional display settings and
 * dynamic graph) and converts them to and from ElbowComponentInfoDto. Load creates a model,
 * upgrades a DTO older than version 1, fills each part that the DTO carries and then the base
 * members. Save writes every part back, creating any missing sub-DTO, and stamps version 1.
 * Position is read through DisplaySettings, so it needs that part to be set. The explicit
 * interface members hand the same parts out as interfaces, which the elbow address provider,
 * checker and location manager use.
 */
using System;

using Torvoto.Annotations;

using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.MeterPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.ElbowPart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.ElbowPart
{
    /// <summary>
    /// エルボーコンポーネントモデルを表します。
    /// </summary>
    [Serializable]
    public class ElbowComponentModel : ComponentBaseModel, IElbowComponentModel
    {
        #region プロパティ

        /// <summary>
        /// 図形の種類を取得します。
        /// </summary>
        /// <value>
        /// 図形の種類。
        /// </value>
        public override GraphicType GraphicType { get { return GraphicTypes.ElbowComponent; } }

        /// <summary>
        /// エルボーの位置情報を取得します。
        /// </summary>
        public override IGraphicPosition Position { get { return DisplaySettings.Position; } }


        /// <summary>
        /// エルボーの図形設定を取得または設定します。
        /// </summary>
        public GraphPropertyModel GraphicsesProperty { get; set; }

        /// <summary>
        /// エルボーの表示条件を取得または設定します。
        /// </summary>
        public DisplaySettingsWithConditionModel DisplaySettings { get; set; }

        /// <summary>
        /// 変化図形を取得または設定します。
        /// </summary>
        public DynamicGraphModel DynamicGraphInfo { get; set; }


        /// <summary>
        /// Returns the very object held by the public property, only typed as the interface, so
        /// interface users and class users see one instance.
        /// </summary>
        IGraphPropertyModel IElbowComponentModel.GraphicsesProperty { get { return GraphicsesProperty; } }

        IDisplaySettingsWithConditionModel IElbowComponentModel.DisplaySettings { get { return DisplaySettings; } }

        IDynamicGraphModel IElbowComponentModel.DynamicGraphInfo { get { return DynamicGraphInfo; } }

        #endregion

        #region メソッド

        /// <summary>
        /// エルボーコンポーネント情報Dtoをもとにエルボーコンポーネントモデルを生成します。
        /// </summary>
        /// <param name="elbowComponentInfoDto">エルボーコンポーネント情報Dto。</param>
        /// <returns>生成したエルボーコンポーネントモデル。</returns>
        [NotNull]
        public static ElbowComponentModel Load(ElbowComponentInfoDto elbowComponentInfoDto)
        {
            // A null DTO is rejected before any model is created.
            if (elbowComponentInfoDto == null)
                throw new ArgumentNullException("elbowComponentInfoDto");

            ElbowComponentModel result = new ElbowComponentModel();
            // LoadCore fills the elbow's own parts first and the shared base members last.
            result.LoadCore(elbowComponentInfoDto);
            return result;
        }

        private void LoadCore(ElbowComponentInfoDto elbowComponentInfoDto)
        {
            // A DTO older than version 1 gets a fresh dynamic-graph DTO with a word control
            // address and the Elbow component type, replacing whatever DynamicGraphInfo it held;
            // the caller's DTO is changed in place. Example: a Version 0 DTO always ends up with
            // this default graph, while a Version 1 DTO keeps its stored one.
            if (elbowComponentInfoDto.Version < 1)
            {
                elbowComponentInfoDto.DynamicGraphInfo= new DynamicGraphInfoDto()
                {
                    ControlAddress = AddressInfoDto.GetWordAddress(),
                    ComponentType = ComponentTypeDto.Elbow
                };
            }

            // Each part is loaded only when its sub-DTO exists; otherwise the property stays null,
            // while Position, Save and the address provider all read the part directly.
            if (elbowComponentInfoDto.DisplaySettings != null)
                this.DisplaySettings = DisplaySettingsWithConditionModel.Load(elbowComponentInfoDto.DisplaySettings, false);

            if (elbowComponentInfoDto.GraphicsesProperty != null)
                this.GraphicsesProperty = GraphPropertyModel.Load(elbowComponentInfoDto.GraphicsesProperty);

            if (elbowComponentInfoDto.DynamicGraphInfo != null)
                this.DynamicGraphInfo = DynamicGraphModel.Load(elbowComponentInfoDto.DynamicGraphInfo);

            // Members common to all components are filled by the base loader after the
            // elbow-specific parts.
            base.LoadCore(elbowComponentInfoDto);
        }

        /// <summary>
        /// エルボーコンポーネントモデルをもとにエルボーコンポーネントDtoを生成します。
        /// </summary>
        /// <param name="elbowComponentInfoDto">エルボーコンポーネント情報Dto。</param>
        /// <returns>生成したエルボーコンポーネント情報Dto。</returns>
        public ElbowComponentInfoDto Save(ElbowComponentInfoDto elbowComponentInfoDto)
        {
            if (elbowComponentInfoDto == null)
                throw new ArgumentNullException("elbowComponentInfoDto");

            // A missing sub-DTO is replaced by an empty one so each part has a target to write
            // into; the part model itself must be set, since Save is called on it directly.
            if (elbowComponentInfoDto.DisplaySettings == null)
                elbowComponentInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
            DisplaySettings.Save(elbowComponentInfoDto.DisplaySettings);

            if (elbowComponentInfoDto.GraphicsesProperty == null)
                elbowComponentInfoDto.GraphicsesProperty = new GraphPropertyInfoDto();
            GraphicsesProperty.Save(elbowComponentInfoDto.GraphicsesProperty);

            if (elbowComponentInfoDto.DynamicGraphInfo == null)
                elbowComponentInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto();
            DynamicGraphInfo.Save(elbowComponentInfoDto.DynamicGraphInfo);


            // Stamping version 1 makes a later Load of this DTO skip the dynamic-graph upgrade and
            // keep the graph saved here.
            elbowComponentInfoDto.Version = 1;
            base.Save(elbowComponentInfoDto);
            // The same DTO instance that was passed in is returned, now filled.
            return elbowComponentInfoDto;
        }

        #endregion
    }
}
