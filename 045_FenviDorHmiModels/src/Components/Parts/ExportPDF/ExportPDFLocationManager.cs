/*
 * Resolves a single location frame to one of the PDF export model's address values. GetDataCore
 * takes an IdentityLocationFrame from the LocatingContext and compares it with the
 * ExportPDFLocationTable entries. If the model's settings make that address active, it hands the
 * value to the optional getData callback and returns true. A recognized but inactive address
 * returns false, and an unrecognized frame throws NotRecognizedLocationFrameException.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.ExportPDF;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.ExportPDF
{
    /// <summary>
    /// ExportPDFModelに関する位置情報提供処理を提供します。
    /// </summary>
    /// <remarks>
    /// 位置情報とは、AdressやProductCommand等の
    /// 部品Modelを取得するのに必要となる情報のことを差し示します。
    /// </remarks>
    public class ExportPDFLocationManager : LocationManager
    {

        /// <summary>
        /// ExportPDFModelを取得します。
        /// </summary>
        private readonly IExportPDFModel _model;
        /// <summary>
        /// ExportPDFLocationManagerクラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="model">ExportPDFModel。</param>
        public ExportPDFLocationManager([NotNull] IExportPDFModel model)
        {
            // A null model is rejected here, so every branch of GetDataCore can read _model
            // without a guard.
            if (model == null)
                throw new ArgumentNullException("model");

            _model = model;
        }

        /// <summary>
        /// 部品Modelから目的となるModelを取得を試みます。
        /// </summary>
        /// <param name="locatingContext">現在処理しているLocationFrameに関する情報。</param>
        /// <param name="getData">取得したデータに対する操作。</param>
        /// <returns>取得できればTrue。取得できなければFalse。</returns>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            // The frame is taken from the context before any branch runs, so the register-location
            // branch's HasFrame test sees only the frames that come after this one.
            IdentityLocationFrame locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            // The trigger address has no setting that disables it, so it always resolves.
            if (locationFrame == ExportPDFLocationTable.TriggerRegisterAddressPDF)
            {
                // getData may be null, in which case the call only reports whether the address
                // resolves, without reading its value.
                if (getData != null)
                    getData(_model.TriggerRegisterAddressPDF);

                return true;
            }
            //再評価もこちらを通るので注意
            else if (locationFrame == ExportPDFLocationTable.RegisterLocationAddressPDF)
            {
                // This resolves only when the location type is RegisterLocation and this is the last
                // frame. If more frames follow, false is returned.
                if (_model.PDFExportLocationType == CSVExportLocationType.RegisterLocation && !locatingContext.HasFrame)
                {
                    // For example, when the type is RegisterLocation but another frame is still
                    // queued, HasFrame is true and the result is false.
                    if (getData != null)
                        getData(_model.RegisterLocationAddressPDF);

                    return true;
                }
                else
                    return false;
            }
            else if (locationFrame == ExportPDFLocationTable.SubDirectoryAddressPDF)
            {
                // This resolves only while sub-address-directory use is on; otherwise the frame is
                // recognized but false is returned.
                if (_model.IsUseSubAddressDirectoryPDF)
                {
                    if (getData != null)
                        getData(_model.RegisterLocationAddressPDF);

                    return true;
                }
                else
                    return false;
            }
            else if (locationFrame == ExportPDFLocationTable.ExportProgressAddressPDF)
            {
                // The progress address exists only when the progress register option is on.
                if (_model.IsUseProgressRegPDF)
                {
                    if (getData != null)
                        getData(_model.ExportProgressAddressPDF);

                    return true;
                }
                else
                    return false;
            }
            else if (locationFrame == ExportPDFLocationTable.CustomFileNameAddressPDF)
            {
                // Both conditions must hold: files are saved as a single file and the custom file name
                // option is on.
                if (_model.SaveMethodPDF == HistoryDataSaveMethod.SingleFile && _model.IsCustomFileNamePDF)
                {
                    // For example, when IsCustomFileNamePDF is true but SaveMethodPDF is anything
                    // other than SingleFile, the result is still false.
                    if (getData != null)
                        getData(_model.CustomFileNameAddressPDF);

                    return true;
                }
                else
                    return false;
            }
            else
                throw new NotRecognizedLocationFrameException(locationFrame);
        }
    }
}
