/*
 * Places a custom resize thumb on an adorner panel by choosing a size, then setting the thumb's
 * render transform and arrange rectangle from that size and the thumb's alignment.
 */
using ICSharpCode.WpfDesign.Adorners;
using System;
using System.Windows;
using System.Windows.Media;
namespace ThumbArrangement {
    class ThumbArranger : RotatedAdornerPlacements.RotatedAdornerPlacement{
        protected override void DoArrange(AdornerPanel panel,
UIElement _UIElement,Size size){
var _CustomResizeThumb=
_UIElement as FenviDor.GraphicsDesigner.Controls.CustomResizeThumb;
// Any element that is not a CustomResizeThumb stops arrangement with an exception, since its
// Alignment drives both placement calls.
if(_CustomResizeThumb ==null){
throw new System.ArgumentNullException();}
// Uses the adorned element's actual size when both dimensions are known, otherwise the size passed
// in.
var adornedElement=panel.AdornedElement as FrameworkElement;
if(adornedElement!=null&&!double.IsNaN(adornedElement.ActualWidth)&&
!double.IsNaN(adornedElement.ActualHeight))
{
size=new Size(adornedElement.ActualWidth,adornedElement.ActualHeight);
}
_UIElement.RenderTransform=
(Transform)MatrixFactory.RotationGeometry.OL0hP3o474(panel.AdornedElement,size,8,
8,2,2,_CustomResizeThumb.Alignment.Horizontal,
_CustomResizeThumb.Alignment.Vertical);
_UIElement.Arrange(MatrixFactory.RotationGeometry.PJvh8w4oA2(size,8,
8,2,2,_CustomResizeThumb.Alignment.Horizontal,
_CustomResizeThumb.Alignment.Vertical));
}
}}
