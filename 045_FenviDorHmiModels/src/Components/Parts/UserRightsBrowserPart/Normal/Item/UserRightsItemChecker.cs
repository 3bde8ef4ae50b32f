/*
 * Validates one user rights item: when the item is in use, its title text id must exist in the
 * text library, otherwise an error is reported at the item's label location.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal.Item;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using System;
using System.Linq;

namespace FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal.Item
{
    public class UserRightsItemChecker : IChecker
    {
        private readonly IUserRightsItemModel _model;

        public UserRightsItemChecker([NotNull] IUserRightsItemModel model)
        {
            if (model == null) { throw new ArgumentNullException("model"); }

            _model = model;
        }
        /// <summary>
        /// 检查
        /// </summary>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null) { throw new ArgumentNullException("ruleContext"); }
            if (parentLocation == null) { throw new ArgumentNullException("parentLocation"); }

            if (_model.IsUse)
            {
                // Unused items are skipped entirely, so an id that matches no text library entry
                // raises no error while the item is disabled.
                if (!ruleContext.Services.TextLibraryService.Items.Contains(_model.TitleDescriptionId))
                {
                    ruleContext.AddErrorResult(GetLableError(),
                        parentLocation.AppendNew(UserRightsItemLocationTable.LableFrame));
                }
            }
        }

        /// <summary>
        /// Public and static, so the same resource-based message can be produced without a checker
        /// instance.
        /// </summary>
        public static string GetLableError()
        {
            return StringParser.Parse("${res:引用的文本库条目不存在。}");
        }
    }
}
