/*
 * Validates a user rights browser model by running three section checkers in turn: normal property
 * info, query property and display settings. Each checker gets the shared rule context and its own
 * location, made by appending that section's tab frame to the parent location. The model is fixed
 * at construction, and both Check arguments are required.
 */
namespace FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart
{
    using System;
    using Torvoto.Annotations;
    using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
    using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal;
    using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.QueryProperty;
    using FenviDor.Hmi.Models.Rule;
    using FenviDor.Hmi.Rule;
    using FenviDor.Locating;
    /// <summary>
    /// User rights browser verification class.
    /// </summary>
    public class UserRightsBrowserChecker : IChecker
    {
        /// <summary>
        /// The model whose three sections are checked. It is set once in the constructor and is
        /// never null after that.
        /// </summary>
        private readonly FenviDor.Hmi.Components.Parts.UserRightsBrowserPart.IUserRightsBrowserModel _model;
        /// <summary>
        /// Initializes a new instance of the <see cref="UserRightsBrowserChecker"/> class.
        /// </summary>
        /// <param name="model">Model of user rights browser.</param>
        public UserRightsBrowserChecker([NotNull] FenviDor.Hmi.Components.Parts.UserRightsBrowserPart.IUserRightsBrowserModel model)
        {
            // A null model fails at construction rather than later, inside Check.
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            this._model = model;
        }

        #region IChecker 成员

        /// <summary>
        /// Check the user rights browser.
        /// </summary>
        /// <param name="ruleContext">Rule context.</param>
        /// <param name="parentLocation">User rights browser location.</param>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            // Both guards run before any section checker, so a null argument throws before any
            // rule is reported.
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }

            // The location is required because each section's location is built from it by
            // AppendNew.
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }
            //用户权限浏览属性部分
            new UserRightsNormalPropertyChecker(_model.UserRightsNormalPropertyInfo).Check(ruleContext, parentLocation.AppendNew(UserRightsBrowserLocationTable.UserRightsNormalPropertyInfo));
            //查询属性部分
            new UserRightQueryPropertyChecker(_model.UserRightQueryPropertyInfo).Check(ruleContext, parentLocation.AppendNew(UserRightsBrowserLocationTable.QueryProperty));
            //显示设置部分
            new DisplaySettingsWithConditionChecker(_model.DisplaySettings).Check(ruleContext, parentLocation.AppendNew(UserRightsBrowserLocationTable.DisplaySettings));
          

        }

        #endregion
    }
}
