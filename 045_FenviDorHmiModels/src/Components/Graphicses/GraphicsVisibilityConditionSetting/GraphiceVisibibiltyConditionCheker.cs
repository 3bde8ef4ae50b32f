/*
 * Validates a graphics visibility model and records an error result, with a location, for each
 * broken setting. Three checks run independently, one for each enabled control: user level, user
 * permission and control logic. Each check reports under its own GraphicsVisibilityLocationTable
 * frame appended to the caller's location. Message texts come from resource placeholders resolved
 * by StringParser, and public static getters expose them so the same text can be produced outside
 * Check.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.GraphicsVisibilityConditionSetting;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Components.Graphicses.GraphicsVisibilityConditionSetting
{
    public class GraphiceVisibibiltyConditionCheker : IChecker
    {
        #region Private Fields

        /// <summary>
        /// Read at check time, so Check always sees the model's current values.
        /// </summary>
        private readonly IGraphicsVisibilityModel _model;

        #endregion

        #region Constructors

        public GraphiceVisibibiltyConditionCheker([NotNull] IGraphicsVisibilityModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        #endregion
    
        #region Public Methods

        /// <summary>
        /// The checks do not exclude each other, so one call can add up to three errors: one for
        /// user level, one for permission and one for logic.
        /// </summary>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            if (_model.IsControlUserLevel)
            {
                // A negative level is reported as invalid before the project is queried. Only a
                // level of zero or more is looked up in the current project's user level service.
                // For example, -1 yields the valid-level message, and 5 with no level 5 defined
                // yields the level-exists message.
                if (_model.MinEnableLevel < 0)
                {
                    ruleContext.AddErrorResult(
                        GetUserLevelMessage(), 
                        parentLocation.AppendNew(GraphicsVisibilityLocationTable.UserLevel));
                }
                else if (!HmiServices.ProjectService.CurrentProject.Services.UserLevelService.IsUserLevelExists(_model.MinEnableLevel))
                {
                    ruleContext.AddErrorResult(GetUserLevelExistsMessage(), 
                        parentLocation.AppendNew(GraphicsVisibilityLocationTable.UserLevel));
                }
            }

            // A SelectedPermission of 0 counts as no permission selected, but only while the
            // permission control is switched on.
            if (_model.IsControlUserPermission && _model.SelectedPermission == 0)
            {
                ruleContext.AddErrorResult(GetUserPermissionsError(), 
                    parentLocation.AppendNew(GraphicsVisibilityLocationTable.CheckUserPermission));
            }

            // Turning on control logic with an empty ConditionCollection is an error. With logic
            // switched off, the collection is not examined.
            if (_model.IsControlLogic && !_model.ConditionCollection.Any())
            {
                ruleContext.AddErrorResult(GetLeastOneConditionError(), 
                    parentLocation.AppendNew(GraphicsVisibilityLocationTable.ControlLogic));
            }
        }

        /// <summary>
        /// Each getter resolves its resource placeholder at call time, so the text follows the
        /// current resource strings.
        /// </summary>
        public static string GetUserLevelMessage()
        {
            return StringParser.Parse("${res:UserLevelValidMessage}");
        }

        public static string GetUserPermissionsError()
        {
            return
                StringParser.Parse(
                    "${res:FenviDor.Components.GraphicsVisibilityInfo.SelectUserPermissions}");
        }

        public static string GetLeastOneConditionError()
        {
            return
                StringParser.Parse(
                    "${res:FenviDor.Components.GraphicsVisibilityInfo.LeastOneCondition}");
        }

        public static string GetUserLevelExistsMessage()
        {
            return StringParser.Parse("${res:UserLevelExistMessage}");
        }

        #endregion
    }
}
