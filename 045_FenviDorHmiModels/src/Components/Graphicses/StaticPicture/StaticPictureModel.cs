/*
 * Holds a static picture as three sub-models (normal settings, display settings and dynamic graph)
 * and converts it to and from StaticPictureInfoDto. Load checks the DTO's version and migrates
 * older DTOs. It then builds each sub-model from its part of the DTO before the base class loads
 * its own fields. Save writes each present sub-model back into the DTO, stamps version 1, and lets
 * the base class save last. The interface properties expose these same sub-model objects under the
 * names that the checker, address provider and location manager read.
 */
namespace FenviDor.Hmi.Models.Components.Graphicses.StaticPicture
{
	using System;

	using Torvoto.Annotations;
	using FenviDor.Components.Graphicses;
	using FenviDor.Hmi.Components;
	using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
	using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
	using FenviDor.Hmi.Components.Graphicses.StaticPicture;
	using FenviDor.Hmi.Components.Graphicses.StaticPicture.StaticPictureNormal;
    using FenviDor.Models.HMI;
	using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
	using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
    using FenviDor.Hmi.Models.Components.Graphicses.StaticPicture.StaticPictureNormal;

    /// <summary>
    /// StaticPictureを表現するクラスです。
    /// </summary>
    [Serializable]
    public class StaticPictureModel : VectorComponentBaseModel, IStaticPictureModel
    {
	    #region プロパティ
	    /// <summary>
	    /// このオブジェクトの部品種類を取得します。
	    /// </summary>
	    public override GraphicType GraphicType
	    {
		    get { return GraphicTypes.StaticPicture; }
	    }

	    /// <summary>
	    /// 座標を取得します。
	    /// </summary>
	    public override IGraphicPosition Position
	    {
		    // Position comes from the normal settings, so NormalInfo must be set before Position
		    // is read, or a NullReferenceException follows.
		    get { return this.NormalInfo.Position; }
	    }
        /// <summary>
        /// StaticPictureNormalModelを取得および格納します。<br />
        /// </summary>
        public StaticPictureNormalModel NormalInfo { get; set; }
        /// <summary>
        /// StaticPictureNormalModelを取得します。
        /// </summary>
        public IStaticPictureNormalModel StaticPictureNormal => this.NormalInfo;
        /// <summary>
        /// DynamicGraphを取得します。
        /// </summary>
        public IDynamicGraphModel DynamicGraph => this.DynamicGraphInfo;
        /// <summary>
        /// DisplaySettingを取得します。<br />
        /// </summary>
        IDisplaySettingModel IStaticPictureModel.DisplaySetting{ get => this.DisplaySetting; }
        /// <summary>
        /// DisplaySettingModelを取得および格納します。<br />
        /// </summary>
        public DisplaySettingModel DisplaySetting { get; set; }
        /// <summary>
        /// DynamicGraphModelを取得および格納します。<br />
        /// </summary>
        public DynamicGraphModel DynamicGraphInfo { get; set; }

        #endregion
	
        #region <<<<<<<<<<<<<<< インスタンスメソッド >>>>>>>>>>>>>>>>
        #region Load, Save 関連
        #region Load
        /// <summary>
        /// <see cref="StaticPictureInfoDto"/> から、
        /// <see cref="StaticPictureModel"/> を復元します。
        /// </summary>
        /// <param name="staticPictureInfoDto">復元する <see cref="StaticPictureInfoDto"/></param>
        /// <returns>
        /// 復元された <see cref="StaticPictureModel"/>。
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// 引数 <paramref name="staticPictureInfoDto"/> が null。
        /// </exception>
        [NotNull]
        public static StaticPictureModel Load(StaticPictureInfoDto staticPictureInfoDto)
        {
	        // 存在検査
            if(staticPictureInfoDto == null)
            {
                throw new ArgumentNullException("staticPictureInfoDto");
            }

	        //<version 1より前の場合 ベクター画像の回転制御を無効にする>
	        if(staticPictureInfoDto.Version < 1)
            {
                // For example, a version 0 DTO whose picture comes from the graphics library and
                // has IsControlRotate true gets the flag cleared here. A version 0 DTO with any
                // other origin, and any DTO at version 1 or higher, is left as it is. The change
                // is written into the caller's DTO itself.
                if(staticPictureInfoDto.NormalInfo.PictureOrigin == PictureOriginTypeDto.GraphicsLibrary && staticPictureInfoDto.DynamicGraphInfo.IsControlRotate == true)
                {
                    staticPictureInfoDto.DynamicGraphInfo.IsControlRotate = false;
                }
            }

            StaticPictureModel result = new StaticPictureModel();
	        result.LoadCore(staticPictureInfoDto);

	        return result;
        }

