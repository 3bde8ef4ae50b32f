/*
 * Abstract base for HMI designer screens whose model is a graphic container that reports property
 * and child changes and can be saved to a stream. When the designer loads, it extends the base
 * loading by registering a text library item replacement service, resolved from the IoC container,
 * in the design context's services.
 */
using System.ComponentModel;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Operations.Paste.PastePreProcess;
using Torvoto.Infrastructure;
using FenviDor.GraphicsDesign;
using FenviDor.HMI.Designer.Operations.Paste;
using Csla.Core;

namespace FenviDor.HMI.Designer
{
    /// <summary>
    /// HMIのデザイナー画面を定義します。
    /// </summary>
    public abstract class DesignerViewContent<TModel> : GraphicsViewContent<TModel>
        where TModel : IGraphicContainer, INotifyPropertyChanged, IStreamSavable, INotifyChildChanged
    {
        protected DesignerViewContent(TModel model, string viewConfigFileName) : base(model, viewConfigFileName)
        {
        }

        protected override void DesignerLoading(IGraphicsDesignContext designContext)
        {
            // The base loading runs first, and the replacement service is added to the context
            // afterwards.
            base.DesignerLoading(designContext);
            // paste時にテキストライブラリの値が合致するかのチェックを行うサービスを取得
            designContext.Services.AddService<ITextLibraryItemReplacementService>(IoC.Resolve<TextLibraryItemReplacementService>());
        }
    }
}
