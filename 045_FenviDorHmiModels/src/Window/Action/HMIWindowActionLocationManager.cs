/*
 * Resolves a location under a window action back to the value it points at, for reading or for
 * replacement. GetDataCore takes the first frame of the locating context and chooses the field
 * from it. A field can only be resolved while the model's ExecuteType uses it; otherwise the
 * result is false. Address frames may be followed by more frames, which go to an
 * AddressLocationManager for the address's own parts. MacroId and SwitchPage are leaves.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Window;
#pragma warning disable 0618
using FenviDor.HMI.Window;
#pragma warning restore 0618
using FenviDor.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Models.Address;

namespace FenviDor.Hmi.Models.Window.Action
{
    /// <summary>
    /// 表示HMI窗口操作定位管理器。
    /// </summary>
    public class HMIWindowActionLocationManager : LocationManager
    {
        #region Fields

        private readonly IHMIWindowActionModel _model;
        #endregion


        #region Constructors

        /// <summary>
        /// 构造实例。
        /// </summary>
        /// <param name="model">HMI窗口操作模型。</param>
        /// <exception cref="ArgumentNullException"><paramref name="model"/>为空。</exception>
        public HMIWindowActionLocationManager([NotNull] IHMIWindowActionModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            this._model = model;
        }
        #endregion


        #region Methods

        /// <summary>
        /// 尝试用指定的定位上下文定位当前地位管理器管理的属性。
        /// </summary>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            // Dequeue consumes the frame, so afterwards the context holds only the frames below
            // the action field. The HasFrame checks that follow rely on this.
            IdentityLocationFrame frame = locatingContext.Dequeue<IdentityLocationFrame>();

            if (frame == HMIWindowActionLocationTable.BitAddress)
            {
                // A location recorded while the action was a BitSetting fails here once the type
                // has changed, instead of handing out an address the action no longer writes.
                if (_model.ExecuteType != HMIWindowExecuteType.BitSetting)
                {
                    return false;
                }
                //没完了，就返回自身
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                        getData.Invoke(_model.BitAddress);
                    return true;
                }
                // Frames left after BitAddress describe a part of that address. The rest of the
                // context is therefore resolved by an address location manager over the same
                // address object.
                return new AddressLocationManager(_model.BitAddress).TryGetData<object>(locatingContext, getData);
            }

            if (frame == HMIWindowActionLocationTable.WordAddress)
            {
                if (_model.ExecuteType != HMIWindowExecuteType.WordSetting)
                {
                    return false;
                }
                //没完了，就返回自身
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                        getData.Invoke(_model.WordAddress);
                    return true;
                }
                // The word address follows the same rule: with no frames left the address itself
                // is returned, and otherwise the remaining frames go to an address location
                // manager.
                return new AddressLocationManager(_model.WordAddress).TryGetData<object>(locatingContext, getData);
            }
            
            if (frame == HMIWindowActionLocationTable.MacroId)
            {
                if (_model.ExecuteType != HMIWindowExecuteType.ExcuteMacro)
                {
                    return false;
                }
                // getData is optional; when it is null, the call only reports whether the field
                // can be located. Any frames left after MacroId are not read here.
                if (getData != null)
                    getData.Invoke(_model.MacroId);
                return true;
            }

            if (frame == HMIWindowActionLocationTable.SwitchPage)
            {
                if (_model.ExecuteType != HMIWindowExecuteType.SwitchPage)
                {
                    return false;
                }
                if (getData != null)
                    getData.Invoke(_model.SwitchPage);
                return true;
            }
            
            // Any other frame, including one from a different table, is not part of a window
            // action and is reported by an exception rather than by returning false.
            throw new NotRecognizedLocationFrameException(frame);
        }
        #endregion       
    }
}
