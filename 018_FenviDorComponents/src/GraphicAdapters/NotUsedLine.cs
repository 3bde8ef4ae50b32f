/*
 * Supplies one shared ILine for shapes that have no line record. Every getter returns a fixed
 * value, such as false for IsLineUsed, zero width and Dash style, and every setter discards its
 * input. The static constructor builds the single instance behind Instance, and the private
 * constructor prevents others from being made.
 */
using System.Windows.Media;
using Torvoto.Model;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Graphic;

namespace FenviDor.Components.GraphicAdapters
{
    class NotUsedLine:PropertyChangedBase, Hmi.Graphic.ILine
    {
        public bool IsLineUsed
        {
            get
            {
                return false;
            }
            set
            {
                
            }
        }

        public Color LineColor
        {
            get
            {
                // default(Color) has every channel at zero, alpha included.
                return default(Color);
            }
            set
            {
                
            }
        }

        public double LineWidth
        {
            get
            {
                return 0;
            }
            set
            {
                
            }
        }

        public DashStyleType LineStyle
        {
            get
            {
                return DashStyleType.Dash;
            }
            set
            {
                
            }
        }

        public bool CanLineChanged
        {
            get
            {
                return false;
            }
            set
            {
                
            }
        }

        public static ILine Instance { get; private set; }

        static NotUsedLine()
        {
            Instance = new NotUsedLine();
        }

        private NotUsedLine()
        {
            
        }
    }
}
