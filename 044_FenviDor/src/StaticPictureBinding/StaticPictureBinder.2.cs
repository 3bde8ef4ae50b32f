/*
 * Connects a StaticPictureInfo model to a StaticPicture view. The constructor rejects null
 * arguments and applies the shared static picture style to the view. It then builds a
 * CombindedStaticPictureSource from a wrapper around the model plus the graph library info, and
 * makes that source the view's data context. The view and library info are also kept in plain
 * Object fields.
 */
using System;
using Torvoto.Annotations;
using Torvoto.Model;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Binders.Components.StaticPicturePart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.HMI;
using FenviDor.Model;

namespace StaticPictureBinding
{
    internal class StaticPictureBinder : DisposableInfo
    {
        private readonly StaticPictureInfo m_Model;
        public StaticPictureInfo Model
        {
            get
            {
                return m_Model;
            }
        }

        private readonly CombindedStaticPictureSource m_Source;

        public CombindedStaticPictureSource Source
        {
            get
            {
                return m_Source;
            }
        }

        private readonly Object mHost;

        private readonly Object mGraphLibInfo;

        public StaticPictureBinder( [ NotNull ]StaticPictureInfo model, [ NotNull ]StaticPicture view, [ NotNull ]GraphLibInfo graphLibInfo )
        {
            if ( model == null ) { throw new ArgumentNullException ( "model" ); }
            if ( view == null ) { throw new ArgumentNullException ( "view" ); }
            if ( graphLibInfo == null ) { throw new ArgumentNullException ( "graphLibInfo" ); }

            mHost = view;

            m_Model = model;

            mGraphLibInfo = graphLibInfo;

            // The as cast leaves Style null when the found resource is not a Style. The style is
            // applied before the data context is set.
            view.Style = view.FindResource( BinderResources.StaticPictureStyleKey ) as System.Windows.Style;

            m_Source = new CombindedStaticPictureSource(
                new StaticPictureInfoWrapper( Model ),
                graphLibInfo );

            // Bindings on the view resolve against the combined source rather than against the
            // model itself.
            view.DataContext = m_Source;
        }
    }
}
