using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using FenviDor.Hmi.Models.Locating;

namespace FenviDor.Hmi.Models.Font
{
    /// <summary>
    /// 新字体位置管理器
    /// </summary>
    public class NewFontWithFontStyleLocationManager : LocationManager
    {        
        private readonly INewFontWithFontStyleData _model;        
        
        /// <summary>
        /// 构造函数注入</summary>
        public NewFontWithFontStyleLocationManager([NotNull] INewFontWithFontStyleData model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            this._model = model;
        }

        /// <summary>
        /// 取得数据对象
        /// </summary>
        /// <param name="locatingContext">定位上下文</param>
        /// <param name="getData">取得数据的回调</param>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            // This manager is a root, so its own frame is taken directly from the head of the
            // queue.
            IdentityLocationFrame frame = locatingContext.Dequeue<IdentityLocationFrame>(); // 由于是根, 数据结构和树的Relative不一样, 实际获得的是frame需要去掉头部
            
            // The FontName frame resolves whether or not a style is used. getData reads
            // Font.FontName, or receives null when no font is set.
            if (frame == NewFontWithFontStyleLocationTable.FontName)
            {
                if (getData != null)
                {
                    getData(this._model.Font?.FontName);
                }

                return true;
            }


            else if (frame == NewFontWithFontStyleLocationTable.FontStyleName)
            {
                // The FontStyleName frame counts as present only when UseFontStyle is true, and no
                // value is passed to getData.
                return this._model.UseFontStyle;
            }            

            // Any other frame is not part of this table and is reported by throwing.
            throw new NotRecognizedLocationFrameException(frame);
        }
    }

    /// <summary>
    /// 字体风格字体位置表
    /// </summary>
    public class NewFontWithFontStyleLocationTable
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public NewFontWithFontStyleLocationTable()
        {

        }

        /// <summary>
        /// 字体风格名字
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame FontStyleName = new IdentityLocationFrame("FontStyleName");

        /// <summary>
        /// 字体名
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame FontName = new IdentityLocationFrame("FontName");
    }
}
