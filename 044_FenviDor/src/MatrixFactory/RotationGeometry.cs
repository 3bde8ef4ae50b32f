/*
 * Turns an element's rotate-position setting into a rotation pivot, places and orients a small
 * thumb rectangle around an element of a given size, and builds element matrices from parsed
 * drawing properties. GetThumbOffset is the shared base: GetThumbRect, GetThumbRotateTransform and
 * GetThumbMatrix all shift by its result so they agree on where the thumb sits. ScaleRotatedRect
 * scales a transformed rectangle's corners and hands the result to ArrangeRect, which repositions
 * the new size so that one chosen corner stays on the scaled corner.
 */
using System.Windows;
using System.Windows.Media;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Presentation.Win32.Functions;
using System.Collections.Generic;
using FenviDor.GraphicsDesign;
using System;
namespace MatrixFactory
{
    internal static class RotationGeometry
    {
        /// <summary>
        /// Gives the pivot as fractions of width and height, from 0 to 1; any position not listed
        /// falls back to (0,0), the same as LeftTop.
        /// </summary>
        public static Point GetRelativeRotateOrigin(object element)
        {
            switch (ShapeRotate.GetRotatePosition((DependencyObject)element))
            {
            case RotatePositionType.Center:
                return new Point(0.5,0.5);
            case RotatePositionType.CenterBottom:
                return new Point(0.5,1);
            case RotatePositionType.CenterTop:
                return new Point(0.5,0);
            case RotatePositionType.LeftBottom:
                return new Point(0,1);
            case RotatePositionType.LeftCenter:
                return new Point(0,0.5);
            case RotatePositionType.LeftTop:
                return new Point(0,0);
            case RotatePositionType.RightBottom:
                return new Point(1,1);
            case RotatePositionType.RightCenter:
                return new Point(1,0.5);
            case RotatePositionType.RightTop:
                return new Point(1,0);
            }
            return new Point(0,0);
        }
        /// <summary>
        /// Same positions as GetRelativeRotateOrigin, scaled to the given size: CenterBottom on
        /// 200x100 gives (100,100).
        /// </summary>
        public static Point GetRotateOrigin(object element,Size size)
        {
            switch(ShapeRotate.GetRotatePosition((DependencyObject)element))
            {
                case RotatePositionType.Center:
                    return new Point(size.Width/2,size.Height/2);
                case RotatePositionType.CenterBottom:
                    return new Point(size.Width/2,size.Height);
                case RotatePositionType.CenterTop:
                    return new Point(size.Width/2,0);
                case RotatePositionType.LeftBottom:
                    return new Point(0,size.Height);
                case RotatePositionType.LeftCenter:
                    return new Point(0,size.Height/2);
                case RotatePositionType.LeftTop:
                    return new Point(0,0);
                case RotatePositionType.RightBottom:
                    return new Point(size.Width,size.Height);
                case RotatePositionType.RightCenter:
                    return new Point(size.Width,size.Height/2);
                case RotatePositionType.RightTop:
                    return new Point(size.Width,0);
            }
            return new Point(0,0);
        }
        /// <summary>
        /// Each divisor sets how far the thumb shifts for its alignment. With size 100x50, an 8x8
        /// thumb and divisors of 2, Left gives X=-4, Center gives (100-8)/2=46 and Right gives
        /// 100-8/2=96. In the Right and Bottom cases only the thumb size is divided, not the size
        /// difference. Stretch, or any other alignment, leaves that axis at 0.
        /// </summary>
        public static Point GetThumbOffset(Size size,double thumbWidth,double thumbHeight,double thumbWidthDivide,double thumbHeightDivide,HorizontalAlignment horizontalAlignment,VerticalAlignment verticalAlignment)
        {
            // The checks use exact equality, so only a divisor of exactly zero is rejected.
            if(thumbWidthDivide==0)
                throw new ArgumentException("thumbWidthDivide can not be Zero.");
            if(thumbHeightDivide==0)
                throw new ArgumentException("thumbHeighDivide can not be Zero.");
            Point offset=default(Point);
            switch(horizontalAlignment)
            {
                case HorizontalAlignment.Left:
                offset.X -= thumbWidth/thumbWidthDivide;
                break;
                case HorizontalAlignment.Center:
                offset.X += (size.Width-thumbWidth)/thumbWidthDivide;
                break;
                case HorizontalAlignment.Right:
                offset.X += size.Width-thumbWidth/thumbWidthDivide;
                break;
            }
            switch(verticalAlignment)
            {
                case VerticalAlignment.Top:
                offset.Y -= thumbHeight/thumbHeightDivide;
                break;
                case VerticalAlignment.Center:
                offset.Y += (size.Height-thumbHeight)/thumbHeightDivide;
                break;
                case VerticalAlignment.Bottom:
                offset.Y += size.Height-thumbHeight/thumbHeightDivide;
                break;
            }
            return offset;
        }
        /// <summary>
        /// A thumb-sized rectangle moved by GetThumbOffset; with the example above, Right and Top
        /// give (96,-4,8,8).
        /// </summary>
        public static Rect GetThumbRect(Size size,double thumbWidth,double thumbHeight,double thumbWidthDivide,double thumbHeightDivide,HorizontalAlignment horizontalAlignment,VerticalAlignment verticalAlignment)
        {
            Rect rect=new Rect(0,0,thumbWidth,thumbHeight);
            var offset = GetThumbOffset(size,thumbWidth,thumbHeight,thumbWidthDivide,thumbHeightDivide,horizontalAlignment,verticalAlignment);
            rect.X+=offset.X;
            rect.Y+=offset.Y;
            return rect;
        }
        /// <summary>
        /// The rotation center is the element's pivot expressed in the thumb's own coordinates. A
        /// Center pivot of (50,25) and a thumb offset of (96,-4) give a center of (-46,29).
        /// </summary>
        public static Transform GetThumbRotateTransform(object element,Size size,double thumbWidth,double thumbHeight,double thumbWidthDivide,double thumbHeightDivide,HorizontalAlignment horizontalAlignment,VerticalAlignment verticalAlignment)
        {
            double angle=ShapeRotate.GetAngle((DependencyObject)element);
            var origin=GetRotateOrigin(element,size);
            var center=new Point(origin.X,origin.Y);
            var offset=GetThumbOffset(size,thumbWidth,thumbHeight,thumbWidthDivide,thumbHeightDivide,horizontalAlignment,verticalAlignment);
            center.X-=offset.X;
            center.Y-=offset.Y;
            return new RotateTransform(angle,center.X,center.Y);
        }
        /// <summary>
        /// The element matrix is wrapped between two translations so that it acts on points given
        /// relative to the thumb.
        /// </summary>
        public static Matrix GetThumbMatrix(object element,Size size,double thumbWidth,double thumbHeight,double thumbWidthDivide,double thumbHeightDivide,HorizontalAlignment horizontalAlignment,VerticalAlignment verticalAlignment)
        {
            DrawPrm drawPrm=PropertiesParser.ParseForMatrix((UIElement)element);
            var matrix=FGLMatrix.FGLGetMatrix(TRect.ConvertFrom(new Rect(0,0,size.Width,size.Height)),drawPrm);
            var offset=GetThumbOffset(size,thumbWidth,thumbHeight,thumbWidthDivide,thumbHeightDivide,horizontalAlignment,verticalAlignment);
            // The prepended translation is applied to points first, moving them from thumb space
            // into element space. The appended one moves the result back, so the thumb follows the
            // element's transform around its own position.
            matrix.TranslatePrepend(offset.X,offset.Y);
            matrix.Translate(-offset.X,-offset.Y);
            return matrix;
        }
        /// <summary>
        /// Uses the view's own Width and Height. A view that is not a GraphicsBase yields the
        /// identity matrix.
        /// </summary>
        public static Matrix GetDesignItemMatrix(object designItem)
        {
            if(designItem==null)
                throw new ArgumentNullException("designItem");
            GraphicsBase graphic=((DesignItem)designItem).View as GraphicsBase;
            if(graphic!=null)
                return GetElementMatrix(graphic,graphic.Width,graphic.Height);
            return Matrix.Identity;
        }
        /// <summary>
        /// Like the overload above, but the caller supplies the size, for example a size not yet
        /// applied to the view.
        /// </summary>
        public static Matrix GetDesignItemMatrix(object designItem,double width,double height)
        {
            if(designItem==null)
                throw new ArgumentNullException("designItem");
            GraphicsBase graphic=((DesignItem)designItem).View as GraphicsBase;
            if(graphic!=null)
                return GetElementMatrix(graphic,width,height);
            return Matrix.Identity;
        }
        /// <summary>
        /// The element must be both a UIElement and a FrameworkElementBase, because the two casts
        /// feed Parse with the element and its ColorBits.
        /// </summary>
        public static Matrix GetElementMatrix(object element,double width,double height)
        {
            var drawPrm=PropertiesParser.Parse((UIElement)element,((FrameworkElementBase)element).ColorBits);
            return FGLMatrix.FGLGetMatrix(TRect.ConvertFrom(new Rect(new Point(0,0),new Size(width,height))),drawPrm);
        }
        /// <summary>
        /// Conjugates a rotation by a translation so that it turns about the pivot and not about
        /// (0,0). A relative origin of (0.5,0.5) on 100x50 rotates about (50,25).
        /// </summary>
        public static Matrix GetRotateMatrix(Point relativeOrigin,double angle,double width,double height)
        {
            double centerX=relativeOrigin.X*width;
            double centerY=relativeOrigin.Y*height;
            Matrix matrix=Matrix.Identity;
            matrix.Translate(-centerX,-centerY);
            matrix.Rotate(angle);
            matrix.Translate(centerX,centerY);
            return matrix;
        }
        /// <summary>
        /// Matrix is a value type, so the translations below change only this method's copy and not
        /// the caller's matrix.
        /// </summary>
        public static Rect ArrangeRect(Matrix matrix,Rect bounds,Point relativeOrigin,Size size,Point relativeAnchor,Point anchorPosition)
        {
            // The pivot shifts by the relative origin times the change in size, so a resized
            // rectangle turns about the matching point. Growing from 100 to 120 wide with origin X
            // 0.5 moves it by 10.
            double offsetX=relativeOrigin.X*(size.Width-bounds.Width);
            double offsetY=relativeOrigin.Y*(size.Height-bounds.Height);
            matrix.TranslatePrepend(-offsetX,-offsetY);
            matrix.Translate(offsetX,offsetY);
            // The anchor corner of the new size is transformed, and the rectangle is then placed
            // so that this transformed corner lands exactly on anchorPosition. With an identity
            // matrix and anchor (0,0), the top-left becomes anchorPosition.
            var anchor=matrix.Transform(new Point(relativeAnchor.X*size.Width,relativeAnchor.Y*size.Height));
            var left=anchorPosition.X-anchor.X;
            var top=anchorPosition.Y-anchor.Y;
            return new Rect(left,top,size.Width,size.Height);
        }
        /// <summary>
        /// Corners 0 to 3 run top-left, top-right, bottom-right, bottom-left in local space. After
        /// the transform, the leftmost and topmost corners and their diagonal partners are scaled
        /// in turn. Width and height are recovered by projecting each diagonal onto the rotated
        /// axes.
        /// </summary>
        public static Rect ScaleRotatedRect(Matrix matrix,Rect bounds,Point relativeOrigin,double angle,double scaleX,double scaleY)
        {
            Point[] corners=new Point[4];
            var transform=matrix;
            transform.Translate(bounds.Left,bounds.Top);
            corners[0]=transform.Transform(new Point());
            corners[1]=transform.Transform(new Point(bounds.Width,0));
            corners[2]=transform.Transform(new Point(bounds.Width,bounds.Height));
            corners[3]=transform.Transform(new Point(0,bounds.Height));
            int minXIndex=0,minYIndex=0;
            FindMinIndices(corners,ref minXIndex,ref minYIndex);
            int oppositeXIndex,oppositeYIndex;
            // Corners two apart are diagonal, so adding or subtracting 2 picks the opposite
            // corner: 0 with 2, 1 with 3.
            if(minXIndex>1)
                oppositeXIndex=minXIndex-2;
            else
                oppositeXIndex=minXIndex+2;
            if(minYIndex>1)
                oppositeYIndex=minYIndex-2;
            else
                oppositeYIndex=minYIndex+2;
            angle=DegreesToRadians(angle);
            corners[minXIndex].X*=scaleX;
            corners[oppositeXIndex].X*=scaleX;
            Vector edge=corners[oppositeXIndex]-corners[minXIndex];
            // The diagonal's angle is measured against the rotation angle, so cos and sin split
            // its length into the unrotated width and height.
            double edgeAngle=DegreesToRadians(Vector.AngleBetween(new Vector(1,0),edge))-angle;
            double cos=Math.Abs(Math.Cos(edgeAngle));
            double sin=Math.Abs(Math.Sin(edgeAngle));
            // The min-Y corner is rebuilt along the first axis. Where it shares a height edge (1-2 or
            // 3-0) with the min-X corner, that edge is the height, so the two factors trade places.
            if((minXIndex+minYIndex)%4==3)
            {
                double swap=cos;cos=sin;sin=swap;
            }
            double width=edge.Length*cos;
            double height=edge.Length*sin;
            Vector direction=edge;
            direction.Normalize();
            // These vectors turn the diagonal direction back by edgeAngle to get the rotated width
            // and height directions. They are used to rebuild the other diagonal from the min-X
            // corner.
            var widthAxis=new Vector(direction.X*cos+direction.Y*sin,direction.Y*cos-direction.X*sin);
            var heightAxis=new Vector(direction.X*sin-direction.Y*cos,direction.X*cos+direction.Y*sin);
            corners[minYIndex]=corners[minXIndex]+widthAxis*width;
            corners[oppositeYIndex]=corners[minXIndex]+heightAxis*height;
            corners[minYIndex].Y*=scaleY;
            corners[oppositeYIndex].Y*=scaleY;
            // After the Y scaling, the second diagonal is measured the same way to get the final
            // width and height.
            edge=corners[oppositeYIndex]-corners[minYIndex];
            edgeAngle=DegreesToRadians(Vector.AngleBetween(new Vector(1,0),edge))-angle;
            cos=Math.Abs(Math.Cos(edgeAngle));
            sin=Math.Abs(Math.Sin(edgeAngle));
            width=edge.Length*cos;
            height=edge.Length*sin;
            // Picks which local corner of the new rectangle matches the min-Y corner; index 0
            // keeps the default (0,0). ArrangeRect pins that corner to the scaled point.
            Point anchor=default(Point);
            if(minYIndex==1)
            {
                anchor=new Point(1,0);
            }
            else if(minYIndex==2)
            {
                anchor=new Point(1,1);
            }
            else if(minYIndex==3)
            {
                anchor=new Point(0,1);
            }
            return ArrangeRect(matrix,bounds,relativeOrigin,new Size(width,height),anchor,corners[minYIndex]);
        }
        /// <summary>
        /// X uses a strict comparison, so ties keep the first index, while Y uses &lt;=, so ties
        /// keep the last. For an unrotated rectangle this gives min-X 0 and min-Y 1, two different
        /// corners. An empty list throws, and both out values are reset before the scan.
        /// </summary>
        static void FindMinIndices(IList<Point> points,ref int minXIndex,ref int minYIndex)
        {
            if(points.Count<1)
                throw new ArgumentException("pt");
            double minX=points[0].X;
            double minY=points[0].Y;
            minXIndex=0;minYIndex=0;
            for(int index=1;index<points.Count;index++)
            {
                if(points[index].X<minX)
                {
                    minX=points[index].X;
                    minXIndex=index;
                }
                if(points[index].Y<=minY)
                {
                    minY=points[index].Y;
                    minYIndex=index;
                }
            }
        }
        /// <summary>
        /// 180 degrees gives pi.
        /// </summary>
        static double DegreesToRadians(double degrees)
        {
            return degrees*Math.PI/180.0;
        }

        /// <summary>
        /// The item must be a DesignItem. The name comes from the graphic its services' provider
        /// returns: DisplayName when that graphic is an IComponent, and otherwise its ToString
        /// text.
        /// </summary>
        public static string GetDisplayName(object item)
        {
            if(item==null)
                throw new ArgumentNullException("item");
            var designItem=(DesignItem)item;
            IGraphic graphic=ServiceContainerExtension.GetGraphicsProvider(designItem.Services).GetGraphic(designItem);
            IComponent component=graphic as IComponent;
            if(component!=null)
                return component.DisplayName;
            return graphic.ToString();
        }
    }
}
