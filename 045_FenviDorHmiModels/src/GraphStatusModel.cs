/*
 * Models one status of a graph as a root graphic container: its name and its vector and picture
 * flags are kept here, while the drawn content is loaded and saved by the base class. Load builds
 * an instance from a GraphStatusInfoDto and upgrades DTOs older than version 2 first; Save
 * produces a version 3 DTO.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components;
using FenviDor.HMI;

namespace FenviDor.Hmi.Models
{
    /// <summary>
    /// 表示图状态模型。
    /// </summary>
    [Serializable]
    public class GraphStatusModel : RootGraphicContainerBaseModel
    {
        #region 实现的属性
        /// <summary>
        /// 获取图形类型。
        /// </summary>
        public override GraphicType GraphicType
        {
            get { return GraphicTypes.GraphStatus; }
        }

        /// <summary>
        /// 获取此图形的位置信息。
        /// </summary>
        public override IGraphicPosition Position
        {
            // A status has no position of its own, so reading Position always throws.
            get { throw new NotSupportedException(); }
        }
        #endregion

        #region 属性
        /// <summary>
        /// 获取或设置名字。
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 获取或设置值，该值指示此图是否为矢量图。
        /// </summary>
        public bool IsVector { get; set; }

        /// <summary>
        /// 获取或设置值，该值指示此图是否为纯图形。
        /// </summary>
        public bool IsAllPictures { get; set; }
        #endregion

        #region 方法
        /// <summary>
        /// 从指定的数据传输对象 <paramref name="graphStatusInfoDto" /> 加载到一个新的实例中。
        /// </summary>
        /// <param name="graphStatusInfoDto">指定的数据传输对象。</param>
        /// <returns>加载得到的实例。</returns>
        /// <exception cref="ArgumentNullException"><paramref name="graphStatusInfoDto" />为<see langword="null" />。</exception>
        [NotNull]
        public static GraphStatusModel Load(
            [NotNull] GraphStatusInfoDto graphStatusInfoDto)
        {
            if (graphStatusInfoDto == null)
            {
                throw new ArgumentNullException("graphStatusInfoDto");
            }
            var instance = new GraphStatusModel();
            instance.LoadCore(graphStatusInfoDto);
            return instance;
        }

        private void LoadCore([NotNull] GraphStatusInfoDto graphStatusInfoDto)
        {
            #region 检查性

            Name = graphStatusInfoDto.Name;
            // The upgrade changes the DTO in place and has to run before base.LoadCore, so the
            // base reads the upgraded content; Name is read before the upgrade.
            if (graphStatusInfoDto.Version < 2)
            {
                graphStatusInfoDto.UpdateToVersion2();
            }
            base.LoadCore(graphStatusInfoDto);
            // This is set after base.LoadCore, so it is the icon key the status ends with,
            // whatever the base load assigned.
            IconKey = "Icon.FenviDor.GraphLib";
            #endregion
        }

        /// <summary>
        /// 保存当前模型到数据传输对象。
        /// </summary>
        /// <returns>保存得到的数据传输对象。</returns>
        [NotNull]
        public GraphStatusInfoDto Save()
        {
            #region 检查性

            // Version 3 is written so the DTO skips the pre-version-2 upgrade when it is loaded
            // back; Save(instance) then fills in the remaining fields.
            var instance = new GraphStatusInfoDto
                               {
                                   Version = 3,
                                   Name = Name
                               };
            Save(instance);
            return instance;
            #endregion
        }
        #endregion
    }
}
