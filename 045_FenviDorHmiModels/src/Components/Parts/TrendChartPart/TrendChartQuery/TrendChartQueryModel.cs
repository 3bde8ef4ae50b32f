/*
 * Holds a trend chart's query settings and copies them to and from TrendChartQueryInfoDto. Load
 * builds a new model from a DTO; Save writes the model into an existing DTO. The three address
 * members are converted only when present on the source side. A missing DTO address leaves the
 * model's property null, and a null model address leaves the DTO's value as it was.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.Components.Parts.TrendChartPart;
namespace FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartQuery
{
    [Serializable]
    public class TrendChartQueryModel : ModelBaseModel
    {
        /// <summary>
        /// 是否使用查询功能
        /// </summary>
        public bool IsUseQuery { get; set; }
        /// <summary>
        /// 查询方式
        /// </summary>
        public TrendChartQueryType QueryType { get; set; }
        /// <summary>
        /// 操作方式选择
        /// </summary>
        public AddressModel RegisterControlMode { get; set; }
        /// <summary>
        /// 查询触发信号
        /// </summary>
        public AddressModel QueryTrigger { get; set; }
        /// <summary>
        /// 查询数据保存寄存器
        /// </summary>
        public AddressModel QueryRegister { get; set; }

        [NotNull]
        public static TrendChartQueryModel Load(TrendChartQueryInfoDto trendChartQueryInfoDto)
        {
            // Null-checked here because LoadCore reads the DTO without checks.
            if (trendChartQueryInfoDto == null) throw new ArgumentNullException("trendChartQueryInfoDto");
            var model = new TrendChartQueryModel();
            model.LoadCore(trendChartQueryInfoDto);
            return model;
        }

        private void LoadCore(TrendChartQueryInfoDto trendChartQueryInfoDto)
        {
            IsUseQuery = trendChartQueryInfoDto.IsUseQuery;
            // FromDto converts the DTO's query type, and Save applies the inverse ToDto.
            QueryType = trendChartQueryInfoDto.QueryType.FromDto();
            // An address absent from the DTO stays null on the new model, so users of these
            // properties must allow null.
            if (trendChartQueryInfoDto.RegisterControlMode != null)
                RegisterControlMode = AddressModel.Load(trendChartQueryInfoDto.RegisterControlMode);
            if (trendChartQueryInfoDto.QueryTrigger != null)
                QueryTrigger = AddressModel.Load(trendChartQueryInfoDto.QueryTrigger);
            if (trendChartQueryInfoDto.QueryRegister != null)
                QueryRegister = AddressModel.Load(trendChartQueryInfoDto.QueryRegister);
        }

        public void Save(TrendChartQueryInfoDto trendChartQueryInfoDto)
        {
            // Save needs a DTO from the caller; it fills that object in place rather than
            // returning a new one.
            if (trendChartQueryInfoDto == null) throw new ArgumentNullException("trendChartQueryInfoDto");
            trendChartQueryInfoDto.IsUseQuery = IsUseQuery;
            trendChartQueryInfoDto.QueryType = QueryType.ToDto();
            if (RegisterControlMode != null)
            {
                // An existing DTO address is reused and overwritten in place; a new AddressInfoDto
                // is created only when the DTO has none.
                if (trendChartQueryInfoDto.RegisterControlMode == null)
                    trendChartQueryInfoDto.RegisterControlMode = new AddressInfoDto();
                RegisterControlMode.Save(trendChartQueryInfoDto.RegisterControlMode);
            }
            if (QueryTrigger != null)
            {
                if (trendChartQueryInfoDto.QueryTrigger == null)
                    trendChartQueryInfoDto.QueryTrigger = new AddressInfoDto();
                QueryTrigger.Save(trendChartQueryInfoDto.QueryTrigger);
            }
            if (QueryRegister != null)
            {
                if (trendChartQueryInfoDto.QueryRegister == null)
                    trendChartQueryInfoDto.QueryRegister = new AddressInfoDto();
                QueryRegister.Save(trendChartQueryInfoDto.QueryRegister);
            }
        }
    }
}