        /// <summary>
        /// <see cref="StaticPictureInfoDto"/> から、
        /// <see cref="StaticPictureModel"/> を復元する実装を担います。
        /// </summary>
        /// <param name="staticPictureInfoDto">復元する <see cref="StaticPictureInfoDto"/></param>
        private void LoadCore(StaticPictureInfoDto staticPictureInfoDto)
        {
	        //<NormalInfo>
	        if(staticPictureInfoDto.NormalInfo != null)
	        {
		        // Each part is loaded only when the DTO carries it. A missing part leaves the
		        // property null, which Save later treats as nothing to write.
		        this.NormalInfo = StaticPictureNormalModel.Load(staticPictureInfoDto.NormalInfo);
			}
	        
	        //<DisplaySetting>
	        if(staticPictureInfoDto.DisplaySetting != null)
	        {
		        this.DisplaySetting = DisplaySettingModel.Load(staticPictureInfoDto.DisplaySetting);
			}
	        
	        //<DynamicGraphInfo>
	        if(staticPictureInfoDto.DynamicGraphInfo != null)
	        {
		        this.DynamicGraphInfo = DynamicGraphModel.Load(staticPictureInfoDto.DynamicGraphInfo);
	        }

	        // The base class fields are loaded last, after all three sub-models are in place.
	        base.LoadCore(staticPictureInfoDto);
        }
        #endregion

        #region Save
        /// <summary>
        /// 指定の <see cref="StaticPictureInfoDto"/> へ、
        /// このオブジェクトをシリアライズし保存します。
        /// </summary>
        /// <returns>StaticPictureInfoDto</returns>
        /// <param name="staticPictureInfoDto">保存先の <see cref="StaticPictureInfoDto"/>。</param>
        /// <exception cref="ArgumentNullException">
        /// 引数 <paramref name="staticPictureInfoDto"/> が null。
        /// </exception>
        public StaticPictureInfoDto Save(StaticPictureInfoDto staticPictureInfoDto)
        {
	        // 存在検査
            if(staticPictureInfoDto == null)
            {
                throw new ArgumentNullException("staticPictureInfoDto");
            }

	        //<NormalInfo>
	        if(this.NormalInfo != null)
	        {
		        // When the DTO lacks this part, a fresh DTO object is created to receive it. An
		        // existing one is written into in place, so any field the sub-model's Save does
		        // not set keeps its previous value.
		        if(staticPictureInfoDto.NormalInfo == null)
		        {
			        staticPictureInfoDto.NormalInfo = new StaticPictureNormalInfoDto();
		        }

		        this.NormalInfo.Save(staticPictureInfoDto.NormalInfo);
	        }
	        
	        //<DisplaySetting>
	        if(this.DisplaySetting != null)
	        {
		        if(staticPictureInfoDto.DisplaySetting == null)
		        {
			        staticPictureInfoDto.DisplaySetting = new DisplaySettingInfoDto();
		        }

		        this.DisplaySetting.Save(staticPictureInfoDto.DisplaySetting);
	        }
	        
	        //<DynamicGraphInfo>
	        if(this.DynamicGraphInfo != null)
	        {
		        // A null sub-model leaves the DTO's matching part as it was, whether that part is
		        // null or holds earlier data.
		        if(staticPictureInfoDto.DynamicGraphInfo == null)
		        {
			        staticPictureInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto();
		        }

				this.DynamicGraphInfo.Save(staticPictureInfoDto.DynamicGraphInfo);
	        }

	        // Stamping version 1 marks the DTO as already migrated, so loading it again skips the
	        // rotation fix in Load.
	        staticPictureInfoDto.Version = 1; //現在は1;

            base.Save(staticPictureInfoDto);

			// The DTO passed in is returned, not a new one.
			return staticPictureInfoDto;
        }
        #endregion
        #endregion
        #endregion
    }
}
