/*
 * Wraps a stored localized font record as an editable model that holds a language id and a font
 * model. Load keeps the raw record as Data. Inside BypassPropertyChecks it copies the language id
 * and builds the font model through the resolver, so both are set without the rule and
 * authorization checks that ordinary setters run. It returns the same instance, so a caller can
 * chain it straight after resolving.
 */
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Common.LocalizedFont;
using FenviDor.Model;
using Csla;
using System;

namespace FenviDor.Hmi.Components.Common.LocalizedFont
{
    public class LocalizedFontInfo
        : DataModelBase<LocalizedFontInfo, LocalizedFontData>
    {
        private readonly IDependencyResolver _resolver;

        public static readonly PropertyInfo<int> LanguageIdProperty
            = RegisterProperty<int>(c => c.LanguageId);

        public int LanguageId
        {
            get => GetProperty(LanguageIdProperty);
            set => SetProperty(LanguageIdProperty, value);
        }

        public static readonly PropertyInfo<NewFontInfo> FontProperty
            = RegisterProperty<NewFontInfo>(c => c.Font);

        public NewFontInfo Font
        {
            get => GetProperty(FontProperty);
            set => SetProperty(FontProperty, value);
        }

        public LocalizedFontInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        public LocalizedFontInfo Load([NotNull] LocalizedFontData data)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));

            using (BypassPropertyChecks)
            {
                LanguageId = data.LanguageId;
                // A fresh font model is resolved on every load rather than reused, and it is
                // filled from the record's nested font data.
                Font = _resolver.Resolve<NewFontInfo>().Load(data.Font);
            }

            return this;
        }
    }
}
