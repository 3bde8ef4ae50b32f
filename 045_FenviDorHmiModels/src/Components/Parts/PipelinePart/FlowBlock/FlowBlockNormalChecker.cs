/*
 * Validates a pipeline flow block. It first checks every address found by
 * FlowBlockNormalAddressProvider at that address's own location. It then compares the flow area
 * size with the component bounds from the display settings, choosing the axis by pipe direction:
 * Horizontal and the four corner directions measure length against width and area width against
 * height, while Vertical swaps the axes. Each violation is reported in the rule context at the
 * FlowAreaLength or FlowAreaWidth frame, the same frames FlowBlockNormalLocationManager resolves.
 * The three static methods return the message text from resources.
 */
using System;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.PipelinePart;
using FenviDor.Hmi.Components.Parts.PipelinePart.FlowBlock;
using FenviDor.Hmi.Components.Parts.PipelinePart.Normal;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Parts.PipelinePart.FlowBlock
{
    /// <summary>
    /// 运动块地址存储切换监视校验
    /// </summary>
    public class FlowBlockNormalChecker : IChecker
    {
        private readonly IFlowBlockNormalModel _model;
        private readonly IPipelineNormalModel _info;
        private readonly IDisplaySettingsWithConditionModel _display;

        public FlowBlockNormalChecker(
            [NotNull] IFlowBlockNormalModel model,
            [NotNull] IPipelineNormalModel info,
            [NotNull] IDisplaySettingsWithConditionModel display)
        {
            // Only info is tested here, and it is read by every direction test in Check.
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            _model = model;
            _info = info;
            _display = display;
        }

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }
            // Each search result pairs an address with its location, so a failing address is
            // reported where it sits inside the flow block.
            var addressProvider = new FlowBlockNormalAddressProvider(_model, _info, _display);
            foreach (var searchResult in addressProvider.GetAddresses(parentLocation))
            {
                searchResult.Address.Check(ruleContext, searchResult.Location, false);
            }

            // The corner directions are held to the same limits as Horizontal.
            if (_info.PipeDirection == PipelineDirectionType.Horizontal ||
                _info.PipeDirection == PipelineDirectionType.UpperLeft ||
                _info.PipeDirection == PipelineDirectionType.UpperRight ||
                _info.PipeDirection == PipelineDirectionType.BottomLeft ||
                _info.PipeDirection == PipelineDirectionType.BottomRight)
            {
                //判断流程区域长度大于控件的宽度
                if (_model.FlowAreaLength > _display.Position.Width)
                {
                    ruleContext.AddErrorResult(
                        GetFlowLengthError(),
                        parentLocation.AppendNew(FlowBlockNormalLocationTable.FlowAreaLength));
                }

            }

            // For Vertical pipes the length limit is the component height instead. For example, a
            // length of 120 with a height of 100 is an error, while 100 is not, because the test
            // is strictly greater.
            if (_info.PipeDirection == PipelineDirectionType.Vertical)
            {
                if (_model.FlowAreaLength > _display.Position.Height)
                {
                    ruleContext.AddErrorResult(
                        GetFlowHeightError(),
                        parentLocation.AppendNew(FlowBlockNormalLocationTable.FlowAreaLength));
                }
            }

            if (_info.PipeDirection == PipelineDirectionType.Horizontal ||
                _info.PipeDirection == PipelineDirectionType.UpperLeft ||
                _info.PipeDirection == PipelineDirectionType.UpperRight ||
                _info.PipeDirection == PipelineDirectionType.BottomLeft ||
                _info.PipeDirection == PipelineDirectionType.BottomRight)
            {
                // The usable cross-section is the component height minus one pipe wall on each
                // side. A height of 40 and a thickness of 5 leave 30, so an area width of 31 is an
                // error and 30 passes.
                if (_model.FlowAreaWidth > _display.Position.Height - _info.PipeTickness * 2)
                {
                    ruleContext.AddErrorResult(
                        GetWithLessThanHeight(),
                        parentLocation.AppendNew(FlowBlockNormalLocationTable.FlowAreaWidth));
                }
            }

            if (_info.PipeDirection == PipelineDirectionType.Vertical)
            {
                // Vertical pipes subtract both walls from the width instead, and report the same
                // message as the horizontal case.
                if (_model.FlowAreaWidth > _display.Position.Width - _info.PipeTickness*2)
                {
                    ruleContext.AddErrorResult(
                        GetWithLessThanHeight(),
                        parentLocation.AppendNew(FlowBlockNormalLocationTable.FlowAreaWidth));
                }
            }

        }

        /// <summary>
        /// 流程区域长度大于控件宽度
        /// </summary>
        /// <returns></returns>
        public static string GetFlowLengthError()
        {
            // StringParser.Parse expands the ${res:...} token into the matching resource text.
            return StringParser.Parse("${res:FlowAreaLengthLessThanControlWidth}");
        }

        /// <summary>
        /// 流程区域长度大于控件高度
        /// </summary>
        public static string GetFlowHeightError()
        {
            return StringParser.Parse("${res:FlowAreaLengthLessThanControlHeight}");
        }

        /// <summary>
        /// 流程区域宽度大于管道高度
        /// </summary>
        /// <returns></returns>
        public static string GetWithLessThanHeight()
        {
            return StringParser.Parse("${res:FlowAreaWidthLessThanControlHeight}");
        }
    }
}
