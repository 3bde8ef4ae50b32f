/*
 * Wraps a QR code model so a layout build can collect it as one keyed item; the constructor stores
 * the model, and CollectBuildItems yields one tuple pairing key 274 with the struct built from the
 * model, context and offset.
 */
namespace QRCodeBuilders {
    
    
    internal class QRCodePartBuilder : LayoutBuild.ILayoutBuildItems {
        private readonly object v_model;

        public QRCodePartBuilder([Torvoto.Annotations.NotNullAttribute()] FenviDor.Hmi.Models.Components.Parts.QRCodePart.QRCodeModel model) {
            if ((model == null)) {
                throw new System.ArgumentNullException("model");
            }
            this.v_model = model;
        }

        public System.Collections.Generic.IEnumerable<System.Tuple<uint, FenviDor.Build.Common.StructBase>> CollectBuildItems(System.Windows.Vector offset, BuildContexts.IBuildContext buildContext) {
            // Because this is an iterator, the struct is built only when the sequence is
            // enumerated, and again on each enumeration.
            yield return new System.Tuple<uint, FenviDor.Build.Common.StructBase>(274u, QrCodeBuilding.QrCodeStructBuilder.ToBuildStruct(((FenviDor.Hmi.Models.Components.Parts.QRCodePart.QRCodeModel)(this.v_model)), buildContext, offset));
        }
    }
}
