/*
 * Validates a switch-change word model against a rule context and records errors at locations
 * under a given parent. Check first runs the address check on each address that a
 * SwitchChangeWordProvider finds for the model. Then, when the text source is TextLib, it reports
 * an error at the LableResource frame if the text library service does not list the model's
 * TextLibId. GetTextResourt supplies that error message.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Components.Parts.SwitchChangePart.Word;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Word
{
    /// <summary>
    /// 模型检查器。
    /// </summary>
    public class SwitchChangeWordChecker:IChecker
    {
        private readonly ISwitchChangeWordModel _model;

        /// <summary>
        /// 初始化 SwitchChangeWordChecker 类的新实例。
        /// </summary>
        public SwitchChangeWordChecker([NotNull]ISwitchChangeWordModel model)
        {
            if (model==null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        /// <summary>
        /// 根据规则上下文中的可用字母编号借助规则校验器对数据模型进行合法性检查，并根据上下文中的发生位置，产生相应的规则结果。
        /// </summary>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext==null)
            {
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation==null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            // A new provider is created per call and yields each address together with its
            // location under parentLocation.
            foreach (var searchResult in  new SwitchChangeWordProvider(_model).GetAddresses(parentLocation))
            {
                // Each address is checked at its own location, so its errors point at that address
                // rather than at the control.
                Models.Address.AddressUtils.Check(searchResult.Address, ruleContext, searchResult.Location, false);
            }

            //文本来源是文本库
            if (_model.SwitchChangeTextSourceUsingType==SwitchChangeTextSourceUsingType.TextLib)
            {
                //并且IRuleContext.Services.TextLibraryService.Items中不包含当前文文本库编号。增加报错。 
                if (!ruleContext.Services.TextLibraryService.Items.Contains(_model.TextLibId))
                {
                    //当前文件中引用文本库，但文本库项已被删除
                    ruleContext.AddErrorResult(GetTextResourt(),
                                               parentLocation.AppendNew(SwitchChangeWordLocationTable.LableResource));
                }
            }
        }

        /// <summary>
        /// 获取对错误信息使用的文本资源。
        /// </summary>
        public static string GetTextResourt()
        {
            // The message is resolved through StringParser from a resource reference, so its text
            // follows the loaded resources.
            return StringParser.Parse("${res:引用的文本库条目不存在。}");
        }
    }
}
