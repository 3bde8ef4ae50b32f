using System.Runtime.Serialization;

namespace FenviDor.HMI.SplashScreen
{
    /// <summary>
    /// 闪屏配置DTO
    /// </summary>
    [DataContract(Name = "SplashScreenConfig", Namespace = DataContractConstants.Namespace)]
    public class SplashScreenConfigDto : FenviDor.Model.XmlFileModelBaseDto
    {
        #region Properties

        /// <summary>
        /// 获取或设置是否启用闪屏
        /// </summary>
        [DataMember(Name = nameof(IsEnabled), EmitDefaultValue = false)]
        public bool IsEnabled { get; set; }

        /// <summary>
        /// 获取或设置 背景画面是否使用启动闪屏显示
        /// </summary>
        /// <remarks>
        /// 为了数据兼容考虑，之前的工程都没有这个属性，并且也不应该有这个属性
        /// 将其定义为null，则我可以兼容null和true
        /// </remarks>
        [DataMember(Name = nameof(IsSplashScreenEnabled), EmitDefaultValue = true)]
        public bool? IsSplashScreenEnabled { get; set; }
        
        /// <summary>
        /// 获取或设置宽度
        /// </summary>
        [DataMember(Name = nameof(CanvasWidth), EmitDefaultValue = false)]
        public int? CanvasWidth { get; set; }

        /// <summary>
        /// 获取或设置高度
        /// </summary>
        [DataMember(Name = nameof(CanvasHeight), EmitDefaultValue = false)]
        public int? CanvasHeight { get; set; }

        /// <summary>
        /// 获取或设置X坐标
        /// </summary>
        [DataMember(Name = nameof(X), EmitDefaultValue = false)]
        public int X { get; set; }

        /// <summary>
        /// 获取或设置Y坐标
        /// </summary>
        [DataMember(Name = nameof(Y), EmitDefaultValue = false)]
        public int Y { get; set; }

        /// <summary>
        /// 获取或设置闪屏窗口宽度
        /// </summary>
        [DataMember(Name = nameof(Width), EmitDefaultValue = false)]
        public int Width { get; set; }

        /// <summary>
        /// 获取或设置闪屏窗口高度
        /// </summary>
        [DataMember(Name = nameof(Height), EmitDefaultValue = false)]
        public int Height { get; set; }

        /// <summary>
        /// 获取或设置闪屏窗口背景颜色
        /// </summary>
        [DataMember(Name = nameof(BackgroundColor), EmitDefaultValue = false)]
        public string BackgroundColor { get; set; }

        /// <summary>
        /// 获取或设置闪屏背景图片路径
        /// </summary>
        [DataMember(Name = nameof(ImagePath), EmitDefaultValue = false)]
        public string ImagePath { get; set; }

        #endregion
    }
}
