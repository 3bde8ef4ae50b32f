/*
 * Holds a QR code screen part as three sections (basic settings, display settings with conditions,
 * and dynamic graph data) and converts it to and from QRCodeInfoDto. Load builds a model from a
 * DTO, upgrading version 0 data first. Save writes the sections back and stamps the DTO as version
 * 1. The explicit interface members expose the same sections under the interface types that the
 * checker, address provider and location manager read.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.QRCodePart;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.QRCodePart;
using FenviDor.Models.HMI;
using System.Windows;
using Newtonsoft.Json;
using FenviDor.Hmi.Models.Components.Parts.QRCodePart;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;

namespace FenviDor.Hmi.Models.Components.Parts.QRCodePart
{
    /// <summary>
    /// QRCode画面部品
    /// </summary>
    [Serializable]
    public class QRCodeModel : ComponentBaseModel, IQRCodeModel, IHasComment
    {
        public override GraphicType GraphicType
        {
            get { return GraphicTypes.QRCode; }
        }

        /// <summary>
        /// Position comes from the display settings, so DisplaySettings must be loaded before the
        /// position is read.
        /// </summary>
        public override IGraphicPosition Position
        {
            get { return DisplaySettings.Position; }
        }
        /// <summary>
        /// グラフ基本情報
        /// </summary>
        public QRCodeNormalModel NormalInfo { get; set; }

        /// <summary>
        /// 表示条件
        /// </summary>
        public DisplaySettingsWithConditionModel DisplaySettings { get; set; }

        /// <summary>
        /// モニタ情報
        /// </summary>
        public DynamicGraphModel DynamicGraphInfo { get; set; }

        #region Load&Save

        [NotNull]
        public static QRCodeModel Load([NotNull] QRCodeInfoDto qrCodeInfoDto)
        {
            if (qrCodeInfoDto == null) throw new ArgumentNullException("qrCodeInfoDto");

            var model = new QRCodeModel();
            model.LoadCore(qrCodeInfoDto);
            return model;
        }

        private void LoadCore(QRCodeInfoDto qrCodeInfoDto)
        {

            // DTOs below version 1 get a new dynamic graph section with a word control address and
            // the QR code component type, replacing any value they carried. This changes the
            // caller's DTO itself.
            if (qrCodeInfoDto.Version < 1)
            {
                qrCodeInfoDto.DynamicGraphInfo = new FenviDor.Components.Graphicses.DynamicGraphInfoDto
                    {
                        ControlAddress = AddressInfoDto.GetWordAddress(),
                        ComponentType = ComponentTypeDto.QRCode
                    };
            }

            // A section missing from the DTO leaves the matching property null.
            if (qrCodeInfoDto.DisplaySettings != null)
            {
                DisplaySettings = DisplaySettingsWithConditionModel.Load(qrCodeInfoDto.DisplaySettings, false);
            }

            if (qrCodeInfoDto.NormalInfo != null)
            {
                NormalInfo = QRCodeNormalModel.Load(qrCodeInfoDto.NormalInfo);
            }

            if (qrCodeInfoDto.DynamicGraphInfo != null)
            {
                DynamicGraphInfo = DynamicGraphModel.Load(qrCodeInfoDto.DynamicGraphInfo);
            }
            base.LoadCore(qrCodeInfoDto);
        }

        public QRCodeInfoDto Save([NotNull] QRCodeInfoDto qrCodeInfoDto)
        {
            if (qrCodeInfoDto == null) throw new ArgumentNullException("qrCodeInfoDto");

            // Missing DTO sections are created, but the model's own sections are used without a
            // check, so all three must be set before Save.
            if (qrCodeInfoDto.DisplaySettings == null) qrCodeInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
            DisplaySettings.Save(qrCodeInfoDto.DisplaySettings);

            if (qrCodeInfoDto.NormalInfo == null) qrCodeInfoDto.NormalInfo = new QRCodeNormalInfoDto();
            NormalInfo.Save(qrCodeInfoDto.NormalInfo);

            if (qrCodeInfoDto.DynamicGraphInfo == null) qrCodeInfoDto.DynamicGraphInfo = new FenviDor.Components.Graphicses.DynamicGraphInfoDto();
            DynamicGraphInfo.Save(qrCodeInfoDto.DynamicGraphInfo);


            // Stamping version 1 means loading this DTO again skips the dynamic graph reset in
            // LoadCore.
            qrCodeInfoDto.Version = 1;
            base.Save(qrCodeInfoDto);
            // Returns the same DTO that was passed in, now filled.
            return qrCodeInfoDto;
        }
        #endregion




        #region IComponentModelの実装


        /// <summary>
        /// Exposes the concrete sections under the interface types that IQRCodeModel consumers such
        /// as QRCodeChecker and QRCodeAddressProvider read.
        /// </summary>
        IQRCodeNormalModel IQRCodeModel.NormalInfo { get { return NormalInfo; } }


        IDisplaySettingsWithConditionModel IQRCodeModel.DisplaySettings { get { return DisplaySettings; } }
        

        IDynamicGraphModel IQRCodeModel.DynamicGraphInfo { get { return DynamicGraphInfo; } }

        #endregion

    }
}
