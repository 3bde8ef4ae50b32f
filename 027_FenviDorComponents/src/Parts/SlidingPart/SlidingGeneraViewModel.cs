/*
 * Drives the slider's general property page. It keeps the read and write addresses on one data
 * type and keeps the model's Minimun and Maximun value types equal to the read address type. It
 * resets the scale step whenever that type changes, and it sets whether the parent's scale is
 * drawn reversed, based on the slider type and its direction. The constructor syncs the types and
 * sets the scale minimum without touching the stored Scale. OnActivate attaches four
 * PropertyChanged handlers and OnDeactivate detaches the same four, so all of this linking runs
 * only while the screen is active.
 */
using System;
using System.ComponentModel;
using System.Linq;
using FenviDor.Components.Parts.SlidingPart.DataSource;
using FenviDor.Hmi;
using FenviDor.Hmi.Options;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using FenviDor.View;

namespace FenviDor.Components.Parts.SlidingPart
{
    /// <summary>
    /// 滑动块常规ViewModel.
    /// </summary>
    public class SlidingGeneraViewModel : ScreenBase<SlidingGeneraInfo>
    {
        #region 变量
        /// <summary>
        /// Backing value for SacleMinimum; UpdateSacleMinimum sets it to 0.1 for floating types and
        /// 1 for all others.
        /// </summary>
        double scaleMin;
        #endregion

        #region 构造函数

        /// <summary>
        /// 滑动块常规属性绑定.
        /// </summary>
        /// <param name="info">滑动块常规模型.</param>
        public SlidingGeneraViewModel(SlidingGeneraInfo info)
        {
            // Model must be assigned first because both following calls read Model.ReadAddress;
            // passing true sets only the minimum exposed to the view and keeps the Scale value the
            // model was loaded with.
            Model = info;
            ChangedAddressDataType();
            UpdateSacleMinimum(true);
            DisplayName = StringParser.Parse(@"${res:FenviDor.Components.Parts.SlidingPart.SlidingGeneral.DisplayName}");
        }
        #endregion

        #region 属性
        /// <summary>
        /// 滑动块刻度最小值
        /// </summary>
        public double SacleMinimum
        {
            get { return scaleMin; }
            set { scaleMin = value; NotifyOfPropertyChange(() => SacleMinimum); }
        }
        /// <summary>
        /// 滑动块行程方向集合
        /// </summary>
        public SlidingShuttleDirectionNameValueCollection ShuttleDirectionCollection
        {
            get
            {
                // Fetch is called on every read of this property; the result is not cached here.
                return SlidingShuttleDirectionNameValueCollection.Fetch();
            }
        }

        /*滑动方向用于只为正和只为负时*/
        /// <summary>
        /// 滑动块滑动方向集合
        /// </summary>
        public SlidingSlidingDirectionNameValueCollection SlidingDirectionCollection
        {
            get
            {
                // Like ShuttleDirectionCollection, this calls Fetch on every read.
                return SlidingSlidingDirectionNameValueCollection.Fetch();
            }
        }
        #endregion

        #region 方法
        protected override object CreateView()
        {
            return new SlidingGeneralView();
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // These four subscriptions are mirrored exactly in OnDeactivate; adding a handler here
            // without removing it there would leave it attached after the page closes and attach
            // it again on the next activation.
            Model.PropertyChanged += Model_PropertyChanged;
            Model.ReadAddress.PropertyChanged += ReadAddress_PropertyChanged;
            Model.WriteAddress.PropertyChanged += WriteAddress_PropertyChanged;
            Model.Maximun.PropertyChanged += Maximun_PropertyChanged;
        }

        /// <summary>
        /// 属性改变时改变模型刻度方向.
        /// </summary>
        /// <param name="sender">调用对象.</param>
        /// <param name="e">属性改变时间.</param>
        void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to the slider type or to either direction recompute the scale reversal;
            // all other model properties are ignored here.
            if (e.PropertyName == SlidingGeneraInfo.TypeProperty.Name ||
                e.PropertyName == SlidingGeneraInfo.SlidingDirectionProperty.Name ||
                e.PropertyName == SlidingGeneraInfo.ShuttleDirectionProperty.Name)
            {
                SetScalePropertyInfoIsReverse();
            }
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            // Detach in the same set as OnActivate so no handler outlives the active screen.
            Model.PropertyChanged -= Model_PropertyChanged;
            Model.ReadAddress.PropertyChanged -= ReadAddress_PropertyChanged;
            Model.WriteAddress.PropertyChanged -= WriteAddress_PropertyChanged;
            Model.Maximun.PropertyChanged -= Maximun_PropertyChanged;
        }

