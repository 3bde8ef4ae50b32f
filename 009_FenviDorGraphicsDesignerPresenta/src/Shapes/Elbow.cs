namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    using System.Windows.Media;

    /// <summary>
    /// Elbow
    /// </summary>
    public class Elbow : GalleryViewer
    {
        /// <summary>
        /// 用户模拟窗口打开就绪
        /// </summary>
        public static bool IsFirstOpen = false;
        /// <summary>
        /// Initializes a new instance of the <see cref="Elbow"/> class.
        /// </summary>
        public Elbow()
        {
        }

        /// <summary>
        /// Gets or sets the shadow parameter.
        /// </summary>
        /// <value>
        /// The shadow parameter.
        /// </value>
        public static UserShadowParameter ShadowParameter { get; set; } = new UserShadowParameter();
    }

    /// <summary>
    /// UserShadowParameter
    /// </summary>
    public class UserShadowParameter
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is used.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is used; otherwise, <c>false</c>.
        /// </value>
        public bool IsUsed { get; set; }

        /// <summary>
        /// Gets or sets the color of the background.
        /// </summary>
        /// <value>
        /// The color of the background.
        /// </value>
        public Color ColorBackground { get; set; }

        /// <summary>
        /// Gets or sets the shadow x.
        /// </summary>
        /// <value>
        /// The shadow x.
        /// </value>
        public double ShadowX { get; set; }

        /// <summary>
        /// Gets or sets the shadow y.
        /// </summary>
        /// <value>
        /// The shadow y.
        /// </value>
        public double ShadowY { get; set; }
    }
}
