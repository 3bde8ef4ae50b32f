/*
 * Resolves a location path inside a flow block back to the object it names. It consumes a location
 * context frame by frame, starting with one of the FlowBlockNormalLocationTable identity frames.
 * For the direction address and the trigger conditions, the remaining frames are handed to those
 * objects' own location managers. The two flow area frames are tied to the same size tests that
 * FlowBlockNormalChecker applies. The table's frames are the shared names that
 * FlowBlockNormalAddressProvider and FlowBlockNormalChecker use when they build locations.
 */
using System;
using System.Linq;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.PipelinePart;
using FenviDor.Hmi.Components.Parts.PipelinePart.FlowBlock;
using FenviDor.Hmi.Components.Parts.PipelinePart.Normal;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Parts.PipelinePart.FlowBlock
{
    /// <summary>
    /// 流块定位管理器
    /// </summary>
    public class FlowBlockNormalLocationManager : LocationManager
    {
        private readonly IFlowBlockNormalModel _model;
        private readonly IPipelineNormalModel _info;
        private readonly IDisplaySettingsWithConditionModel _display;

        public FlowBlockNormalLocationManager(
            [NotNull] IFlowBlockNormalModel model,
            [NotNull] IPipelineNormalModel info,
            [NotNull] IDisplaySettingsWithConditionModel display)
        {
            _model = model;
            _info = info;
            _display = display;
        }

        /// <summary>
        /// Returns true when the frames name something that resolves here, passing it to getData
        /// when one is given; false means the path does not resolve in the current state.
        /// </summary>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }
            // Dequeue takes the first frame off the context, so the nested managers below see only
            // the frames after it.
            var currentFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (currentFrame == FlowBlockNormalLocationTable.FlowDirAddress)
            {
                // Outside Variables mode the provider never lists this address, so the frame falls
                // through to the final false.
                if (_model.SpeedTypes == ValuesType.Variables)
                {
                    // With no frames left, the location ends at the address itself; otherwise the
                    // remaining frames point inside it, and AddressLocationManager resolves them.
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData.Invoke(_model.FlowDirAddress);
                        }
                        return true;
                    }
                    return new AddressLocationManager(_model.FlowDirAddress).TryGetData(locatingContext, getData);
                }
            }
            else if (currentFrame == FlowBlockNormalLocationTable.TriggerConditions)
            {
                // A trigger condition frame must be followed by an index frame. The index picks
                // the condition in list order, and an index past the end throws
                // ArgumentOutOfRangeException from the list indexer.
                var indexLocationFrame = locatingContext.Dequeue<IndexLocationFrame>();
                var arr = _model.TriggerConditions.ToList();
                return new GraphicsConditionLocationManager(arr[indexLocationFrame.Index])
                   .TryGetData(locatingContext, getData);
            }
            else if (currentFrame == FlowBlockNormalLocationTable.FlowAreaLength)
            {
                // Mirrors the checker's length test: for Horizontal and corner pipes the frame
                // resolves only while the length exceeds the component width, for example 150
                // against 120.
                if (_info.PipeDirection == PipelineDirectionType.Horizontal ||
                _info.PipeDirection == PipelineDirectionType.UpperLeft ||
                _info.PipeDirection == PipelineDirectionType.UpperRight ||
                _info.PipeDirection == PipelineDirectionType.BottomLeft ||
                _info.PipeDirection == PipelineDirectionType.BottomRight)
                {
                    if (_model.FlowAreaLength > _display.Position.Width)
                    {
                        if (getData != null)
                        {
                            getData.Invoke(_model.FlowAreaWidth);
                        }
                        return true;
                    }
                }

                // Vertical pipes compare the length with the height instead; a length within its
                // limit reaches the final false.
                if (_info.PipeDirection == PipelineDirectionType.Vertical)
                {
                    if (_model.FlowAreaLength > _display.Position.Height)
                    {
                        if (getData != null)
                        {
                            getData.Invoke(_model.FlowAreaLength);
                        }
                        return true;
                    }
                }
            }
            else if (currentFrame == FlowBlockNormalLocationTable.FlowAreaWidth)
            {
                // Vertical pipes resolve here when the width exceeds the component width minus two
                // pipe thicknesses.
                if (_info.PipeDirection == PipelineDirectionType.Vertical)
                {
                    if (_model.FlowAreaWidth > _display.Position.Width - _info.PipeTickness * 2)
                    {
                        if (getData != null)
                        {
                            getData.Invoke(_model.FlowAreaWidth);
                        }

                        return true;
                    }
                }

                if (_info.PipeDirection == PipelineDirectionType.Horizontal ||
                    _info.PipeDirection == PipelineDirectionType.UpperLeft ||
                    _info.PipeDirection == PipelineDirectionType.UpperRight ||
                    _info.PipeDirection == PipelineDirectionType.BottomLeft ||
                    _info.PipeDirection == PipelineDirectionType.BottomRight)
                {
                    // Horizontal and corner pipes within the height minus two thicknesses do not
                    // resolve; for example, a width of 30 with a height of 40 and a thickness of 5
                    // returns false.
                    if (!(_model.FlowAreaWidth > _display.Position.Height - _info.PipeTickness * 2))
                    {
                        return false;
                    }
                }

                if (getData != null)
                {
                    getData.Invoke(_model.FlowAreaLength);
                }
                return true;
            }
            else
            {
                // An identity frame that is not in the table is rejected with an exception rather
                // than a false result.
                throw new NotRecognizedLocationFrameException(currentFrame);
            }
            return false;
        }
    }

    //流块定位表
    public class FlowBlockNormalLocationTable
    {
        /// <summary>
        /// Identity frames are named by string, and these same static instances are used both when
        /// building locations and when comparing dequeued frames.
        /// </summary>
        public static IdentityLocationFrame FlowAreaWidth = new IdentityLocationFrame("FlowAreaWidth");
        public static IdentityLocationFrame FlowAreaLength = new IdentityLocationFrame("FlowAreaLength");
        public static IdentityLocationFrame FlowDirAddress = new IdentityLocationFrame("FlowDirAddress");

        public static IdentityLocationFrame TriggerConditions = new IdentityLocationFrame("TriggerConditions");

        /// <summary>
        /// Creates a new index frame on each call; index is the zero-based position of a trigger
        /// condition.
        /// </summary>
        [NotNull]
        public static IndexLocationFrame GetIndexLocationFrame(int index)
        {
            return new IndexLocationFrame(index);
        }
    }
}
