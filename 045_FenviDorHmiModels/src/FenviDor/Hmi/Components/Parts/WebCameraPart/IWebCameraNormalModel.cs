/*
 * Declares the web camera normal settings that other code reads and edits, as implemented by
 * WebCameraNormalModel. Plain values have setters, while each of the six addresses is get-only, so
 * callers can reach an address object but cannot replace it.
 */
using System.Net;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Address;

namespace FenviDor.Hmi.Components.Parts.WebCameraPart
{
    public interface IWebCameraNormalModel
    {
        bool UseDefaultConfig { get; set; }

        string UserName { get; set; }

        string UserPwd { get; set; }

        IPAddress Ip { get; set; }

        int Port { get; set; }

        bool UseRegisterSetParameter { get; set; }

        /// <summary>
        /// The address is get-only here, but the implementing class has a public setter, reachable
        /// through the concrete type.
        /// </summary>
        IWritableAddress RegisterAddress { get; }

        bool UseRtspConfig { get; set; }

        string RtspAddress { get; set; }

        bool UseDynamicRtspSet { get; set; }

        IWritableAddress DynamicRtspAddress { get; }

        bool UseState { get; set; }

        IWritableAddress StateAddress { get; }

        bool UseScreenshotFunction { get; set; }

        IWritableAddress ScreenshotFunctionAddress { get; }

            
        /// <summary>
        /// 保存时设置的位置
        /// </summary>
        bool SaveSetLocation { get; set; }
        HistoryDataSaveTarget SaveTarget { get; set; }
            bool UseRegisterSetLocation { get; set; }
        IWritableAddress RegisterSetLocationAddress { get; }
            bool UseControl { get; set; }
        IWritableAddress ControlAddress { get; }

        bool UseFrameDrop { get; set; }
    }
}
