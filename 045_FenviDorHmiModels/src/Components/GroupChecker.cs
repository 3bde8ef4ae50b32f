/*
 * Runs rule checks over a group by creating a checker for each member graphic through the injected
 * factory and calling each one in group order. The group adds no checks of its own; it only builds
 * the location at which each member is checked.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components
{
    public class GroupChecker : IChecker
    {
        private readonly IGroupGraphicModel _model;
        private readonly ICheckerFactory _checkerFactory;

        public GroupChecker([NotNull] IGroupGraphicModel model,
                            [NotNull] ICheckerFactory checkerFactory)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            if (checkerFactory == null)
            {
                throw new ArgumentNullException("checkerFactory");
            }

            _model = model;
            _checkerFactory = checkerFactory;
        }

        public void Check([NotNull] IRuleContext ruleContext, [NotNull] Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }

            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            foreach (var graphic in _model.Graphics)
            {
                // A component member is checked under parentLocation plus its own frame, so its
                // findings point inside it. Other members report at the group's location. For
                // example, a lamp shape and a button component yield parentLocation and
                // parentLocation plus the button frame.
                if (graphic is IComponentModel)
                {
                    var component = graphic as IComponentModel;
                    _checkerFactory.Create(graphic)
                                   .Check(ruleContext, parentLocation.AppendNew(component.GetLocationFrame()));
                }
                else
                {
                    _checkerFactory.Create(graphic)
                                   .Check(ruleContext, parentLocation);
                }
            }
        }
    }
}
