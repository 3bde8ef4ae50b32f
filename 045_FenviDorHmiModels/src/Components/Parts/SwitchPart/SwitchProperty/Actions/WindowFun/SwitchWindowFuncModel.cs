using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.WindowFun;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WindowFun
{
    /// <summary>
    /// A switch action on a window: switch to, open, close or go back, with the window it names.
    /// </summary>
    [Serializable]
    public class SwitchWindowFuncModel : SwitchActionListItemBaseModel, ISwitchWindowFuncModel
    {
        public string Content { get; set; }

        public SwitchWindowFuncType FuncType { get; set; }

        public Guid Window { get; set; }

        public bool IsAutoPopupPasswordWindow { get; set; }

        public string ShortContent { get; set; }

        [NotNull]
        public static SwitchWindowFuncModel Load([NotNull] SwitchWindowFuncInfoDto switchWindowFuncInfoDto)
        {
            if (switchWindowFuncInfoDto == null) throw new ArgumentNullException(nameof(switchWindowFuncInfoDto));
            return new SwitchWindowFuncModel
            {
                Action = SwitchActionTypeExtension.FromDto(switchWindowFuncInfoDto.Action),
                Content = switchWindowFuncInfoDto.Content,
                FuncType = SwitchWindowFuncTypeExtension.FromDto(switchWindowFuncInfoDto.FuncType),
                Window = switchWindowFuncInfoDto.Window,
                IsAutoPopupPasswordWindow = switchWindowFuncInfoDto.IsAutoPopupPasswordWindow,
                ShortContent = switchWindowFuncInfoDto.ShortContent
            };
        }

        public void Save([NotNull] SwitchWindowFuncInfoDto switchWindowFuncInfoDto)
        {
            if (switchWindowFuncInfoDto == null) throw new ArgumentNullException(nameof(switchWindowFuncInfoDto));
            switchWindowFuncInfoDto.Action = SwitchActionTypeExtension.ToDto(Action);
            switchWindowFuncInfoDto.Content = Content;
            switchWindowFuncInfoDto.FuncType = SwitchWindowFuncTypeExtension.ToDto(FuncType);
            switchWindowFuncInfoDto.Window = Window;
            switchWindowFuncInfoDto.IsAutoPopupPasswordWindow = IsAutoPopupPasswordWindow;
            switchWindowFuncInfoDto.ShortContent = ShortContent;
        }
    }
}