        void Maximun_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any change inside Maximun reruns the model's rules for the Minimun property, so the
            // minimum's validation result is refreshed against the new maximum.
            Model.CheckRulesAndNotifyChanged(SlidingGeneraInfo.MinimunProperty);
        }

        void WriteAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A DataType change on the write address is copied to the read address, but only if
            // the read address allows writing its DataType; ReadAddress_PropertyChanged holds the
            // mirror-image rule.
            if (e.PropertyName == AddressInfo.DataTypeProperty.Name && Model.ReadAddress.CanWriteProperty(AddressInfo.DataTypeProperty))
            {
                Model.ReadAddress.DataType = Model.WriteAddress.DataType;
            }
            else if (e.PropertyName == AddressInfo.IsLabelAddressProperty.Name && Model.WriteAddress.CanWriteProperty(AddressInfo.DataTypeProperty))//地址标签化时读取映射地址变化，此时若类型不一致则类型不联动
            {
                // When IsLabelAddress changes, the copy runs the other way, from read to write,
                // and is gated on the write address's own DataType being writable.
                Model.WriteAddress.DataType = Model.ReadAddress.DataType;
            }
        }

        /// <summary>
        /// 改变地址类型时改变滑动块最值类型.
        /// </summary>
        /// <param name="sender">调用者</param>
        /// <param name="e">属性改变时间.</param>
        void ReadAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //类型联动
            if (e.PropertyName == AddressInfo.DataTypeProperty.Name && Model.WriteAddress.CanWriteProperty(AddressInfo.DataTypeProperty))
            {
                // Type linking from read to write, gated on the write address accepting a DataType
                // write.
                Model.WriteAddress.DataType = Model.ReadAddress.DataType;
            }
            else if (e.PropertyName == AddressInfo.IsLabelAddressProperty.Name && Model.ReadAddress.CanWriteProperty(AddressInfo.DataTypeProperty))//地址标签化时读取映射地址变化，此时若类型不一致则类型不联动
            {
                // On an IsLabelAddress change, the write address's type is pulled back into the
                // read address.
                Model.ReadAddress.DataType = Model.WriteAddress.DataType;
            }
            // Both branches reset Model.Scale to the step for the current type. A direct DataType
            // change always resets it; a TagName change resets it only if the tag lookup actually
            // changed the type.
            if (e.PropertyName == AddressInfo.DataTypeProperty.Name)
            {
                UpdateSacleMinimum(false);
            }
            else if (e.PropertyName == AddressInfo.TagNameProperty.Name && UpdateDataTypeByTag())
            {
                // The && short-circuit means UpdateDataTypeByTag is called only for TagName
                // changes, and it returns true only when it wrote a new DataType.
                UpdateSacleMinimum(false);
            }
            // This runs after every read-address property change, whichever branch was taken, so
            // the limit value types always end up equal to the read address type.
            ChangedAddressDataType();
        }

        /// <summary>
        /// 改变滑动块最值类型.
        /// </summary>
        private void ChangedAddressDataType()
        {
            // DataTypeIsEnabled is set to true around the writes and back to false after them, so
            // both limit variables finish with the flag off whatever its value was before.
            Model.Minimun.Variable.DataTypeIsEnabled = true;
            Model.Maximun.Variable.DataTypeIsEnabled = true;
            Model.Minimun.Variable.DataType = Model.ReadAddress.DataType;
            Model.Maximun.Variable.DataType = Model.ReadAddress.DataType;
            Model.Minimun.Variable.DataTypeIsEnabled = false;
            Model.Maximun.Variable.DataTypeIsEnabled = false;
        }

        /// <summary>
        /// 改变滑块刻度最小值范围.
        /// </summary>
        /// <param name="isLoad">是否为加载界面.</param>
        private void UpdateSacleMinimum(bool isLoad)
        {
            // Float and Double get a step of 0.1 and every other type gets 1. For example, if the
            // read address changes from Double to a non-floating type, SacleMinimum becomes 1 and,
            // since isLoad is false, Model.Scale is also overwritten with 1.
            if (Model.ReadAddress.DataType == FenviDor.Hmi.DataType.Float || Model.ReadAddress.DataType == FenviDor.Hmi.DataType.Double)
            {
                SacleMinimum = 0.1;
                if (!isLoad)
                {
                    Model.Scale = 0.1;
                }
            }
            else
            {
                SacleMinimum = 1;
                if (!isLoad)
                {
                    Model.Scale = 1;
                }
            }
        }

        /// <summary>
        /// 根据滚动条类型及滚动方向
        /// 设置刻度样式是否反向.
        /// </summary>
        private void SetScalePropertyInfoIsReverse()
        {
            // If the model's parent is not a SlidingInfo, nothing is changed.
            if (Model.Parent is SlidingInfo)
            {
                // The Sliding type takes its reversal from SlidingDirection and the Shuttle type
                // from ShuttleDirection; the other direction property is not consulted.
                switch (Model.Type)
                {
                    //滑动块
                    case GraphicsDesigner.Presentation.Shapes.SlidingType.Sliding:
                        switch (Model.SlidingDirection)
                        {
                            //只为负及正包含相等
                            case GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection.Top:
                            // Top and Left reverse the scale, as the build compiles them; Right and
                            // Bottom keep it forward.
                            case GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection.Left:
                                ((SlidingInfo)Model.Parent).SlidingScale.ScalePropertyInfo.IsReverse = true;
                                break;
                            case GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection.Right:
                            case GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection.Bottom:
                                ((SlidingInfo)Model.Parent).SlidingScale.ScalePropertyInfo.IsReverse = false;
                                break;
                            default:
                                // Any direction value not listed above throws from inside the
                                // PropertyChanged handler that called this method.
                                throw new ArgumentOutOfRangeException();
                        }
                        break;
                    //往返滚动条
                    case GraphicsDesigner.Presentation.Shapes.SlidingType.Shuttle:
                        // Only Clockwise and Anticlockwise are handled; any other value throws.
                        switch (Model.ShuttleDirection)
                        {
                            case GraphicsDesigner.Presentation.Shapes.SlidingShuttleDirection.Clockwise:
                                ((SlidingInfo)Model.Parent).SlidingScale.ScalePropertyInfo.IsReverse = false;
                                break;
                            // Anticlockwise shuttles draw the (arc) scale reversed, clockwise ones forward.
                            case GraphicsDesigner.Presentation.Shapes.SlidingShuttleDirection.Anticlockwise:
                                ((SlidingInfo)Model.Parent).SlidingScale.ScalePropertyInfo.IsReverse = true;
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        break;
                    default:
                        // Slider types other than Sliding and Shuttle throw as well.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// 通过TAG改变地址类型
        /// </summary>
        /// <returns></returns>
        private bool UpdateDataTypeByTag()
        {
            // The result is true only when this method writes a different DataType to the read
            // address; it stays false for an empty tag, no project, or no matching register.
            bool flag = false;
            if (!string.IsNullOrEmpty(Model.ReadAddress.TagName) && HmiServices.ProjectService.CurrentProject != null)
            {
                var service = HmiServices.ProjectService.CurrentProject.Services;
                // The read address's device id is mapped to a PLC id; a null result ends the
                // lookup with no change.
                int? id = service.DeviceService.GetPLCIdByDeviceId(Model.ReadAddress.DeviceId);
                if (id != null && service.DeviceTagLibraryService.IsTagDevice(id.Value))
                {
                    var regName = service.DeviceTagLibraryService.GetDataType(Model.ReadAddress.TagName, id.Value);
                    // For variable-tag devices, the data type name from the tag library is
                    // replaced; note that this lookup takes the raw DeviceId, while the first
                    // lookup takes the PLC id.
                    if (service.VariableTagLibraryService.IsVariableTagDevice(id.Value))
                    {
                        regName = service.VariableTagLibraryService.GetTagDataTypeByTagName(Model.ReadAddress.TagName, Model.ReadAddress.DeviceId);
                    }
                    // The first register whose Name equals the looked-up name supplies the
                    // DefaultDataType; if no register matches, reginfo is null and nothing
                    // changes.
                    var reginfo = service.DeviceService.GetRegInfosByDeviceId(id.Value).FirstOrDefault(t => t.Name.Equals(regName));
                    if (reginfo != null && reginfo.DefaultDataType != Model.ReadAddress.DataType)
                    {
                        flag = true;
                        Model.ReadAddress.DataType = reginfo.DefaultDataType;
                    }
                }
            }
            return flag;
        }
        #endregion

        #region 帮助
        public string HelpContextKey
        {
            get
            {
                // Fixed help key for this page.
                return "Slider";
            }
        }
        #endregion
    }
}
