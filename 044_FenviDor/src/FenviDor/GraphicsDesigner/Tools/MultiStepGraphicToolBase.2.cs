/*
 * Creates a graphic through several mouse clicks. The first left press starts an insertion
 * gesture, which creates the graphic and its design item inside an undo change group and a resize
 * placement operation. Each later point goes to SetGraphicPosition, and the gesture then commits
 * or cancels. Before committing, the model's settings dialog is shown, and only an explicit true
 * result keeps the item. Commit and cancel both switch back to the pointer tool.
 */
using AlignmentLayout;
using FenviDor.GraphicsDesigner.Gestures;
using FenviDor.GraphicsDesigner.Operations;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;
using System.Windows;
using System.Windows.Input;
using FenviDor.GraphicsDesign;

namespace FenviDor.GraphicsDesigner.Tools
{
   /// <summary>
   /// 在绘图面板中采用多步骤创建绘图元素工具的基类。
   /// </summary>
   public abstract class MultiStepGraphicToolBase<T> : GraphicToolBase<T> where T : GraphicsBase
   {
      #region Public Properties

      public override Cursor Cursor => Cursors.Pen;

      #endregion Public Properties

      #region Protected Methods

      protected override void DesignPanelMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
      {
         // A press that has any other button held along with the left one is ignored.
         if (!MouseGestureBase.IsOnlyButtonPressed(e, MouseButton.Left))
         {
            return;
         }
         // One gesture is created per tool and reused, and a press while it is running does not
         // restart it.
         if (gesture == null)
         {
            gesture = new InsertGesture(this);
         }
         if (!gesture.IsStarted)
         {
            gesture.Start(sender as ObraFenPanel, e);
         }
      }

      /// <summary>
      /// 设置图形的坐标。
      /// </summary>
      /// <param name="graphic"></param>
      /// <param name="curPt"></param>
      /// <param name="pointIndex">置设中心为0，否则从1开始。</param>
      protected virtual void SetGraphicPosition(T graphic, Point curPt, int pointIndex)
      {
      }

      /// <summary>
      /// 图形绘制已经完成。
      /// </summary>
      /// <param name="createdItem">新创建的绘图元素。</param>
      protected virtual void OnGraphicComplated(DesignItem createdItem)
      {
      }

      /// <summary>
      /// 创建完成后
      /// </summary>
      /// <param name="graphic"></param>
      /// <returns></returns>
      protected virtual bool CanCommit(T graphic)
      {
         return true;
      }

      #endregion Protected Methods

      #region Private Fields

      // 鼠标操作助手。
      private InsertGesture gesture = null;

      #endregion Private Fields

      #region Nested Types

      private class InsertGesture : MultiClickDetectionMouseGesture
      {
         public InsertGesture(MultiStepGraphicToolBase<T> owner)
         {
            _owner = owner;
         }

         protected override void OnStarted(Point startPoint)
         {
            _root = DesignPanel.Context.RootItem;
            // Without a root that supports placement, no item is created and the fields keep their
            // previous values.
            if (_root == null || _root.GetBehavior<IPlacementBehavior>() == null)
            {
               return;
            }
            _item = InitializeNewItem(DesignPanel.Context);
            // Placement starts as a resize from a zero-size rectangle at the press point.
            _operation = PlacementOperation.TryStartInsertNewComponents(_root, new[] { _item }, new[] { new Rect(startPoint, default(Size)) }, PlacementType.Resize);
            DesignItemExtension.DoNotDocument(_item, new Rect(startPoint, new Size(1, 1)));
         }

         protected override void SetPoint(int pointIndex, Point position)
         {
            _owner.SetGraphicPosition(_graphic, position, pointIndex);
            // After the subclass moves a point, the graphic's own bounding rectangle is applied to
            // its layout, so the shown bounds follow the points.
            PlacementAlignmentExtensions.ApplyRect(_graphic, _graphic.GetGraphicRect());
         }

         protected override void OnComplated()
         {
            IGraphic model = ServiceContainerExtension.GetGraphicsProvider(_item.Services).GetGraphic(_item);
            // A shape the subclass rejects is cancelled before the settings dialog is shown.
            if (!_owner.CanCommit(_graphic))
            {
               OnCanceled();
               return;
            }
            bool? result = SettingOperation.ShowSetting(model, _item, null);
            // Both false and null cancel.
            if (result != true)
            {
               OnCanceled();
               return;
            }
            if (_graphic != null)
            {
               _graphic.DrawingMode = DrawingMode.Free;
            }
            // The subclass hook and the layout sync run while the placement operation is still
            // open. The placement is committed before the enclosing change group, so the undo
            // entry wraps the whole insertion.
            if (_operation != null)
            {
               _owner.OnGraphicComplated(_item);
               DesignItemExtension.SyncShapeLayout(_item);
               _operation.Commit();
               _operation = null;
            }
            if (_chgGrp != null)
            {
               _chgGrp.Commit();
               _chgGrp = null;
            }
            // The check matches any tool of this generic type with the same T, not only the owner.
            if (Services.Tool.CurrentTool is MultiStepGraphicToolBase<T>)
            {
               Services.Tool.CurrentTool = Services.Tool.PointerTool;
            }
            Services.Selection.SetSelectedComponents(new[] { _item });
         }

         private DesignItem InitializeNewItem(DesignContext ctx)
         {
            _graphic = _owner.CreateGraphic();
            _graphic.DrawingMode = DrawingMode.Drawing;
            DesignItem item = ctx.Services.Component.RegisterComponentForDesigner(_graphic);
            // The group is opened right after registration. The default initializers and the root
            // graphic registration below therefore fall into the same undo entry, named by
            // GroupName.
            _chgGrp = item.OpenGroup(_owner.GroupName);
            ctx.Services.ExtensionManager.ApplyDefaultInitializers(item);
            IGraphic model = _owner.CreateModel();
            ServiceContainerExtension.GetRootGraphicRegistry(ctx.Services).RegisterRootGraphic(model, item);
            return item;
         }

         /// <summary>
         /// 取消创建。
         /// </summary>
         protected override void OnCanceled()
         {
            if (_graphic != null)
            {
               _graphic.DrawingMode = DrawingMode.Free;
            }
            if (_operation != null)
            {
               // The placement is aborted before the change group. Each field is nulled after use,
               // so a second cancel or completion skips it.
               _operation.Abort();
               _operation = null;
            }
            if (_chgGrp != null)
            {
               _chgGrp.Abort();
               _chgGrp = null;
            }
            if (Services.Tool.CurrentTool is MultiStepGraphicToolBase<T>)
            {
               Services.Tool.CurrentTool = Services.Tool.PointerTool;
            }
         }

         private readonly MultiStepGraphicToolBase<T> _owner;

         private DesignItem _root;

         private DesignItem _item;

         /// <summary>
         /// Stays in DrawingMode.Drawing from creation until a commit or cancel sets it back to
         /// Free.
         /// </summary>
         private T _graphic;

         private PlacementOperation _operation;

         private ChangeGroup _chgGrp;
      }

      #endregion Nested Types
   }
}
