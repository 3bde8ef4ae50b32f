/*
 * Drives an interactive resize of a multi-item selection. Start captures the selection's common
 * bounds and the dragged handle's alignment. Each Resize turns the drag vector into new bounds,
 * which are shown only on the tool adorner. Commit applies those bounds to the items inside one
 * change group, while Abort or Dispose drops the preview without touching the items. Calls must
 * run as Start, any number of Resize, then Commit or Abort, because Resize and Commit read the
 * bounds Start stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ICSharpCode.Core;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Extensions.Zoom;
using FenviDor.GraphicsDesigner.Operations.Resize;

namespace App.Resizing
{
    class ResizeOperation : IResizeOperation, IDisposable
    {
        private readonly ICollection<DesignItem> selectedItems;
        private readonly DesignContext context;
        private PlacementAlignment alignment;
        private Rect originalBounds;
        private Rect newBounds;
        private readonly IToolAdorner adorner;

        /// <summary>
        /// 初始化 <see cref="ResizeOperation"/> 类的新实例。
        /// </summary>
        /// <param name="selectedItems">所选择的原件。</param>
        /// <param name="context">当前的更改环境。</param>
        public ResizeOperation(ICollection<DesignItem> selectedItems, DesignContext context)
        {
            // Fewer than two items is rejected, so this operation only serves multi-selections.
            if (selectedItems == null || selectedItems.Count < 2)
                throw new ArgumentException("selectedItems");
            if (context == null)
                throw new ArgumentException("context");

            this.selectedItems = selectedItems;
            this.context = context;
            // The adorner draws the preview rectangle; the items themselves are not changed until
            // Commit.
            this.adorner = ServiceContainerExtension.GetService<IToolAdorner>(context.Services);
        }

        public void Dispose()
        {
            Abort();
        }

        public void Start(PlacementAlignment a)
        {
            this.alignment = a;
            this.originalBounds = PlacementOperationExtensions.GetCommonBounds(selectedItems);
            // Starting newBounds at the original bounds means a Commit with no Resize reapplies
            // the unchanged bounds.
            this.newBounds = this.originalBounds;
            adorner.Start(originalBounds);
        }

        public void Resize(Vector vector)
        {
            // The result depends only on originalBounds and this vector, so vector is the total
            // drag since Start, not a step since the last call.
            this.newBounds = CalculateDelta(vector);
            adorner.Resize(newBounds);
        }

        public void Commit()
        {
            ChangeGroup g = null;
            // The preview is cleared before the real change is applied to the items.
            adorner.Abort();
            g = context.OpenGroup(StringParser.Parse("${res:ResizeOperation}"), selectedItems);
            try
            {
                selectedItems.Resize(this.newBounds, false);
                g.Commit();
            }
            finally
            {
                if (g != null)
                    g.Dispose();
            }
        }

        public void Abort()
        {
            adorner.Abort();
        }

        #region 私有方法
        /// <summary>
        /// 根据指定的移动向量计算变动控件的大小。
        /// </summary>
        /// <param name="v">移动向量。</param>
        /// <returns>计算的变化大小。</returns>
        private Rect CalculateDelta(Vector v)
        {
            Point p = this.originalBounds.TopLeft;
            double dh = ZoomSettingInfo.Instance.CurrentZoom;
            double dv = ZoomSettingInfo.Instance.CurrentZoom;
            // Dividing by the zoom turns the screen drag into design units; at zoom 2, a 40-pixel
            // drag becomes 20 units.
            double dx = v.X / dh;
            double dy = v.Y / dv;
            Vector vector = this.TransformPlacementVectorToContainerVector(new Vector(dx, dy));
            // Width and height never drop below 2; with width 100 and vector.X of -150, vector.X
            // becomes -98 and the width becomes 2.
            if (vector.X + this.originalBounds.Width < 2)
                vector.X = 2 - this.originalBounds.Width;
            if (vector.Y + this.originalBounds.Height < 2)
                vector.Y = 2 - this.originalBounds.Height;
            double newX, newY;

            // Only a Left or Top handle moves the origin, so the opposite edge stays fixed. For
            // example, bounds at X 10 with width 100, zoom 2, a Left handle and a drag of -40 give
            // vector.X 20, newX -10 and width 120, so the right edge stays at 110.
            newX = (alignment.Horizontal == System.Windows.HorizontalAlignment.Left) ? p.X - vector.X : p.X;
            newY = (alignment.Vertical == System.Windows.VerticalAlignment.Top) ? p.Y - vector.Y : p.Y;

            double newWidth = this.originalBounds.Width + vector.X;
            double newHeight = this.originalBounds.Height + vector.Y;

            return new Rect(new Point(newX, newY), new Size(newWidth, newHeight));
        }

        /// <summary>
        /// For a Left or Top handle, dragging toward smaller coordinates grows the box, so that
        /// component is negated. A Right or Bottom handle keeps the sign, and any other alignment
        /// leaves that axis unchanged.
        /// </summary>
        private Vector TransformPlacementVectorToContainerVector(Vector vector)
        {
            double deltaX;
            double deltaY;
            if (this.alignment.Vertical == System.Windows.VerticalAlignment.Top)
            {
                deltaY = -vector.Y;
            }
            else if (this.alignment.Vertical == System.Windows.VerticalAlignment.Bottom)
            {
                deltaY = vector.Y;
            }
            else
            {
                deltaY = 0;
            }
            if (alignment.Horizontal == System.Windows.HorizontalAlignment.Left)
                deltaX = -vector.X;
            else
                deltaX = (this.alignment.Horizontal == System.Windows.HorizontalAlignment.Right) ? vector.X : 0;
            return new Vector(deltaX, deltaY);
        }
        #endregion
    }
}
