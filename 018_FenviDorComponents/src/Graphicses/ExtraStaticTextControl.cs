/*
 * While attached, exposes the effective texts of one static text and keeps a validity controller
 * that checks that text's normal info against them. Attaching creates the container first and then
 * the controller built from it. Detaching disposes the controller.
 */
using System;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Components.Text;
using FenviDor.Hmi.Project;

namespace FenviDor.Components.Graphicses
{
    public class ExtraStaticTextControl : RemovableService
    {
        #region Fields

        private readonly StaticTextInfo _staticTextInfo;

        private readonly IHmiProject _project;

        private StaticTextIsTextValidController _staticTextIsTextValidController;

        #endregion

        #region Properties

        /// <summary>
        /// Null until AttachCore runs; DetachCore does not reset it.
        /// </summary>
        [CanBeNull]
        public IEffectiveTextsContainer EffectiveTextsContainer { get; private set; }

        #endregion
        #region 构造函数

        public ExtraStaticTextControl([NotNull] StaticTextInfo staticTextInfo, [NotNull] IHmiProject project)
        {
            if (staticTextInfo == null)
            {
                throw new ArgumentNullException("staticTextInfo");
            }
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }

            _staticTextInfo = staticTextInfo;
            _project = project;
        }

        #endregion

        #region 重写

        protected override void AttachCore()
        {
            base.AttachCore();

            // The container must exist before the controller, which receives it as its text
            // source.
            EffectiveTextsContainer = new StaticTextEffectiveTextsContainerAdapter(_staticTextInfo, _project);
            _staticTextIsTextValidController = new StaticTextIsTextValidController(_staticTextInfo.NormalInfo, EffectiveTextsContainer);
        }

        protected override void DetachCore()
        {
            base.DetachCore();

            // Relies on AttachCore having run, since the controller is only created there.
            _staticTextIsTextValidController.Dispose();
        }

        #endregion
    }
}
