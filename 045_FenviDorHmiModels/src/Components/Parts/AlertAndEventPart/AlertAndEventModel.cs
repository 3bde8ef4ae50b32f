/*
 * Represents a whole alert-and-event component as four section models: normal info, query info,
 * display settings and table drawing. Load builds each section from its DTO part when that part is
 * present, then fills in the shared component data through the base class. Save writes the
 * sections back into a DTO supplied by the caller. The explicit IAlertAndEventModel members expose
 * the same sections through interfaces, which is how the address provider, checker and location
 * manager reach them. Loading also recomputes the register and word counts of the query's search
 * register address.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;

namespace FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart
{
    [Serializable]
    public class AlertAndEventModel : ComponentBaseModel, IAlertAndEventModel
    {
        public override GraphicType GraphicType
        {
            get
            {
                return GraphicTypes.AlertAndEvent;
            }
        }

        /// <summary>
        /// Taken from the display settings, so reading it throws a NullReferenceException when the
        /// DTO had no display settings and DisplaySettings stayed null.
        /// </summary>
        public override IGraphicPosition Position
        {
            get
            {
                return DisplaySettings.Position;
            }
        }

        public AlertAndEventNormalModel NormalInfo
        {
            get;
            set;
        }
        
        public TableDrawingModel TableDrawing
        {
            get;
            set;
        }
        
        public AlertAndEventQueryModel QueryInfo
        {
            get;
            set;
        }

        public DisplaySettingsWithConditionModel DisplaySettings
        {
            get;
            set;
        }

        [NotNull]
        public static AlertAndEventModel Load(AlertAndEventInfoDto alertAndEventInfoDto)
        {
            if (alertAndEventInfoDto == null)
            {
                throw new ArgumentNullException("alertAndEventInfoDto");
            }
            var alertAndEventModel = new AlertAndEventModel();
            alertAndEventModel.LoadCore(alertAndEventInfoDto);
            return alertAndEventModel;
        }

        /// <summary>
        /// Each section stays null when its DTO part is null, so code that reads sections must
        /// allow for that. QueryInfo must be assigned before CalDtoSearchRegWordCount runs, because
        /// that method writes into QueryInfo.SearchRegisterAddress. base.LoadCore runs last.
        /// </summary>
        private void LoadCore(AlertAndEventInfoDto alertAndEventInfoDto)
        {
            if(alertAndEventInfoDto.NormalInfo != null)
                NormalInfo = AlertAndEventNormalModel.Load(alertAndEventInfoDto.NormalInfo);
            if(alertAndEventInfoDto.TableDrawing != null)
                TableDrawing = TableDrawingModel.Load(alertAndEventInfoDto.TableDrawing);
            if (alertAndEventInfoDto.QueryInfo != null)
            {
                QueryInfo = AlertAndEventQueryModel.Load(alertAndEventInfoDto.QueryInfo);
                CalDtoSearchRegWordCount(alertAndEventInfoDto);
            }
            if (alertAndEventInfoDto.DisplaySettings != null)
            { 
                DisplaySettings = DisplaySettingsWithConditionModel.Load(alertAndEventInfoDto.DisplaySettings, false);
            }
            base.LoadCore(alertAndEventInfoDto);
        }

        IAlertAndEventNormalModel IAlertAndEventModel.NormalInfo
        {
            get { return NormalInfo; }
        }

        IAlertAndEventQueryModel IAlertAndEventModel.QueryInfo
        {
            get { return QueryInfo; }
        }

        IDisplaySettingsWithConditionModel IAlertAndEventModel.DisplaySettings
        {
            get { return DisplaySettings; }
        }
        
        ITableDrawingModel IAlertAndEventModel.TableDrawing
        {
            get { return TableDrawing; }
        }

        /// <summary>
        /// Fills the given DTO rather than making a new one. A missing sub-DTO is created, an
        /// existing one is updated in place, and a DTO part whose section is null is left as it
        /// was. The same instance is returned after base.Save adds the shared data.
        /// </summary>
        public AlertAndEventInfoDto Save(AlertAndEventInfoDto alertAndEventInfoDto)
        {
            if (alertAndEventInfoDto == null)
            {
                throw new ArgumentNullException("alertAndEventInfoDto");
            }
            if (NormalInfo != null)
            {
                if (alertAndEventInfoDto.NormalInfo == null)
                    alertAndEventInfoDto.NormalInfo = new AlertAndEventNormalInfoDto();
                NormalInfo.Save(alertAndEventInfoDto.NormalInfo);
            }
            if(TableDrawing != null)
            {
                if (alertAndEventInfoDto.TableDrawing == null)
                    alertAndEventInfoDto.TableDrawing = new FenviDor.Components.Parts.TableDrawingInfoDto();
                TableDrawing.Save(alertAndEventInfoDto.TableDrawing);
            }
            if (QueryInfo != null)
            {
                if (alertAndEventInfoDto.QueryInfo == null)
                    alertAndEventInfoDto.QueryInfo = new AlertAndEventQueryInfoDto();
                QueryInfo.Save(alertAndEventInfoDto.QueryInfo);

            }
            if(DisplaySettings != null)
            {
                if(alertAndEventInfoDto.DisplaySettings == null)
                    alertAndEventInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                DisplaySettings.Save(alertAndEventInfoDto.DisplaySettings);
            }
            base.Save(alertAndEventInfoDto);
            return alertAndEventInfoDto;
        }

        /// <summary>
        /// The address width comes from the DTO's search register address through ToNewAddress,
        /// while the data type comes from the already loaded model.
        /// </summary>
        private void CalDtoSearchRegWordCount(AlertAndEventInfoDto alertAndEventInfoDto)
        {
            var address = alertAndEventInfoDto.QueryInfo.SearchRegisterAddress.ToNewAddress();
            // Words per unit of address width: Bit and Word 1, DWord 2, QWord 4; any other width
            // keeps the initial 1.
            int size = 1;
            switch (address.Raw.AddressWidth.Value)
            {
                case AddressWidthTypeDto.Bit:
                    size = 1;
                    break;
                case AddressWidthTypeDto.Word:
                    size = 1;
                    break;
                case AddressWidthTypeDto.DWord:
                    size = 2;
                    break;
                case AddressWidthTypeDto.QWord:
                    size = 4;
                    break;
            }


            var len = QueryInfo.SearchRegisterAddress.DataType.GetWordCount();

            // RegCount is 3 for NormalSearch, 12 for both rolling searches and 1 otherwise, and
            // WordCount is RegCount * len / size in integer arithmetic. For len 2 with a DWord
            // address under NormalSearch: 3 * 2 / 2 = 3. For len 1 with a QWord address under a
            // rolling search: 12 * 1 / 4 = 3. For len 1 with a DWord address in the default case:
            // 1 / 2 = 0.
            switch (QueryInfo.SearchTagType)
            {
                case SearchAlertAndEventQueryType.NormalSearch:
                    QueryInfo.SearchRegisterAddress.RegCount = 3;
                    QueryInfo.SearchRegisterAddress.WordCount = 3 * len / size;
                    break;
                case SearchAlertAndEventQueryType.RollingNormalSearch:
                case SearchAlertAndEventQueryType.RollingPromoteAlarmSearch:
                    QueryInfo.SearchRegisterAddress.RegCount = 12;
                    QueryInfo.SearchRegisterAddress.WordCount = 12 * len / size;
                    break;
                default:
                    QueryInfo.SearchRegisterAddress.RegCount = 1;
                    QueryInfo.SearchRegisterAddress.WordCount = len / size;
                    break;
            }
        }
    }
}
