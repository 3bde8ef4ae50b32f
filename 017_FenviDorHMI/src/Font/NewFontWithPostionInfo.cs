using System;
using Csla;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Models.Font;
using FenviDor.Model;

namespace FenviDor.Hmi.Font
{
    /// <summary>
    /// A font with its style and its position in the element (numeric/char parts): NewFontInfo's rules
    /// walk NewFontInfo → NewFontWithFontStyleInfo → this → Data's parent, and 027's numeric-char page
    /// loads it from the part's font data.
    /// </summary>
    public class NewFontWithPostionInfo : DataModelBase<NewFontWithPostionInfo, NewFontWithPostionData>, INewFontWithPostion
    {
        private readonly IDependencyResolver _resolver;

        public static readonly PropertyInfo<NewFontWithFontStyleInfo> FontWithStyleProperty =
            RegisterProperty<NewFontWithFontStyleInfo>(c => c.FontWithStyle, RelationshipTypes.Child);

        public NewFontWithFontStyleInfo FontWithStyle
        {
            get { return GetProperty(FontWithStyleProperty); }
            set { SetProperty(FontWithStyleProperty, value); }
        }

        INewFontWithFontStyleData INewFontWithPostion.FontWithStyleData => FontWithStyle;

        public NewFontWithPostionInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        [NotNull]
        public NewFontWithPostionInfo Load([NotNull] NewFontWithPostionData data)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
            using (BypassPropertyChecks)
            {
                FontWithStyle = _resolver.Resolve<NewFontWithFontStyleInfo>().Load(data.FontWithStyle);
            }
            return this;
        }
    }
}
