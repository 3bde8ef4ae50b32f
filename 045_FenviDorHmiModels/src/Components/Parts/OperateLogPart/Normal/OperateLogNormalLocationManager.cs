/*
 * Resolves a location path inside an operation-log part to data, the reverse of the paths built by
 * the checker and the address searches. It consumes frames from the context in order. One identity
 * frame picks the branch, and the dgMain branch then consumes an index frame to pick a table row.
 */
#region

using System;
using System.Linq;

using FenviDor.Hmi.Components.Common.BrowserMode;
using FenviDor.Hmi.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.BrowserMode;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

#endregion

namespace FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal
{
    /// <summary>
    /// OperateLogNormalLocationManager
    /// </summary>
    public class OperateLogNormalLocationManager : LocationManager
    {
        private readonly IOperateLogNormalModel _model;

        /// <summary>
        /// 构造函数
        /// </summary>
        public OperateLogNormalLocationManager([Torvoto.Annotations.NotNull]
			IOperateLogNormalModel model)
        {
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="locatingContext"></param>
        /// <param name="getData"></param>
        /// <returns></returns>
        protected override bool GetDataCore([Torvoto.Annotations.NotNull]
											LocatingContext locatingContext, [Torvoto.Annotations.CanBeNull]
											Action<Object> getData = null)
        {
            if (locatingContext == null) throw new ArgumentNullException("locatingContext");

            // Dequeue consumes the frame, so the nested manager and the index lookup below see
            // only the frames after it.
            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();

            //元素的定位
            if (locationFrame == OperateLogNormalLocationTable.BrowseMode)
            {
                return new BrowserModeLocationManager(_model.BrowseMode).TryGetData(locatingContext, getData);
            }

            if (locationFrame == OperateLogNormalLocationTable.dgMain)
            {
                if (_model.TableCollection.Any())
                {
                    var list = _model.TableCollection.ToList();
                    var frame = locatingContext.Dequeue<IndexLocationFrame>();
                    // The index is used as-is; an index at or past the row count makes the List
                    // indexer throw ArgumentOutOfRangeException.
                    var tableModel = list[frame.Index];
                    // Only a row in use yields data: its text library id goes to the callback and
                    // true is returned; unused rows and an empty table report false.
                    if (tableModel.IsUse)
                    {
                        if (getData != null) getData(tableModel.TitleDescribeID);
                        return true;
                    }
                    return false;
                }
                return false;
            }

            // Any other identity frame reaches this throw, including BrowserAddress and txt from
            // the location table.
            throw new NotRecognizedLocationFrameException(locationFrame);
        }
    }
}
