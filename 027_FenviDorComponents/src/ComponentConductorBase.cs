/*
 * Places each component's editor window beside the component's view on the design surface, and
 * remembers where the user left it. When the window's source is initialized, the position cached
 * for the model is reused or a new one is computed from the view's screen bounds. On closing, the
 * window's position is stored, along with the parent window's position and state. The cache is a
 * service in the active design context, so every conductor of the same model type in that context
 * shares it.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Torvoto.Obdetor.Commons.Windows.Interop;
using Torvoto.Presentation;
using FenviDor.Asynchronous;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components;
using FenviDor.Locating;
using FenviDor.Models;
using FenviDor.View;
using ICSharpCode.SharpDevelop.Gui;
using ICSharpCode.WpfDesign;
using System.Threading.Tasks;
using System.Threading;

namespace FenviDor.Components
{
    /// <summary>
    /// コンポーネントのビューコンダクタの抽象基底クラスです。
    /// </summary>
    /// <typeparam name="TModel">コンポーネントのモデル型</typeparam>
    public abstract class ComponentConductorBase<TModel> : ConductorBase<TModel> where TModel : IGraphic
    {
        protected ComponentConductorBase(TModel model) : base(model, true, false, false, true) { }

        /// <summary>
        /// Returns false, with both outputs left null, when the active view has no design surface
        /// or design context; the active view content must be an IGraphicsViewContent or the cast
        /// throws. A missing cache is created and registered on first use, so later calls in the
        /// same context get the same instance; being nested in a generic type,
        /// typeof(PositionCacheService) differs per TModel.
        /// </summary>
        private bool GetServices(out PositionCacheService ptcache, out IGraphicsProvider gfxProvider)
        {
            ptcache = null;
            gfxProvider = null;
            IGraphicsViewContent content =
                (IGraphicsViewContent)WorkbenchSingleton.Workbench.ActiveViewContent;
            if (content.DesignSurface == null)
                return false;
            DesignContext context = content.DesignContext;
            if (context == null)
                return false;
            gfxProvider = context.Services.GetService<IGraphicsProvider>();
            PositionCacheService svc = context.Services.GetService<PositionCacheService>();
            if (svc == null)
            {
                svc = new PositionCacheService();
                context.Services.AddService(typeof(PositionCacheService), svc);
            }
            ptcache = svc;
            return true;
        }

        /// <summary>
        /// ウィンドウがクローズされるときに発生するハンドラの実装です。
        /// </summary>
        /// <param name="sender">イベントのソース</param>
        /// <param name="e">イベント データ</param>
        protected override void OnWindowClosing(object sender, CancelEventArgs e)
        {
            PositionCacheService ptservice;
            IGraphicsProvider gfxProvider;
            if (!GetServices(out ptservice, out gfxProvider))
            {
                return;
            }
            Window wnd = sender as Window;
            // A window whose component had no design item or view was never placed here, so its
            // position is not cached; clearing the flag lets the next open decide again.
            if (NoUIElement)
            {
                NoUIElement = false;
                return;
            }
            // Keyed by the IGraphic instance, so reopening the editor for the same component can
            // restore this top-left corner.
            ptservice.SetPosition(Model, new Point(wnd.Left, wnd.Top));
            // The parent's position and state at close let the next open tell whether the main
            // window has since moved or changed state.
            if (ptservice.ParentWindow != null)
            {
                ptservice.LastParentWindowPosition =
                    new Point(ptservice.ParentWindow.Left, ptservice.ParentWindow.Top);
                ptservice.LastParentWindowState = ptservice.ParentWindow.WindowState;
            }
        }

        protected override void OnWindowSourceInitialized(object sender, EventArgs e)
        {
            Window wnd = sender as Window;
            PositionCacheService ptservice;
            IGraphicsProvider gfxProvider;
            if (!GetServices(out ptservice, out gfxProvider))
            {
                return;
            }

            // Without a design item or a view there are no bounds to place against, so the window
            // keeps its own position and NoUIElement tells the closing handler not to cache it.
            DesignItem di = gfxProvider.GetDesignItem(Model);
            if (di == null)
            {
                NoUIElement = true;
                return;
            }
            UIElement of = di.View;
            if (of == null)
            {
                NoUIElement = true;
                return;
            }
            ptservice.ParentWindow = Window.GetWindow(of);
            Point point;
            // flag requests a new position: true when nothing is cached for this model, or when
            // the recorded parent position and state both exist and the parent has moved (per
            // DoubleUtil.AreClose) or changed WindowState. If either recorded value is null, the
            // cached point is reused as is.
            bool flag = false;
            if (!ptservice.TryGetPosition(Model, out point))
            { flag = true; }
            else
            {
                Window parent = ptservice.ParentWindow;
                if (ptservice.LastParentWindowPosition != null)
                {
                    if (ptservice.LastParentWindowState != null)
                        if (!DoubleUtil.AreClose(ptservice.LastParentWindowPosition.Value.X, parent.Left) ||
                            !DoubleUtil.AreClose(ptservice.LastParentWindowPosition.Value.Y, parent.Top) ||
                            ptservice.LastParentWindowState != parent.WindowState)
                            flag = true;
                }
            }
            if (flag)
            {
                // Both measured dimensions are enlarged by twice the product of the system border
                // settings before placement.
                double ext = SystemParameters.Border * SystemParameters.BorderWidth * 2;
                point = GetWindowPosition(of, new Size(wnd.ActualWidth + ext, wnd.ActualHeight + ext));
            }
            wnd.Left = point.X;
            wnd.Top = point.Y;
        }

        private bool NoUIElement { get; set; }

        #region PositionCacheService
        /// <summary>
        /// Holds the last top-left corner per component, the parent window seen at the last open,
        /// and that parent's position and state at the last close; Dispose empties only the
        /// position map.
        /// </summary>
        private class PositionCacheService
        {
            private readonly Dictionary<IGraphic, Point> store =
                new Dictionary<IGraphic, Point>();

            public void SetPosition(IGraphic gfx, Point lt)
            {
                store[gfx] = lt;
            }
            public bool TryGetPosition(IGraphic gfx, out Point lt)
            {
                return store.TryGetValue(gfx, out lt);
            }

            public Point? LastParentWindowPosition { get; set; }
            public WindowState? LastParentWindowState { get; set; }
            public Window ParentWindow { get; set; }

            public void Dispose()
            {
                store.Clear();
            }
        }
        #endregion

        /// <summary>
        /// Tries the space right of, below, left of and above the element's screen bounds, taking
        /// the first that fits the whole window; beside the element the top is half of (bottom
        /// minus height). Example: working area 0,0 to 1920,1040, bounds right edge 1500, window
        /// 300×200: 1920−1500 = 420 ≥ 300, giving (1500, 420).
        /// </summary>
        private static Point GetWindowPosition(UIElement uie, Size wndSize)
        {
            double hor, ver;
            Window window = Window.GetWindow(uie);
            Rect workingArea = WpfScreen.From(window).WorkingArea;
            Rect bounds = GetBounds(uie, window);
            if (workingArea.Right - bounds.Right >= wndSize.Width)
            {
                hor = bounds.Right;
                ver = (workingArea.Bottom - (wndSize.Height)) / 2.0;
            }
            else if (workingArea.Bottom - bounds.Bottom >= wndSize.Height)
            {
                hor = (workingArea.Right - (wndSize.Width)) / 2.0;
                ver = bounds.Bottom;
            }
            else if (bounds.Left - workingArea.Left >= wndSize.Width)
            {
                hor = bounds.Left - wndSize.Width;
                ver = (workingArea.Bottom - (wndSize.Height)) / 2.0;
            }
            else if (bounds.Top - workingArea.Top >= wndSize.Height)
            {
                hor = (workingArea.Right - (wndSize.Width)) / 2.0;
                ver = bounds.Top - wndSize.Height;
            }
            else
            {
                // No side fits: if the left side is roomier, the window goes to the working area's
                // left edge when it then ends before the element's right edge, otherwise flush
                // right; if not, flush right.
                if (workingArea.Right - bounds.Right < bounds.Left - workingArea.Left)
                {
                    if (workingArea.Left + wndSize.Width < bounds.Right)
                    {
                        hor = workingArea.Left;
                        ver = (workingArea.Bottom - (wndSize.Height)) / 2.0;
                    }
                    else
                    {
                        hor = (workingArea.Right - (wndSize.Width));
                        ver = (workingArea.Bottom - (wndSize.Height)) / 2.0;
                    }
                }
                else
                {
                    hor = (workingArea.Right - (wndSize.Width));
                    ver = (workingArea.Bottom - (wndSize.Height)) / 2.0;
                }
            }
            // Right and bottom are clamped before left and top, so a window larger than the
            // working area ends up aligned to its left and top edges.
            if ((hor + wndSize.Width) > workingArea.Right)
                hor = (workingArea.Right - (wndSize.Width));
            if ((ver + wndSize.Height) > workingArea.Bottom)
                ver = workingArea.Bottom - (wndSize.Height);

            // 万が一、算出結果が画面外に行ってしまった時のために補正する
            if (hor < workingArea.Left)
                hor = workingArea.Left;
            if (ver < workingArea.Top)
                ver = workingArea.Top;

            return new Point(hor, ver);
        }

        private static Rect GetBounds(UIElement of, Window window)
        {

            // Bounds of the element and its descendants in its own coordinates; an empty result
            // becomes a zero-size rectangle at the element's origin before both corners are
            // converted to screen coordinates.
            Rect bounds = VisualTreeHelper.GetDescendantBounds(of);
            Point topLeft = bounds.TopLeft;
            Point bottomRight = bounds.BottomRight;

            if (bounds.IsEmpty)
            {
                topLeft = new Point();
                bottomRight = new Point();
            }
            Point topLeftBounds = of.PointToScreen(topLeft);
            Point bottomRightBounds = of.PointToScreen(bottomRight);
            return new Rect(topLeftBounds, bottomRightBounds);
        }

        /// <summary>
        /// ビューを再度フォーカスを当て、 指定されたコンテキストでの定義まで選択位置を移動させ最初の位置まで スクロールさせます。
        /// </summary>
        /// <param name="locatingContext">どのプロパティが選択されたかを特定します。</param>
        /// <param name="token">操作キャンセルトークン</param>
        /// <param name="errorCallback">エラーが発生した時のコールバック処理</param>
        public override System.Threading.Tasks.Task Locate(LocatingContext locatingContext, CancellationToken token,
            Action<Error> errorCallback)
        {
            // A top frame that is not an IdentityLocationFrame becomes null before the ==
            // comparison; only the comment entry of ComponentBaseModel.LocationTable goes to
            // LocatingHelper.LocateOnViewAttached, and every other frame goes to the base
            // conductor.
            if (locatingContext.Peek() as IdentityLocationFrame == ComponentBaseModel.LocationTable.Comment)
                return LocatingHelper.LocateOnViewAttached(locatingContext, token, errorCallback, this);
            else
                return base.Locate(locatingContext, token, errorCallback);
        }
    }
}
