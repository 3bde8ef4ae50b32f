/*
 * Holds a graphic's visibility settings: flags for user-level, permission and logic control, a
 * minimum level, a chosen permission, a list of conditions and an Enabled flag. Load and Save copy
 * these between a GraphicsVisibilityInfoDto and the model. The condition list is converted item by
 * item through GraphicsConditionSettingModel's own Load and Save. Through
 * IGraphicsVisibilityModel, the same list is seen as read-only IGraphicsConditionModel items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.Models.HMI;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.Components.Graphicses.GraphicsVisibilityConditionSetting;
using FenviDor.Components.Graphicses;

namespace FenviDor.Hmi.Models.Components
{
    [Serializable]
    public class GraphicsVisibilityModel : ModelBaseModel, IGraphicsVisibilityModel
    {
        public DisplaySettingsWithConditionModel DispalyConditionModel;
        public bool IsControlUserLevel { get; set; }
        public bool IsControlUserPermission { get; set; }
        public bool IsControlLogic { get; set; }
        public int MinEnableLevel { get; set; }
        public int SelectedPermission { get; set; }
        public List<GraphicsConditionSettingModel> ConditionCollection { get; set; }
        public bool Enabled { get; set; }
        /// <summary>
        /// This explicit implementation hands out the same list object, typed as the interface. It
        /// is null when no conditions were loaded.
        /// </summary>
        IEnumerable<IGraphicsConditionModel> IGraphicsVisibilityModel.ConditionCollection { get { return ConditionCollection; } }

        [NotNull]
        public static GraphicsVisibilityModel Load([NotNull] GraphicsVisibilityInfoDto graphicsVisibilityInfoDto)
        {
            if (graphicsVisibilityInfoDto == null)
            {
                throw new ArgumentNullException("graphicsVisibilityInfoDto");
            }

            var model = new GraphicsVisibilityModel();
            model.LoadCore(graphicsVisibilityInfoDto);
            return model;
        }

        private void LoadCore([NotNull] GraphicsVisibilityInfoDto graphicsVisibilityInfoDto)
        {
            IsControlUserLevel = graphicsVisibilityInfoDto.IsControlUserLevel;
            IsControlUserPermission = graphicsVisibilityInfoDto.IsControlUserPermission;
            IsControlLogic = graphicsVisibilityInfoDto.IsControlLogic;
            MinEnableLevel = graphicsVisibilityInfoDto.MinEnableLevel;
            SelectedPermission = graphicsVisibilityInfoDto.SelectedPermission;
            // A null list in the DTO leaves ConditionCollection null, so readers of the model must
            // handle null as well as an empty list.
            if (graphicsVisibilityInfoDto.ConditionCollection != null)
            {
                // Each DTO item becomes a new GraphicsConditionSettingModel, in the same order.
                // For example, three stored conditions give a three-item list.
                ConditionCollection =
                    graphicsVisibilityInfoDto.ConditionCollection.Select(GraphicsConditionSettingModel.Load)
                                             .ToList();
            }
            Enabled = graphicsVisibilityInfoDto.Enabled;
        }

        public void Save([NotNull] GraphicsVisibilityInfoDto graphicsVisibilityInfoDto)
        {
            if (graphicsVisibilityInfoDto == null)
            {
                throw new ArgumentNullException("graphicsVisibilityInfoDto");
            }

            graphicsVisibilityInfoDto.IsControlUserLevel = IsControlUserLevel;
            graphicsVisibilityInfoDto.IsControlUserPermission = IsControlUserPermission;
            graphicsVisibilityInfoDto.IsControlLogic = IsControlLogic;
            graphicsVisibilityInfoDto.MinEnableLevel = MinEnableLevel;
            graphicsVisibilityInfoDto.SelectedPermission = SelectedPermission;
            // A null model list leaves the DTO's own ConditionCollection as it was; it is not
            // cleared.
            if (ConditionCollection != null)
            {
                graphicsVisibilityInfoDto.ConditionCollection =
                    ConditionCollection.Select(t =>
                                               {
                                                   // Each condition is saved into a fresh
                                                   // GraphicsVisibilityConditionInfoDto, so the DTO
                                                   // receives a new list and shares no item objects
                                                   // with the model.
                                                   var dto = new GraphicsVisibilityConditionInfoDto();
                                                   t.Save(dto);
                                                   return dto;
                                               })
                                       .ToList();
            }
            graphicsVisibilityInfoDto.Enabled = Enabled;
        }
    }
}
