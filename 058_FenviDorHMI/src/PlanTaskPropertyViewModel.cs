/*
 * Backs a WPF dialog that edits one PlanTaskInfo: it exposes the model's schedule mode, start and
 * end times, weekday selections, start address and per-phase execution settings as bindable
 * properties. Day selections are read and written as flags inside the model's StartDays and
 * EndDays values through PlanTaskByteToWeekConvert. Each mode setter re-raises the visibility and
 * enable flags that depend on the mode. Handlers attached in OnViewOpened and removed in
 * OnViewClosed re-run validation and keep CanOK current. Locate can pick an execution-info tab
 * before or after the view exists, because both it and CreateView share one lazily built view
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Csla;
using Csla.Core;
using FenviDor.Hmi.Configurations;
using FenviDor.View;
using System.ComponentModel;
using System.Windows;
using FenviDor.Hmi.Models.Configurations;
using FenviDor.Hmi.Models.Configurations.PlanTask;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Locating;
using System.Windows.Controls;
using System.Threading.Tasks;
using FenviDor.Locating;
using System.Threading;
using ICSharpCode.Core;

namespace FenviDor.HMI
{
    public class PlanTaskPropertyViewModel : ScreenBase<PlanTaskInfo>
    {
        /// <summary>
        /// Only sets the title and the model; the model's change events are hooked later, in
        /// OnViewOpened, so building this object creates no references from the model back to it.
        /// </summary>
        public PlanTaskPropertyViewModel(PlanTaskInfo info)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.HMIConfiguration.PlanTaskPropertyViewTitle}");
            Model = info;
        }

        /// <summary>
        /// Built once, by whichever of CreateView or Locate runs first, and reused afterwards, so a
        /// tab chosen by Locate is still selected when the view is shown.
        /// </summary>
        private PlanTaskPropertyView _view;
        /// <summary>
        /// Stored by OnViewAttached; SetTBCExcuteInfos dereferences it, so it must be set before
        /// the model raises an IsSetEndTime change.
        /// </summary>
        private TabControl _tbcExcuteInfos;

        /// <summary>
        /// Subscribes to the model and to its two address objects; each += here has a matching -=
        /// in OnViewClosed, so opening and closing the dialog repeatedly does not stack handlers.
        /// </summary>
        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            Model.EnableAddress.PropertyChanged += EnableAddress_PropertyChanged;
            Model.StartAddress.PropertyChanged += StartAddress_PropertyChanged;
            Model.PropertyChanged += Model_PropertyChanged;
            Model.ChildChanged += Model_ChildChanged;
        }

        /// <summary>
        /// Unsubscribes from the same four events, releasing the model's references to this view
        /// model.
        /// </summary>
        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            Model.EnableAddress.PropertyChanged -= EnableAddress_PropertyChanged;
            Model.StartAddress.PropertyChanged -= StartAddress_PropertyChanged;
            Model.PropertyChanged -= Model_PropertyChanged;
            Model.ChildChanged -= Model_ChildChanged;
        }

        /// <summary>
        /// A change inside a child object can alter the model's validity, so the OK button state is
        /// re-read.
        /// </summary>
        void Model_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => CanOK);
        }

        /// <summary>
        /// Runs for every model property change, so ShowEndWriteValue and CanOK are refreshed on
        /// each edit, whichever property changed.
        /// </summary>
        void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => ShowEndWriteValue);
            NotifyOfPropertyChange(() => CanOK);

            // Only the transition to "no end time" is handled: the end-phase power-on flag is
            // cleared and the first (start) tab is selected, because the end-phase settings no
            // longer apply.
            if (e.PropertyName == PlanTaskInfo.IsSetEndTimeProperty.Name&&!Model.IsSetEndTime)
            {
                Model.AtEndExcuteInfo.ExecuteOnPowerOn = false;
                SetTBCExcuteInfos();
            }
        }

        /// <summary>
        /// Re-validates only the enable-address rule when any property of the address object
        /// changes, then refreshes the model.
        /// </summary>
        void EnableAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Model.CheckRules(PlanTaskInfo.EnableAddressProperty);
            Model.Refresh();
        }

        /// <summary>
        /// The help text embeds register abbreviations taken from the start address, so it is
        /// re-raised before the address rule is checked again.
        /// </summary>
        void StartAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => StartAddressInfo);
            Model.CheckRules(PlanTaskInfo.StartAddressProperty);
            Model.Refresh();
        }

        /// <summary>
        /// Focus is requested on the description box each time the view is handed out, including
        /// when the cached instance is reused.
        /// </summary>
        protected override object CreateView()
        {
            if (_view == null)
            {
                _view = new PlanTaskPropertyView();

            }

            _view.txtDescription.Focus();
            return _view;
        }

        /// <summary>
        /// The dialog's window is made fixed-size and hidden from the taskbar; the view is assumed
        /// to be hosted directly in a Window. The tab control is kept for SetTBCExcuteInfos.
        /// </summary>
        protected override void OnViewAttached(object view, object context)
        {
            base.OnViewAttached(view, context);
            var planView = view as PlanTaskPropertyView;
            (planView.Parent as System.Windows.Window).ResizeMode = ResizeMode.NoResize;
            (planView.Parent as System.Windows.Window).ShowInTaskbar = false;
            _tbcExcuteInfos = planView.ExcuteInfos;
        }

        /// <summary>
        /// Builds a five-line help text from five localized format strings and the nine register
        /// abbreviations at indices 0 to 8 of the start address. The indices are spread in order
        /// over the templates as read (1, 3, 2, 4, 5): Info1 gets index 0, Info3 gets 1–3, Info2
        /// gets 4, Info4 gets 5–7 and Info5 gets 8. The lines are joined with CRLF. A template with
        /// fewer placeholders simply ignores the extra arguments.
        /// </summary>
        public string StartAddressInfo
        {
            get
            {
                var startAddressInfo1 = StringParser.Parse("${res:FenviDor.HMIConfiguration.PlanTaskPropertyView_StartAddressInfo1}");
                var startAddressInfo3 = StringParser.Parse("${res:FenviDor.HMIConfiguration.PlanTaskPropertyView_StartAddressInfo3}");
                var startAddressInfo2 = StringParser.Parse("${res:FenviDor.HMIConfiguration.PlanTaskPropertyView_StartAddressInfo2}");
                var startAddressInfo4 = StringParser.Parse("${res:FenviDor.HMIConfiguration.PlanTaskPropertyView_StartAddressInfo4}");
                var startAddressInfo5 = StringParser.Parse("${res:FenviDor.HMIConfiguration.PlanTaskPropertyView_StartAddressInfo5}");


                startAddressInfo1 = string.Format(startAddressInfo1, Model.StartAddress.GetRegAbbreviation(0u));
                startAddressInfo3 = string.Format(startAddressInfo3, Model.StartAddress.GetRegAbbreviation(1u), Model.StartAddress.GetRegAbbreviation(2u), Model.StartAddress.GetRegAbbreviation(3u));
                startAddressInfo2 = string.Format(startAddressInfo2, Model.StartAddress.GetRegAbbreviation(4u));
                startAddressInfo4 = string.Format(startAddressInfo4, Model.StartAddress.GetRegAbbreviation(5u), Model.StartAddress.GetRegAbbreviation(6u), Model.StartAddress.GetRegAbbreviation(7u));
                startAddressInfo5 = string.Format(startAddressInfo5, Model.StartAddress.GetRegAbbreviation(8u));
                return startAddressInfo1 + "\r\n" + startAddressInfo3 + "\r\n" + startAddressInfo2 + "\r\n" + startAddressInfo4 + "\r\n" + startAddressInfo5;
            }
        }

        public bool IsSetEndTime
        {
            get
            {
                return Model.IsSetEndTime;
            }
            set
            {
                Model.IsSetEndTime = value;
            }
        }


        /// <summary>
        /// Radio-button binding for the SelectedDays mode. Setting it to true switches the model's
        /// mode and re-runs every rule. Setting it to false, as happens when a sibling radio is
        /// chosen, changes no data; the notifications below still run in both cases.
        /// </summary>
        public bool IsCheckrdoBySelectedDays
        {
            get
            {
                return Model.Model == PlanTaskModelType.SelectedDays;
            }
            set
            {
                if (value)
                {
                    Model.Model = PlanTaskModelType.SelectedDays;
                    Model.CheckRules();
                    Model.Refresh();
                }

                NotifyOfPropertyChange(() => ShowWeekAsRadioButton);
                NotifyOfPropertyChange(() => ShowWeekAsCheckBox);

                NotifyOfPropertyChange(() => EndWeekCheckBoxEnable);

                NotifyOfPropertyChange(() => CanSetTime);
                NotifyOfPropertyChange(() => SetEndTimeEnable);

                NotifyOfPropertyChange(() => IsShowAddressArea);

                // Only the checkbox day properties are re-raised here, since in this mode
                // ShowWeekAsCheckBox makes the checkboxes the visible set.
                NotifyOfPropertyChange(() => IsStartDay1Checked);
                NotifyOfPropertyChange(() => IsStartDay2Checked);
                NotifyOfPropertyChange(() => IsStartDay3Checked);
                NotifyOfPropertyChange(() => IsStartDay4Checked);
                NotifyOfPropertyChange(() => IsStartDay5Checked);
                NotifyOfPropertyChange(() => IsStartDay6Checked);
                NotifyOfPropertyChange(() => IsStartDay7Checked);
                NotifyOfPropertyChange(() => IsEndDay1Checked);
                NotifyOfPropertyChange(() => IsEndDay2Checked);
                NotifyOfPropertyChange(() => IsEndDay3Checked);
                NotifyOfPropertyChange(() => IsEndDay4Checked);
                NotifyOfPropertyChange(() => IsEndDay5Checked);
                NotifyOfPropertyChange(() => IsEndDay6Checked);
                NotifyOfPropertyChange(() => IsEndDay7Checked);
            }
        }

        /// <summary>
        /// AlternateDay mode additionally forces an end time, resets both day values to 1 and
        /// re-raises the radio day properties so the radio set shows the reset value. Those steps
        /// run only when the value is true.
        /// </summary>
        public bool IsCheckrdoByAlternateDay
        {
            get
            {
                return Model.Model == PlanTaskModelType.AlternateDay;
            }
            set
            {
                if (value)
                {
                    Model.Model = PlanTaskModelType.AlternateDay;
                    Model.CheckRules();
                    Model.Refresh();

                    // Forced on because SetEndTimeEnable is false in this mode, so the user cannot
                    // turn it on here.
                    Model.IsSetEndTime = true;
                    NotifyOfPropertyChange(() => IsSetEndTime);

                    Model.StartDays = 1;
                    Model.EndDays = 1;

                    NotifyOfPropertyChange(() => IsStartDay1RadioChecked);
                    NotifyOfPropertyChange(() => IsStartDay2RadioChecked);
                    NotifyOfPropertyChange(() => IsStartDay3RadioChecked);
                    NotifyOfPropertyChange(() => IsStartDay4RadioChecked);
                    NotifyOfPropertyChange(() => IsStartDay5RadioChecked);
                    NotifyOfPropertyChange(() => IsStartDay6RadioChecked);
                    NotifyOfPropertyChange(() => IsStartDay7RadioChecked);
                    NotifyOfPropertyChange(() => IsEndDay1RadioChecked);
                    NotifyOfPropertyChange(() => IsEndDay2RadioChecked);
                    NotifyOfPropertyChange(() => IsEndDay3RadioChecked);
                    NotifyOfPropertyChange(() => IsEndDay4RadioChecked);
                    NotifyOfPropertyChange(() => IsEndDay5RadioChecked);
                    NotifyOfPropertyChange(() => IsEndDay6RadioChecked);
                    NotifyOfPropertyChange(() => IsEndDay7RadioChecked);
                }

                NotifyOfPropertyChange(() => ShowWeekAsRadioButton);
                NotifyOfPropertyChange(() => ShowWeekAsCheckBox);

                NotifyOfPropertyChange(() => EndWeekCheckBoxEnable);

                NotifyOfPropertyChange(() => CanSetTime);
                NotifyOfPropertyChange(() => SetEndTimeEnable);
                NotifyOfPropertyChange(() => IsShowAddressArea);
            }
        }

        /// <summary>
        /// Address mode switches the model and re-runs all rules; it also hides the time editors
        /// through CanSetTime and shows the address area through IsShowAddressArea.
        /// </summary>
        public bool IsCheckrdoByAddress
        {
            get
            {
                return Model.Model == PlanTaskModelType.Address;
            }
            set
            {
                if (value)
                {
                    Model.Model = PlanTaskModelType.Address;
                    Model.CheckRules();
                    Model.Refresh();
                }

                NotifyOfPropertyChange(() => ShowWeekAsRadioButton);
                NotifyOfPropertyChange(() => ShowWeekAsCheckBox);

                NotifyOfPropertyChange(() => EndWeekCheckBoxEnable);

                NotifyOfPropertyChange(() => CanSetTime);
                NotifyOfPropertyChange(() => SetEndTimeEnable);
                NotifyOfPropertyChange(() => IsShowAddressArea);

            }
        }

        public bool IsShowAddressArea
        {
            get
            {
                return IsCheckrdoByAddress;
            }
        }
       
        /// <summary>
        /// Disabled in AlternateDay mode, where IsCheckrdoByAlternateDay has already forced
        /// IsSetEndTime to true.
        /// </summary>
        public bool SetEndTimeEnable
        {
            get
            {
                return Model.Model != PlanTaskModelType.AlternateDay;
            }
        }


        public bool CanSetTime
        {
            get
            {
                return Model.Model != PlanTaskModelType.Address;
            }
        }

        /// <summary>
        /// Adds the difference between the new and current hour instead of assigning the hour, so
        /// minutes and seconds are kept: 08:30:15 with value 14 becomes AddHours(6), giving
        /// 14:30:15. Nothing here clamps the value. The other five time setters below work the same
        /// way on their own field.
        /// </summary>
        public int StartHour
        {
            get { return Model.StartTime.Hour; }
            set
            {
                Model.StartTime = Model.StartTime.AddHours(value - Model.StartTime.Hour);
            }
        }

        public int StartMinute
        {
            get { return Model.StartTime.Minute; }
            set
            {
                Model.StartTime = Model.StartTime.AddMinutes(value - Model.StartTime.Minute);
            }
        }

        public int StartSecond
        {
            get { return Model.StartTime.Second; }
            set
            {
                Model.StartTime = Model.StartTime.AddSeconds(value - Model.StartTime.Second);
            }
        }

        public int EndHour
        {
            get { return Model.EndTime.Hour; }
            set
            {
                Model.EndTime = Model.EndTime.AddHours(value - Model.EndTime.Hour);
            }
        }

        public int EndMinute
        {
            get { return Model.EndTime.Minute; }
            set
            {
                Model.EndTime = Model.EndTime.AddMinutes(value - Model.EndTime.Minute);
            }
        }

        public int EndSecond
        {
            get { return Model.EndTime.Second; }
            set
            {
                Model.EndTime = Model.EndTime.AddSeconds(value - Model.EndTime.Second);
            }
        }

        /// <summary>
        /// This and ShowWeekAsCheckBox are exact opposites, so exactly one weekday selector is
        /// shown. Hidden rather than Collapsed keeps the hidden set's layout space.
        /// </summary>
        public Visibility ShowWeekAsRadioButton
        {
            get
            {
                return Model.Model == PlanTaskModelType.AlternateDay ? Visibility.Visible : Visibility.Hidden;
            }
        }

        public Visibility ShowWeekAsCheckBox
        {
            get
            {
                return Model.Model == PlanTaskModelType.AlternateDay ? Visibility.Hidden : Visibility.Visible;
            }
        }

        /// <summary>
        /// The end-day checkboxes are disabled in SelectedDays mode, so in that mode only start
        /// days can be edited through them.
        /// </summary>
        public bool EndWeekCheckBoxEnable
        {
            get
            {
                return Model.Model != PlanTaskModelType.SelectedDays;
            }
        }

        public double MinimumValue
        {
            get;
            set;
        }

        public double MaximumValue
        {
            get;
            set;
        }

       /// <summary>
       /// Rebuilt on every read from the current project's basic windows, sorted by Settings.Id and
       /// keyed by UniqueId with a localized full name as the value. ToDictionary throws if two
       /// windows share a UniqueId. After a window is created, callers re-raise this property so
       /// the list includes it.
       /// </summary>
       public Dictionary<Guid, string> HmiWindows
        {
            get
            {
                return
                   Model.ProjectContext.Services.WindowService.WindowManager.GetWindows(Hmi.Window.WindowType.Basic)
                       .OrderBy(t => t.Settings.Id)
                       .ToDictionary(w => w.Settings.UniqueId, w => Hmi.Models.Window.HmiWindowHelper.GetFullName(w.Settings, new Torvoto.Services.ResourceStringParser()));
            }

        }

        #region 通过每天的复选框显示

        /// <summary>
        /// Checkbox binding for Monday: the getter tests that day's flag in StartDays, and the
        /// setter writes back the whole value with only that flag changed. The following start-day
        /// checkbox properties repeat this for Tuesday through Sunday.
        /// </summary>
        public bool IsStartDay1Checked
        {
            get
            {
                return PlanTaskByteToWeekConvert.ContainSelectedDay(Model.StartDays, DayOfWeek.Monday);
            }
            set
            {
                Model.StartDays = PlanTaskByteToWeekConvert.SetDay(Model.StartDays, DayOfWeek.Monday, value);
            }
        }

        public bool IsStartDay2Checked
        {
            get
            {
                return PlanTaskByteToWeekConvert.ContainSelectedDay(Model.StartDays, DayOfWeek.Tuesday);
            }
            set
            {
                Model.StartDays = PlanTaskByteToWeekConvert.SetDay(Model.StartDays, DayOfWeek.Tuesday, value);
            }
        }

        public bool IsStartDay3Checked
        {
            get
            {
                return PlanTaskByteToWeekConvert.ContainSelectedDay(Model.StartDays, DayOfWeek.Wednesday);
            }
            set
            {
                Model.StartDays = PlanTaskByteToWeekConvert.SetDay(Model.StartDays, DayOfWeek.Wednesday, value);
            }
        }

        public bool IsStartDay4Checked
        {
            get
            {
                return PlanTaskByteToWeekConvert.ContainSelectedDay(Model.StartDays, DayOfWeek.Thursday);
            }
            set
            {
                Model.StartDays = PlanTaskByteToWeekConvert.SetDay(Model.StartDays, DayOfWeek.Thursday, value);
            }
        }

        public bool IsStartDay5Checked
        {
            get
            {
                return PlanTaskByteToWeekConvert.ContainSelectedDay(Model.StartDays, DayOfWeek.Friday);
            }
            set
            {
                Model.StartDays = PlanTaskByteToWeekConvert.SetDay(Model.StartDays, DayOfWeek.Friday, value);
            }
        }

        public bool IsStartDay6Checked
        {
            get
            {
                return PlanTaskByteToWeekConvert.ContainSelectedDay(Model.StartDays, DayOfWeek.Saturday);
            }
            set
            {
                Model.StartDays = PlanTaskByteToWeekConvert.SetDay(Model.StartDays, DayOfWeek.Saturday, value);
            }
        }

        public bool IsStartDay7Checked
        {
            get
            {
                return PlanTaskByteToWeekConvert.ContainSelectedDay(Model.StartDays, DayOfWeek.Sunday);
            }
            set
            {
                Model.StartDays = PlanTaskByteToWeekConvert.SetDay(Model.StartDays, DayOfWeek.Sunday, value);
            }
        }

        #endregion

        #region 交替执行

        /// <summary>
        /// Radio version of the Monday start-day flag. It reads the same StartDays value as the
        /// checkbox properties, but writes are ignored outside AlternateDay mode. A radio's
        /// unchecking in other modes therefore cannot clear flags the checkboxes set. The following
        /// radio properties apply the same guard.
        /// </summary>
        public bool IsStartDay1RadioChecked
        {
            get
            {
                return PlanTaskByteToWeekConvert.ContainSelectedDay(Model.StartDays, DayOfWeek.Monday);
            }
            set
            {
                if (Model.Model == PlanTaskModelType.AlternateDay)
                {
                    Model.StartDays = PlanTaskByteToWeekConvert.SetDay(Model.StartDays, DayOfWeek.Monday, value);
                }
            }
        }

        public bool IsStartDay2RadioChecked
        {
            get
            {
                return PlanTaskByteToWeekConvert.ContainSelectedDay(Model.StartDays, DayOfWeek.Tuesday);
            }
            set
            {
                if (Model.Model == PlanTaskModelType.AlternateDay)
                {
                    Model.StartDays = PlanTaskByteToWeekConvert.SetDay(Model.StartDays, DayOfWeek.Tuesday, value);
                }
            }
        }

        public bool IsStartDay3RadioChecked
        {
            get
            {
                return PlanTaskByteToWeekConvert.ContainSelectedDay(Model.StartDays, DayOfWeek.Wednesday);
            }
            set
            {
                if (Model.Model == PlanTaskModelType.AlternateDay)
                {
                    Model.StartDays = PlanTaskByteToWeekConvert.SetDay(Model.StartDays, DayOfWeek.Wednesday, value);
                }
            }
        }

        public bool IsStartDay4RadioChecked
        {
            get
            {
                return PlanTaskByteToWeekConvert.ContainSelectedDay(Model.StartDays, DayOfWeek.Thursday);
            }
            set
            {
                if (Model.Model == PlanTaskModelType.AlternateDay)
                {
                    Model.StartDays = PlanTaskByteToWeekConvert.SetDay(Model.StartDays, DayOfWeek.Thursday, value);
                }
            }
        }

        public bool IsStartDay5RadioChecked
        {
            get
            {
                return PlanTaskByteToWeekConvert.ContainSelectedDay(Model.StartDays, DayOfWeek.Friday);
            }
            set
            {
                if (Model.Model == PlanTaskModelType.AlternateDay)
                {
                    Model.StartDays = PlanTaskByteToWeekConvert.SetDay(Model.StartDays, DayOfWeek.Friday, value);
                }
            }
        }

        public bool IsStartDay6RadioChecked
        {
            get
            {
                return PlanTaskByteToWeekConvert.ContainSelectedDay(Model.StartDays, DayOfWeek.Saturday);
            }
            set
            {
                if (Model.Model == PlanTaskModelType.AlternateDay)
                {
                    Model.StartDays = PlanTaskByteToWeekConvert.SetDay(Model.StartDays, DayOfWeek.Saturday, value);
                }
            }
        }

        public bool IsStartDay7RadioChecked
        {
            get
            {
                return PlanTaskByteToWeekConvert.ContainSelectedDay(Model.StartDays, DayOfWeek.Sunday);
            }
            set
            {
                if (Model.Model == PlanTaskModelType.AlternateDay)
                {
                    Model.StartDays = PlanTaskByteToWeekConvert.SetDay(Model.StartDays, DayOfWeek.Sunday, value);
                }
            }
        }

        /// <summary>
        /// End-day checkboxes mirror the start-day ones but read and write EndDays. They are
        /// re-raised by the SelectedDays setter and disabled in that mode through
        /// EndWeekCheckBoxEnable.
        /// </summary>
        public bool IsEndDay1Checked
        {
            get
            {
                return PlanTaskByteToWeekConvert.ContainSelectedDay(Model.EndDays, DayOfWeek.Monday);
            }
            set
            {
                Model.EndDays = PlanTaskByteToWeekConvert.SetDay(Model.EndDays, DayOfWeek.Monday, value);
            }
        }

        public bool IsEndDay2Checked
        {
            get
            {
                return PlanTaskByteToWeekConvert.ContainSelectedDay(Model.EndDays, DayOfWeek.Tuesday);
            }
            set
            {
                Model.EndDays = PlanTaskByteToWeekConvert.SetDay(Model.EndDays, DayOfWeek.Tuesday, value);
            }
        }

        public bool IsEndDay3Checked
        {
            get
            {
                return PlanTaskByteToWeekConvert.ContainSelectedDay(Model.EndDays, DayOfWeek.Wednesday);
            }
            set
            {
                Model.EndDays = PlanTaskByteToWeekConvert.SetDay(Model.EndDays, DayOfWeek.Wednesday, value);
            }
        }

        public bool IsEndDay4Checked
        {
            get
            {
                return PlanTaskByteToWeekConvert.ContainSelectedDay(Model.EndDays, DayOfWeek.Thursday);
            }
            set
            {
                Model.EndDays = PlanTaskByteToWeekConvert.SetDay(Model.EndDays, DayOfWeek.Thursday, value);
            }
        }

        public bool IsEndDay5Checked
        {
            get
            {
                return PlanTaskByteToWeekConvert.ContainSelectedDay(Model.EndDays, DayOfWeek.Friday);
            }
            set
            {
                Model.EndDays = PlanTaskByteToWeekConvert.SetDay(Model.EndDays, DayOfWeek.Friday, value);
            }
        }

        public bool IsEndDay6Checked
        {
            get
            {
                return PlanTaskByteToWeekConvert.ContainSelectedDay(Model.EndDays, DayOfWeek.Saturday);
            }
            set
            {
                Model.EndDays = PlanTaskByteToWeekConvert.SetDay(Model.EndDays, DayOfWeek.Saturday, value);
            }
        }

        public bool IsEndDay7Checked
        {
            get
            {
                return PlanTaskByteToWeekConvert.ContainSelectedDay(Model.EndDays, DayOfWeek.Sunday);
            }
            set
            {
                Model.EndDays = PlanTaskByteToWeekConvert.SetDay(Model.EndDays, DayOfWeek.Sunday, value);
            }
        }
        /// <summary>
        /// Radio version of the Monday end-day flag, using the same AlternateDay-only write guard
        /// as the start-day radios. Its value is reset to 1 when AlternateDay mode is selected.
        /// </summary>
        public bool IsEndDay1RadioChecked
        {
            get
            {
                return PlanTaskByteToWeekConvert.ContainSelectedDay(Model.EndDays, DayOfWeek.Monday);
            }
            set
            {

                if (Model.Model == PlanTaskModelType.AlternateDay)
                {
                    Model.EndDays = PlanTaskByteToWeekConvert.SetDay(Model.EndDays, DayOfWeek.Monday, value);
                }
            }
        }

        public bool IsEndDay2RadioChecked
        {
            get
            {
                return PlanTaskByteToWeekConvert.ContainSelectedDay(Model.EndDays, DayOfWeek.Tuesday);
            }
            set
            {
                if (Model.Model == PlanTaskModelType.AlternateDay)
                {
                    Model.EndDays = PlanTaskByteToWeekConvert.SetDay(Model.EndDays, DayOfWeek.Tuesday, value);
                }
            }
        }

        public bool IsEndDay3RadioChecked
        {
            get
            {
                return PlanTaskByteToWeekConvert.ContainSelectedDay(Model.EndDays, DayOfWeek.Wednesday);
            }
            set
            {
                if (Model.Model == PlanTaskModelType.AlternateDay)
                {
                    Model.EndDays = PlanTaskByteToWeekConvert.SetDay(Model.EndDays, DayOfWeek.Wednesday, value);
                }
            }
        }

        public bool IsEndDay4RadioChecked
        {
            get
            {
                return PlanTaskByteToWeekConvert.ContainSelectedDay(Model.EndDays, DayOfWeek.Thursday);
            }
            set
            {
                if (Model.Model == PlanTaskModelType.AlternateDay)
                {
                    Model.EndDays = PlanTaskByteToWeekConvert.SetDay(Model.EndDays, DayOfWeek.Thursday, value);
                }
            }
        }

        public bool IsEndDay5RadioChecked
        {
            get
            {
                return PlanTaskByteToWeekConvert.ContainSelectedDay(Model.EndDays, DayOfWeek.Friday);
            }
            set
            {
                if (Model.Model == PlanTaskModelType.AlternateDay)
                {
                    Model.EndDays = PlanTaskByteToWeekConvert.SetDay(Model.EndDays, DayOfWeek.Friday, value);
                }
            }
        }

        public bool IsEndDay6RadioChecked
        {
            get
            {
                return PlanTaskByteToWeekConvert.ContainSelectedDay(Model.EndDays, DayOfWeek.Saturday);
            }
            set
            {
                if (Model.Model == PlanTaskModelType.AlternateDay)
                {
                    Model.EndDays = PlanTaskByteToWeekConvert.SetDay(Model.EndDays, DayOfWeek.Saturday,value);
                }
            }
        }

        public bool IsEndDay7RadioChecked
        {
            get
            {
                return PlanTaskByteToWeekConvert.ContainSelectedDay(Model.EndDays, DayOfWeek.Sunday);
            }
            set
            {
                if (Model.Model == PlanTaskModelType.AlternateDay)
                {
                    Model.EndDays = PlanTaskByteToWeekConvert.SetDay(Model.EndDays, DayOfWeek.Sunday, value);
                }
            }
        }

        #endregion

        /// <summary>
        /// Hidden in just one case: SelectedDays mode with no end time. Every other mode/end-time
        /// combination shows the end-phase write value; Model_PropertyChanged re-raises it on every
        /// model change.
        /// </summary>
        public Visibility ShowEndWriteValue
        {
            get
            {
                return (Model.Model == PlanTaskModelType.SelectedDays && !Model.IsSetEndTime) ? Visibility.Hidden : Visibility.Visible;
            }
        }

        public void txtDescriptionDataChanged()
        {

        }

        /// <summary>
        /// A mode change can alter whether the start-day and start-address rules apply, so both are
        /// re-run before refreshing.
        /// </summary>
        public void rdoModeDataChanged()
        {
            Model.CheckRules(PlanTaskInfo.StartDaysProperty);
            Model.CheckRules(PlanTaskInfo.StartAddressProperty);
            Model.Refresh();
        }

        public void chkEnableDataChanged()
        {
            Model.CheckRules(PlanTaskInfo.EnableAddressProperty);
            Model.Refresh();
        }

        public void chkStartDayDataChanged()
        {
        }

        /// <summary>
        /// Start and end times are rechecked together after either edit, so an error shown on the
        /// other time field is re-evaluated as well; txtEndTimeDataChanged does the same.
        /// </summary>
        public void txtStartTimeDataChanged()
        {
            Model.CheckRules(PlanTaskInfo.StartTimeProperty);
            Model.CheckRules(PlanTaskInfo.EndTimeProperty);
            Model.Refresh();
        }

        public void txtEndTimeDataChanged()
        {
            Model.CheckRules(PlanTaskInfo.StartTimeProperty);
            Model.CheckRules(PlanTaskInfo.EndTimeProperty);

            Model.Refresh();

        }

        /// <summary>
        /// Mirrors the model's validity; it is refreshed from both the PropertyChanged and
        /// ChildChanged handlers so the OK button follows every edit.
        /// </summary>
        public bool CanOK
        {
            get
            {
                return Model.IsValid;
            }
        }

        /// <summary>
        /// Refreshes the model once more before closing with a true result.
        /// </summary>
        public void OK()
        {
            Model.Refresh();

            this.TryClose(true);
        }

        /// <summary>
        /// Index 0 is the start-phase tab, the same index Locate uses for AtStartExcuteInfo.
        /// </summary>
        private void SetTBCExcuteInfos()
        {
            _tbcExcuteInfos.SelectedIndex = 0;
        }



        #region HMI统一定位支持

        /// <summary>
        /// Creates the view if needed, then, when the next location frame is the ExcuteInfos
        /// identity, consumes it together with the following tab frame and selects tab 0 (start) or
        /// 1 (end). A tab frame matching neither entry is still consumed, but no tab changes. Any
        /// other first frame is left in the queue, and the remaining frames are always passed to
        /// the base implementation.
        /// </summary>
        public override Task Locate(LocatingContext locatingContext, CancellationToken token, Action<FenviDor.Asynchronous.Error> errorCallback)
        {
            if (_view == null)
            {
                _view = new PlanTaskPropertyView();
            }

            if (locatingContext.Peek() as IdentityLocationFrame == PlanTaskConfigLocationTable.ExcuteInfos)
            {
                locatingContext.Dequeue<IdentityLocationFrame>();

                var frame = locatingContext.Dequeue<TabItemLocationFrame>();
                if (frame == PlanTaskConfigLocationTable.AtStartExcuteInfo)
                {
                    _view.ExcuteInfos.SelectedIndex = 0;
                }
                if (frame == PlanTaskConfigLocationTable.AtEndExcuteInfo)
                {
                    _view.ExcuteInfos.SelectedIndex = 1;
                }

            }

            return base.Locate(locatingContext, token, errorCallback);
        }


        #endregion

        /// <summary>
        /// Creates a basic window in the current project and makes it the start phase's target
        /// window. HmiWindows is re-raised before the ID is assigned so the list already contains
        /// the new window when the selection changes, and the execution info is then refreshed.
        /// AtEndCreateBasicWindow does the same for the end phase.
        /// </summary>
        public void AtStartCreateBasicWindow()
        {
            var guid = HmiServices.ProjectService.CurrentProject?.Services.WindowService.CreateBasicWindow();
            if (guid != Guid.Empty)
            {
                NotifyOfPropertyChange(() => HmiWindows);
                Model.AtStartExcuteInfo.WindowId = guid.Value;
                NotifyOfPropertyChange(() => Model.AtStartExcuteInfo.WindowId);
                Model.AtStartExcuteInfo.Refresh();
            }
        }
        public void AtEndCreateBasicWindow()
        {
            var guid = HmiServices.ProjectService.CurrentProject?.Services.WindowService.CreateBasicWindow();
            if (guid != Guid.Empty)
            {
                NotifyOfPropertyChange(() => HmiWindows);
                Model.AtEndExcuteInfo.WindowId = guid.Value;
                NotifyOfPropertyChange(() => Model.AtEndExcuteInfo.WindowId);
                Model.AtEndExcuteInfo.Refresh();
            }
        }
    }
}
