/*
 * Holds an ellipse component's editable state and converts it to and from EllipseInfoDto. The
 * state is split into four sections: normal geometry and style, display setting, dynamic graph and
 * lamp fill. Load and Save move each section through its own model's Load and Save, then handle
 * the inherited vector-component data. The interface members expose the same section objects
 * through their interface types, so the address provider, checker and location manager all work on
 * the instances stored here.
 */
using System;
using FenviDor.Components.Graphicses;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Components.Graphicses.Rectangle;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Graphicses.Ellipse;
using FenviDor.Hmi.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.Models.Components.Graphicses.Ellipse;

namespace FenviDor.Hmi.Models.Components.Graphicses.Ellipse{
    [Serializable]
    public class EllipseModel:VectorComponentBaseModel, IEllipseModel{
        /// <summary>
        /// Fixed for this class; marks the component as an ellipse.
        /// </summary>
        public override GraphicType GraphicType{
            get{ return GraphicTypes.Ellipse; }
        }

        /// <inheritdoc />
        public override IGraphicPosition Position{
            // Position lives in the normal section, so NormalInfo must be set before this is read;
            // if it is null, the read throws NullReferenceException.
            get{ return NormalInfo.Position; }
        }

        /// <inheritdoc />
        public EllipseNormalModel NormalInfo{
            get; set;
        }

        /// <inheritdoc />
        IDynamicGraphModel IEllipseModel.DynamicGraph{
            // Explicit implementation returns the same instance as the public DynamicGraph
            // property, typed as the interface.
            get{ return DynamicGraph; }
        }

        /// <inheritdoc />
        IDisplaySettingModel IEllipseModel.DisplaySetting{
            get{ return DisplaySetting; }
        }

        /// <summary>
        /// 显示设置
        /// </summary>
        public DisplaySettingModel DisplaySetting{
            get; set;
        }

        /// <inheritdoc />
        public IEllipseNormalModel Normal{
            // Read-only view of NormalInfo; assigning NormalInfo changes what this returns.
            get{ return NormalInfo; }
        }

        /// <inheritdoc />
        public ILampForClosedGraphModel Lamp{
            // The interface's Lamp maps onto the LampInfo property.
            get{ return LampInfo; }
        }

        /// <summary>
        /// 动态显示
        /// </summary>
        public DynamicGraphModel DynamicGraph{
            get; set;
        }

        /// <summary>
        /// 填充显示
        /// </summary>
        public LampForClosedGraphModel LampInfo{
            get; set;
        }

        /// <summary>
        /// Always returns a new model; any section missing from the DTO stays null on it.
        /// </summary>
        [NotNull]
        public static EllipseModel Load(EllipseInfoDto ellipseInfoDto){
            if (ellipseInfoDto == null){
                throw new ArgumentNullException(nameof(ellipseInfoDto));
            }

            EllipseModel ellipseModel = new EllipseModel();
            ellipseModel.LoadCore(ellipseInfoDto);
            return ellipseModel;
        }

        private void LoadCore(EllipseInfoDto ellipseInfoDto){
            // Each section is loaded only when the DTO carries it, so a partial DTO yields a model
            // with null sections rather than empty ones.
            if (ellipseInfoDto.NormalInfo != null){
                NormalInfo = EllipseNormalModel.Load(ellipseInfoDto.NormalInfo);
            }

            if (ellipseInfoDto.DisplaySetting != null){
                DisplaySetting = DisplaySettingModel.Load(ellipseInfoDto.DisplaySetting);
            }

            if (ellipseInfoDto.DynamicGraph != null){
                DynamicGraph = DynamicGraphModel.Load(ellipseInfoDto.DynamicGraph);
            }

            if (ellipseInfoDto.LampInfo != null){
                LampInfo = LampForClosedGraphModel.Load(ellipseInfoDto.LampInfo);
            }

            // Inherited component fields are read from the same DTO after the four sections.
            base.LoadCore(ellipseInfoDto);
        }

        /// <summary>
        /// Writes into the caller's DTO and returns that same instance, so a DTO produced for Load
        /// can be saved back over.
        /// </summary>
        public EllipseInfoDto Save(EllipseInfoDto ellipseInfoDto){
            if (ellipseInfoDto == null){
                throw new ArgumentNullException(nameof(ellipseInfoDto));
            }

            // An existing sub-DTO is reused and overwritten, and one is created only when missing.
            // A null model section leaves whatever the DTO already held for it unchanged.
            if (NormalInfo != null){
                if (ellipseInfoDto.NormalInfo == null){
                    ellipseInfoDto.NormalInfo = new EllipseNormalInfoDto();
                }

                NormalInfo.Save(ellipseInfoDto.NormalInfo);
            }

            if (DisplaySetting != null){
                if (ellipseInfoDto.DisplaySetting == null){
                    ellipseInfoDto.DisplaySetting = new DisplaySettingInfoDto();
                }

                DisplaySetting.Save(ellipseInfoDto.DisplaySetting);
            }

            if (DynamicGraph != null){
                if (ellipseInfoDto.DynamicGraph == null){
                    ellipseInfoDto.DynamicGraph = new DynamicGraphInfoDto();
                }

                DynamicGraph.Save(ellipseInfoDto.DynamicGraph);
            }

            if (LampInfo != null){
                if (ellipseInfoDto.LampInfo == null){
                    ellipseInfoDto.LampInfo = new LampForClosedGraphInfoDto();
                }

                LampInfo.Save(ellipseInfoDto.LampInfo);
            }

            // Inherited data is written last, after all four sections.
            base.Save(ellipseInfoDto);

            return ellipseInfoDto;
        }
    }
}
