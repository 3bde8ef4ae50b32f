/*
 * Maps the single selector's text source type to the general TextUsingType used by text models:
 * Tag to Tag and TextLib to TextLib.
 */
using System.ComponentModel;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Text;

namespace FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart
{
    public static class SingleSelectorTextSourceTypeExtension
    {
        public static TextUsingType TextSourceUsingTypeConverter(this SingleSelectorTextSourceType textSourceUsingType)
        {
            switch (textSourceUsingType)
            {
                case SingleSelectorTextSourceType.Tag:
                    return TextUsingType.Tag;
                case SingleSelectorTextSourceType.TextLib:
                    return TextUsingType.TextLib;
                default:
                    // Any other value, such as an undefined integer cast to the enum, fails with
                    // InvalidEnumArgumentException.
                    throw new InvalidEnumArgumentException("textSourceUsingType", (int)textSourceUsingType, typeof(SingleSelectorTextSourceType));
            }
        }
    }
}
