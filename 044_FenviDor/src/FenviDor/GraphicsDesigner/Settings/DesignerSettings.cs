/*
 * Keeps the designer's snap-to-snapline preference in PropertyService under a fixed key,
 * defaulting to true when nothing is stored, and raises a change notification after each write so
 * bound views refresh. Also converts GridColorType to and from its DTO form case by case, throwing
 * InvalidCastException for any value other than Setting or Reverse.
 */
using System;
using System.Diagnostics;
using Torvoto.Model;
using FenviDor.GraphicsDesigner.Extensions.Grid;
using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.Settings {
    public class DesignerSettings : PropertyChangedBase, ObraFenerSettings {
        private static readonly string CSnapToSnapline = "Designer.SnapToSnapline";

        public bool SnapToSnapline {
            [DebuggerStepThrough]
            get { return PropertyService.Get(CSnapToSnapline, true); }
            [DebuggerStepThrough]
            set {
                PropertyService.Set(CSnapToSnapline, value);
                // Raised after the Set call, so listeners that read the getter on notification
                // already see the newly stored value.
                NotifyOfPropertyChange(() => SnapToSnapline);
            }
        }
    }

    public static class GridColorTypeExtension {
        public static GridColorTypeDto ToDto(this GridColorType gridColorType) {
            switch (gridColorType) {
                case GridColorType.Setting:
                    return GridColorTypeDto.Setting;
                case GridColorType.Reverse:
                    return GridColorTypeDto.Reverse;
                default:
                    // The message holds the enum's type name and its value text, so an undefined
                    // numeric value shows as its number.
                    throw new InvalidCastException("unknown type:" + gridColorType.GetType().ToString() + "." + gridColorType.ToString());
            }
        }

        public static GridColorType FromDto(this GridColorTypeDto gridColorTypeDto) {
            switch (gridColorTypeDto) {
                case GridColorTypeDto.Setting:
                    return GridColorType.Setting;
                case GridColorTypeDto.Reverse:
                    return GridColorType.Reverse;
                default:
                    throw new InvalidCastException("unknown type:" + gridColorTypeDto.GetType().ToString() + "." + gridColorTypeDto.ToString());
            }
        }
    }
}
