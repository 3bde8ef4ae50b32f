/*
 * Keeps the time-piece general settings consistent and shows a preview of the counter layout. The
 * units form a chain from minute to hour to day. Each Use flag is copied into the Enable of its
 * matching sub-setting, and clearing a smaller unit also clears the larger ones. The model is
 * watched only while the view is open, and the preview string is rebuilt after every change.
 */
using System;
using System.ComponentModel;
using System.Text;
using FenviDor.View;
using System.Linq.Expressions;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.HelpToolsPart
{
    public class TimePieceNormalViewModel : ScreenBase<TimePieceNormalInfo>
    {
        private static string DISPLAY_NAME = StringParser.Parse("${res:FenviDor.Components.Parts.HelpToolsPart.TimePieceNormal.DisplayName}");
        
        private string _PreviewContent;
        
        public TimePieceNormalViewModel(TimePieceNormalInfo info)
        {
            DisplayName = DISPLAY_NAME;
            Model = info;
            CreatePreviewContent();
        }

        public string PreviewContent
        {
            get
            {
                return _PreviewContent;
            }
            set
            {
                _PreviewContent = value;
                NotifyOfPropertyChange(() => PreviewContent);
            }
        }

        /// <summary>
        /// The hour limit is 23 when days are counted separately and 65535 otherwise. It is
        /// re-raised whenever UseDay changes so the bound input picks up the new bound.
        /// </summary>
        public Double MaximunHour
        {
            get
            {
                if(Model.Day.Enable){
                    return  23;
                }
                return  65535;
            }
        }


        protected override object CreateView()
        {
            return new TimePieceNormalView();
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            Model.PropertyChanged += Model_PropertyChanged;
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            Model.PropertyChanged -= Model_PropertyChanged;
        }

        /// <summary>
        /// Clearing UseMinute also clears UseHour and UseDay, and clearing UseHour clears UseDay,
        /// because hours require minutes and days require hours. Properties outside the chain only
        /// refresh the preview.
        /// </summary>
        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == TimePieceNormalInfo.UseMinuteProperty.Name)
            {
                var enable = Model.UseMinute;
                Model.Minute.Enable = enable;
                if (!enable)
                {
                    Model.UseHour = false;
                    Model.UseDay = false;
                }
            }
            else if (e.PropertyName == TimePieceNormalInfo.UseHourProperty.Name)
            {
                var enable = Model.UseHour;
                Model.Hour.Enable = enable;
                if (!enable)
                {
                    Model.UseDay = false;
                }                
            }
            else if (e.PropertyName == TimePieceNormalInfo.UseDayProperty.Name)
            {
                var enable = Model.UseDay;
                Model.Day.Enable = enable;
                NotifyOfPropertyChange(() => MaximunHour);//动态更改可选最大值，可以方便预制定到65535
            }
            CreatePreviewContent();
        }

        /// <summary>
        /// The preview grows leftward from the seconds field. Minute alone gives "00:00", adding
        /// hour gives "00:00:00", and adding day gives "0-00:00:00". UseHour without UseMinute is
        /// ignored, and a null Model yields an empty string.
        /// </summary>
        private void CreatePreviewContent()
        {
            var stringBuilder = new StringBuilder();
            if (Model != null)
            {
                stringBuilder.Append("00");
                if (Model.UseMinute)
                {
                    stringBuilder.Insert(0, "00:");
                    if (Model.UseHour)
                    {
                        stringBuilder.Insert(0, "00:");
                        if (Model.UseDay)
                        {
                            stringBuilder.Insert(0, "0-");
                        }
                    }
                }
            }
            PreviewContent = stringBuilder.ToString();
        }
    }
}
