/*
 * Provides the frame types for the window's property tabs and for the properties root, which
 * WindowLocationTable instantiates. Each type keeps its string Id, copies itself with Clone and
 * builds a display text in GetDescription from a resource key resolved by StringParser. The tab
 * types derive from TabItemLocationFrame, and the properties root derives from
 * IdentityLocationFrame. The types differ only in their resource key and in what follows it in the
 * description.
 */
using FenviDor.Locating;
using Torvoto.Annotations;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Window
{
    /// <summary>
    /// 代表窗口的定位帧。
    /// </summary>
    public class NormalLocationFrame : TabItemLocationFrame
    {
        /// <summary>
        /// 初始化 NormalLocationFrame 类的新实例。
        /// </summary>
        public NormalLocationFrame([NotNull] string id)
            : base(id)
        {
        }


        /// <summary>
        /// 创建此实例的副本。
        /// </summary>
        /// <returns>此实例的副本。</returns>
        public override LocationFrame Clone()
        {
            // Clone returns the concrete type rather than a base frame, so the copy keeps this
            // type's GetDescription. Every Clone in this file follows the same rule.
            return new NormalLocationFrame(Id);
        }

        /// <summary>
        /// 获取当前定位帧的描述。
        /// </summary>
        public override string GetDescription()
        {
            // Only the resource text is returned, with no separator or Id appended, unlike most of
            // the other tab frames.
            return StringParser.Parse("${res:FenviDor.HMI.Window.BasicProperties}");
        }
    }

    /// <summary>
    /// 代表窗口的定位帧。
    /// </summary>
    public class TabBackLocationFrame : TabItemLocationFrame
    {
        /// <summary>
        /// 初始化 TabBackLocationFrame 类的新实例。
        /// </summary>
        public TabBackLocationFrame([NotNull] string id)
            : base(id)
        {
        }


        /// <summary>
        /// 创建此实例的副本。
        /// </summary>
        /// <returns>此实例的副本。</returns>
        public override LocationFrame Clone()
        {
            return new TabBackLocationFrame(Id);
        }

        /// <summary>
        /// 获取当前定位帧的描述。
        /// </summary>
        public override string GetDescription()
        {
            // This is the only frame here whose description ends with its Id. The TabBackground
            // frame, built with id "Background", is described as the resource text, then the
            // separator from Location.GetDescriptionHyphen, then "Background".
            return StringParser.Parse("${res:FenviDor.HMI.Window.BackgroundAndBorder}") + Location.GetDescriptionHyphen() + Id;
        }
    }

    /// <summary>
    /// 代表窗口的定位帧。
    /// </summary>
    public class ActionAndFunctionLocationFrame : TabItemLocationFrame
    {
        /// <summary>
        /// 初始化 ActionAndFunctionLocationFrame 类的新实例。
        /// </summary>
        public ActionAndFunctionLocationFrame([NotNull] string id)
            : base(id)
        {
        }


        /// <summary>
        /// 创建此实例的副本。
        /// </summary>
        /// <returns>此实例的副本。</returns>
        public override LocationFrame Clone()
        {
            return new ActionAndFunctionLocationFrame(Id);
        }

        /// <summary>
        /// 获取当前定位帧的描述。
        /// </summary>
        public override string GetDescription()
        {
            // The separator is appended with no Id after it. The data transmission and timer
            // frames below follow the same pattern.
            return StringParser.Parse("${res:FenviDor.HMI.Window.ActionAndFunctions}") + Location.GetDescriptionHyphen();
        }
    }

    /// <summary>
    /// 代表数据传送的定位帧。
    /// </summary>
    public class DataTransmissionLocationFrame : TabItemLocationFrame
    {
        /// <summary>
        /// 初始化 DataTransmissionLocationFrame 类的新实例。
        /// </summary>
        public DataTransmissionLocationFrame([NotNull] string id)
            : base(id)
        {
        }


        /// <summary>
        /// 创建此实例的副本。
        /// </summary>
        /// <returns>此实例的副本。</returns>
        public override LocationFrame Clone()
        {
            return new DataTransmissionLocationFrame(Id);
        }

        /// <summary>
        /// 获取当前定位帧的描述。
        /// </summary>
        public override string GetDescription()
        {
            // The text comes from a main-menu resource key rather than one under the window's
            // keys, and is followed by the separator alone.
            return StringParser.Parse("${res:XML.MainMenu.StudioComponent.DataTran}") + Location.GetDescriptionHyphen();
        }
    }

    /// <summary>
    /// 代表定时器的定位帧。
    /// </summary>
    public class TimerPartLocationFrame : TabItemLocationFrame
    {
        /// <summary>
        /// 初始化 TimerPartLocationFrame 类的新实例。
        /// </summary>
        public TimerPartLocationFrame([NotNull] string id)
            : base(id)
        {
        }


        /// <summary>
        /// 创建此实例的副本。
        /// </summary>
        /// <returns>此实例的副本。</returns>
        public override LocationFrame Clone()
        {
            return new TimerPartLocationFrame(Id);
        }

        /// <summary>
        /// 获取当前定位帧的描述。
        /// </summary>
        public override string GetDescription()
        {
            // As for the other tab frames, the separator ends the description and the Id is not
            // shown.
            return StringParser.Parse("${res:FenviDor.Components.Parts.TimerPart.TimerInfo.DisplayName}") + Location.GetDescriptionHyphen();
        }
    }

    /// <summary>
    /// 代表窗口属性的定位帧。
    /// </summary>
    public class ProperitesLocationFrame : IdentityLocationFrame
    {
        /// <summary>
        /// 初始化 ProperitesLocationFrame 类的新实例。
        /// </summary>
        public ProperitesLocationFrame([NotNull] string id)
            : base(id)
        {
        }


        /// <summary>
        /// 创建此实例的副本。
        /// </summary>
        /// <returns>此实例的副本。</returns>
        public override LocationFrame Clone()
        {
            // The copy is a ProperitesLocationFrame, so the properties root keeps its own
            // description after cloning.
            return new ProperitesLocationFrame(Id);
        }

        /// <summary>
        /// 获取当前定位帧的描述。
        /// </summary>
        public override string GetDescription()
        {
            // The root's description is only the resource text, with no separator, as with the
            // normal tab.
            return StringParser.Parse("${res:FenviDor.Components.Parts.PopupWindowPart.PopupWindowInfo.DisplayName}");
        }
    }
}
