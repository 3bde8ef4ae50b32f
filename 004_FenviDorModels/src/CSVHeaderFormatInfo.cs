/*
 * Describes one column of a CSV header format: its name, column number, channel, data type,
 * integer and decimal digit counts and a leading-zero flag. It is a CSLA child object that is
 * either created with a new Id or fetched from a CSVHeaderFormatInfoDto, and Save writes it back
 * into a dto supplied by the caller. A rule on ColumnName checks the name against the sibling list
 * in AllCSVHeaderFormatInfo, which the owner must assign for the duplicate check to run. Rule
 * evaluation, property changes and child changes each publish a CSVHeaderMessage with Channels set
 * to 0x0A.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Components;
using FenviDor.Model;
using FenviDor.Utility;
using ICSharpCode.Core;

namespace FenviDor.Models
{
    [Serializable]
    public class CSVHeaderFormatInfo : XmlModelBase<CSVHeaderFormatInfo>
    {
        /// <summary>
        /// This is a plain property outside CSLA's field manager, so it raises no change
        /// notification. When it is null, the duplicate-name check is skipped.
        /// </summary>
        public List<CSVHeaderFormatInfo> AllCSVHeaderFormatInfo { get; set; }

        public static readonly PropertyInfo<Guid> IdProperty
            = RegisterProperty<Guid>(c => c.Id);

        /// <summary>
        /// 個別データ
        /// </summary>
        public Guid Id
        {
            get { return GetProperty(IdProperty); }
            set { SetProperty(IdProperty, value); }
        }

        public static readonly PropertyInfo<int> ChannelIdProperty
            = RegisterProperty<int>(c => c.ChannelId);

        /// <summary>
        /// 個別データ
        /// </summary>
        public int ChannelId
        {
            get { return GetProperty(ChannelIdProperty); }
            set { SetProperty(ChannelIdProperty, value); }
        }

        public static readonly PropertyInfo<int> ColumnNumberProperty
            = RegisterProperty<int>(c => c.ColumnNumber);

        /// <summary>
        /// 個別データ
        /// </summary>
        public int ColumnNumber
        {
            get { return GetProperty(ColumnNumberProperty); }
            set { SetProperty(ColumnNumberProperty, value); }
        }

        public static readonly PropertyInfo<string> ColumnNameProperty
            = RegisterProperty<string>(c => c.ColumnName);

        /// <summary>
        /// 個別データ
        /// </summary>
        public string ColumnName
        {
            get { return GetProperty(ColumnNameProperty); }
            set { SetProperty(ColumnNameProperty, value); }
        }

        public static readonly PropertyInfo<string> DataTypeProperty
           = RegisterProperty<string>(c => c.DataType);

        public string DataType
        {
            get { return GetProperty(DataTypeProperty); }
            set { SetProperty(DataTypeProperty, value); }
        }

        public static readonly PropertyInfo<int> IntergerPlaceProperty
          = RegisterProperty<int>(c => c.IntergerPlace);

        /// <summary>
        /// 整数桁
        /// </summary>
        public int IntergerPlace
        {
            get { return GetProperty(IntergerPlaceProperty); }
            set { SetProperty(IntergerPlaceProperty, value); }
        }

        public static readonly PropertyInfo<int> DecimalPlaceProperty
         = RegisterProperty<int>(c => c.DecimalPlace);

        /// <summary>
        /// 小数桁
        /// </summary>
        public int DecimalPlace
        {
            get { return GetProperty(DecimalPlaceProperty); }
            set { SetProperty(DecimalPlaceProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsLeadZeroProperty
           = RegisterProperty<bool>(c => c.IsLeadZero);

        /// <summary>
        /// 個別データ
        /// </summary>
        public bool IsLeadZero
        {
            get { return GetProperty(IsLeadZeroProperty); }
            set { SetProperty(IsLeadZeroProperty, value); }
        }


        protected override void AddBusinessRules()
        {
            CustomRule();
            base.AddBusinessRules();
        }

        private void CustomRule()
        {
            // Empty or whitespace names stop all further checks. Otherwise the length limit and
            // the duplicate check are alternatives, and the comma check runs on its own, so one
            // name can collect two errors.
            var customRule = new Lambda(ColumnNameProperty, t =>
            {
                var formulaDataInfo = (CSVHeaderFormatInfo)t.Target;

                if (string.IsNullOrWhiteSpace(formulaDataInfo.ColumnName))
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Customize.Column.name.cannot.be.empty}"));
                }
                else
                {
                    // Length counts untrimmed characters. The duplicate check compares each other
                    // entry's raw ColumnName with this name trimmed, skipping the entry with the
                    // same Id. So with a sibling named "A", entering "  A" is a duplicate, but a
                    // sibling " A" does not match "A".
                    if (formulaDataInfo.ColumnName.Length > 32)
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Customize.Column.names.can.be.entered.with.a.maximum.of.32.characters}"));
                    }
                    else if (formulaDataInfo.AllCSVHeaderFormatInfo != null && formulaDataInfo.AllCSVHeaderFormatInfo.FirstOrDefault(
                            x => x.Id != formulaDataInfo.Id && x.ColumnName == formulaDataInfo.ColumnName.Trim()) != null)
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Column.name.already.exists}"));
                    }

                    // A comma would split the column in a comma-separated header, so it is
                    // reported for any non-empty name, even alongside a length or duplicate error.
                    if (formulaDataInfo.ColumnName.Contains(","))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Enable.CSV.header.cannot.be.used}"));
                    }
                }
                
                // Published on every evaluation of the rule, whether or not errors were added.
                EventAggregator.Publish(new CSVHeaderMessage
                {
                    Channels = 0x0A
                });
            });

            BusinessRules.AddRule(customRule);
        }


        protected override void OnPropertyChanging(string propertyName)
        {
            base.OnPropertyChanging(propertyName);
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            // Sends the same message as the rule, so one edit can publish it more than once.
            EventAggregator.Publish(new CSVHeaderMessage { Channels = 0x0A });
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            // None of the properties registered in this class are child properties.
            EventAggregator.Publish(new CSVHeaderMessage { Channels = 0x0A });
        }

        public static CSVHeaderFormatInfo CreateAsChild()
        {
            return DataPortal.CreateChild<CSVHeaderFormatInfo>();
        }

        /// <summary>
        /// 子データの作成
        /// </summary>
        protected override void Child_Create()
        {
            // BypassPropertyChecks lets these starting values be set without running the
            // ColumnName rule or authorization.
            using (BypassPropertyChecks)
            {
                Id = Guid.NewGuid();
                // ChannelId starts at 0x0A * -10, which is -100.
                ChannelId = 0x0A * -10;
            }
            base.Child_Create();
        }

        /// <summary>
        /// DataPortal.FetchChild finds the private Child_Fetch below by its parameter type and
        /// passes the dto to it.
        /// </summary>
        public static CSVHeaderFormatInfo FetchAsChild(CSVHeaderFormatInfoDto formulaDataInfoDto)
        {
            return DataPortal.FetchChild<CSVHeaderFormatInfo>(formulaDataInfoDto);
        }

        [Obfuscation(Exclude = true)]
        private void Child_Fetch(CSVHeaderFormatInfoDto cSVHeaderFormatInfoDto)
        {
            // Each dto field is copied without rules running. Save does the same copy in reverse,
            // so a field added to one method must be added to the other.
            using (BypassPropertyChecks)
            {
                Id = cSVHeaderFormatInfoDto.Id;
                ChannelId = cSVHeaderFormatInfoDto.ChannelId;
                ColumnNumber = cSVHeaderFormatInfoDto.ColumnNumber;
                ColumnName = cSVHeaderFormatInfoDto.ColumnName;
                DataType = cSVHeaderFormatInfoDto.DataType;
                IntergerPlace = cSVHeaderFormatInfoDto.IntergerPlace;
                DecimalPlace = cSVHeaderFormatInfoDto.DecimalPlace;
                IsLeadZero = cSVHeaderFormatInfoDto.IsLeadZero;
            }
        }

        /// <summary>
        /// Fills the dto passed in rather than creating one; AllCSVHeaderFormatInfo is not written.
        /// </summary>
        public void Save(CSVHeaderFormatInfoDto cSVHeaderFormatInfoDto)
        {
            cSVHeaderFormatInfoDto.Id = this.Id;
            cSVHeaderFormatInfoDto.ChannelId = this.ChannelId;
            cSVHeaderFormatInfoDto.ColumnNumber = this.ColumnNumber;
            cSVHeaderFormatInfoDto.ColumnName = this.ColumnName;
            cSVHeaderFormatInfoDto.DataType = this.DataType;
            cSVHeaderFormatInfoDto.IntergerPlace = this.IntergerPlace;
            cSVHeaderFormatInfoDto.DecimalPlace = this.DecimalPlace;
            cSVHeaderFormatInfoDto.IsLeadZero = this.IsLeadZero;
        }
    }
}
