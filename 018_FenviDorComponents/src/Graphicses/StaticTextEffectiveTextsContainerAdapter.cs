/*
 * Adapts a static text to EffectiveTextsContainerAdapter, supplying its text model from NormalInfo
 * and a fixed status id of 0; the constructor stores the info and then refreshes the effective
 * texts once.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Text;
using FenviDor.Hmi.Project;

namespace FenviDor.Components.Graphicses
{
    public class StaticTextEffectiveTextsContainerAdapter : EffectiveTextsContainerAdapter
    {
        private readonly StaticTextInfo _staticTextInfo;

        public StaticTextEffectiveTextsContainerAdapter([NotNull] StaticTextInfo staticTextInfo,
            [NotNull] IHmiProject project):base(project)
        {
            if (staticTextInfo == null)
            {
                throw new ArgumentNullException("staticTextInfo");
            }
            _staticTextInfo = staticTextInfo;
            RefreshEffectiveTexts();
        }

        protected override ITextModel GetTextModel()
        {
            // A new adapter wraps NormalInfo on every call; none is cached.
            return new StaticTextTextModelAdapter(_staticTextInfo.NormalInfo);
        }

        protected override int GetStatusId()
        {
            return 0;
        }
    }
}
