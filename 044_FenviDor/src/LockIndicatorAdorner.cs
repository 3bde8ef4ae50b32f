/*
 * Shows a 16×16 lock image over a selected element whenever that element is locked. The
 * constructor builds the image and a foreground adorner panel once and registers the panel as this
 * extension's adorner. OnInitialized subscribes to the item's property changes and sets the
 * starting visibility. Rotation changes re-arrange the panel, lock changes re-check visibility,
 * and OnRemove drops the subscription.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

/// <summary>
/// 选择状态的图元显示控制
/// </summary>
[ExtensionFor(typeof(FrameworkElement))]
[ExtensionFor(typeof(GroupCanvas))]
class LockIndicatorAdorner : SelectionAdornerProvider {
    public LockIndicatorAdorner()
    {
        // Lock图片显示
        this._Lock = new System.Windows.Controls.Image() {
            Width = 16,
            Height = 16
        };
        BitmapImage image = new BitmapImage();
        image.BeginInit();
        // The relative pack URI points to an image resource in the FenviDor.GraphicsDesigner
        // assembly, and UriSource must be set between BeginInit and EndInit.
        image.UriSource = new Uri("/FenviDor.GraphicsDesigner;component/Images/Lock.png", UriKind.Relative);
        image.EndInit();
        this._Lock.Source = image;
        // The placement ties the image to the adorned element's bounds, while Width and Height
        // keep the image itself at 16 pixels.
        AdornerPanel.SetPlacement(this._Lock, new FillAdornerPlacement());
        this._adornerPanel = new AdornerPanel { Order = AdornerOrder.Foreground };
        this._adornerPanel.Children.Add(this._Lock);
        this.Adorners.Add(this._adornerPanel);
    }
    /// <summary>
    /// 初始化
    /// </summary>
    protected override void OnInitialized()
    {
        base.OnInitialized();
        // The subscription is made before InitLock runs, so any later lock change reaches the
        // handler, and OnRemove must undo it.
        this.ExtendedItem.PropertyChanged += this.GraphicsBasePropertyChanged;
        this.InitLock();
    }

    /// <summary>
    /// 删除选择适配器触发适配方法
    /// </summary>
    protected override void OnRemove()
    {
        this.ExtendedItem.PropertyChanged -= this.GraphicsBasePropertyChanged;
        base.OnRemove();
    }
    /// <summary>
    /// 属性改变绑定方法
    /// </summary>
    /// <param name="sender">属性绑定类</param>
    /// <param name="e">属性绑定事件对象</param>
    private void GraphicsBasePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // A new rotate position or angle moves the element, so the panel is re-arranged to keep
        // the image aligned with it.
        if (e.PropertyName == FenviDor.GraphicsDesigner.Presentation.Media.ShapeRotate.RotatePositionProperty.Name ||
            e.PropertyName == FenviDor.GraphicsDesigner.Presentation.Media.ShapeRotate.AngleProperty.Name)
            this._adornerPanel.InvalidateArrange();
        if (e.PropertyName == DesignTimeProperties.IsLockedProperty.Name)
            this.InitLock();
    }


    /// <summary>
    /// 初始化Lock图片显示
    /// </summary>
    private void InitLock()
    {
        // 判断当前是否是锁定图元，隐藏或显示Lock图片
        this._Lock.Visibility = this.ExtendedItem.IsLocked(false) ? Visibility.Visible : Visibility.Collapsed;
    }
    readonly System.Windows.Controls.Image _Lock;
    readonly AdornerPanel _adornerPanel;
}
