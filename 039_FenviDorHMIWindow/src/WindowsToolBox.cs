/*
 * Provides a toolbar control that lists the current project's windows in a combo box and steps
 * through them with previous and next buttons. The list is rebuilt each time a project loads and
 * cleared when it closes. OnApplyTemplate also builds it when a project is already open, because
 * the combo box exists only once the template is applied. Stepping to a window with a button opens
 * or activates it through the project's window service.
 */
using ContinuousLinq;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Window;
using FenviDor.Hmi;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace FenviDor.HMI.Window
{
    /// <summary>
    /// Represents a toolbar that lets the user switch between the windows of the current project.
    /// </summary>
    [TemplatePart(Name = "PART_PreButton", Type = typeof(Button))]
    [TemplatePart(Name = "PART_NextButton", Type = typeof(Button))]
    [TemplatePart(Name = "PART_ComboBox", Type = typeof(WindowsToolComboBox))]
    public class WindowsToolBox : Control, ICSharpCode.Core.Presentation.IStatusUpdate
    {
        private WindowsToolComboBox _comboBox;

        static WindowsToolBox()
        {
            // Lets the default style keyed by this type supply the template with the three named
            // parts.
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(WindowsToolBox), new FrameworkPropertyMetadata(typeof(WindowsToolBox)));
        }

        public WindowsToolBox()
        {
            Width = 200d;
            //每次项目加载，都从新附加ItemsSource
            HmiServices.ProjectService.ProjectLoaded += ProjectServiceOnProjectLoaded;
            // Project events that arrive before the template is applied find no combo box and are
            // skipped; OnApplyTemplate covers that case.
            HmiServices.ProjectService.ProjectClosed += ProjectServiceOnProjectClosed;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The template must supply all three parts with these types, because the direct casts
            // and the Click subscriptions fail otherwise.
            _comboBox = (WindowsToolComboBox)GetTemplateChild("PART_ComboBox");
            if (HmiServices.ProjectService.CurrentProject != null)
                RefreshItemsSource(HmiServices.ProjectService.CurrentProject.Services.WindowService.WindowManager);


            var preButton = (Button)GetTemplateChild("PART_PreButton");
            var nextButton = (Button)GetTemplateChild("PART_NextButton");

            preButton.Click += PreButtonOnClick;
            nextButton.Click += NextButtonOnClick;
        }

        private void NextButtonOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            if (_comboBox?.ItemsSource == null)
                return;

            // Navigation works on the current item of the default collection view over
            // ItemsSource.
            var foo = CollectionViewSource.GetDefaultView(_comboBox.ItemsSource);

            if (foo.MoveCurrentToNext())
            {
                var window = foo.CurrentItem as IWindowInformation;
                if (window != null)
                    HmiServices.ProjectService.CurrentProject.Services.WindowService.OpenOrActiveWindow(window.Settings.UniqueId, false);
            }
            else
            {
                // A move past the end returns false and leaves the view after its last item.
                // Moving back to the last item keeps the next click from starting outside the
                // list. Example: with three items and the current one at index 2, Next moves to 3,
                // returns false, and is reset to 2 without opening anything.
                foo.MoveCurrentToLast();
            }
        }

        private void PreButtonOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            if (_comboBox?.ItemsSource == null)
                return;

            var foo = CollectionViewSource.GetDefaultView(_comboBox.ItemsSource);

            if (foo.MoveCurrentToPrevious())
            {
                var window = foo.CurrentItem as IWindowInformation;
                if (window != null)
                    HmiServices.ProjectService.CurrentProject.Services.WindowService.OpenOrActiveWindow(window.Settings.UniqueId, false);
            }
            else
            {
                // As with Next, a failed move before the first item is reset to the first item,
                // and no window is opened.
                foo.MoveCurrentToFirst();
            }
        }

        private void ProjectServiceOnProjectClosed(object sender, FenviDor.Hmi.Project.HmiProjectEventArgs e)
        {
            if (_comboBox != null)
                _comboBox.ItemsSource = null;
        }

        private void ProjectServiceOnProjectLoaded(object sender, FenviDor.Hmi.Project.HmiProjectEventArgs e)
        {
            RefreshItemsSource(e.Project.Services.WindowService.WindowManager);
        }

        private void RefreshItemsSource(IHmiWindowManager windowManager)
        {
            if (_comboBox == null)
                return;

            // All basic windows come first, then keyboard windows, then system windows, with each
            // group ordered by Settings.Id. Example: basic ids 3 and 1 with keyboard id 2 give the
            // order 1, 3, 2.
            _comboBox.ItemsSource = new CompositeCollection
                                        {
                                            new CollectionContainer
                                                {
                                                    Collection =
                                                        windowManager.BasicWindows.OrderBy(t => t.Settings.Id)
                                                },

                                            new CollectionContainer
                                                {
                                                    Collection =
                                                        windowManager.KeyboardWindows.OrderBy(t => t.Settings.Id)
                                                },


                                            new CollectionContainer
                                                {
                                                    Collection =
                                                        windowManager.SystemWindows.OrderBy(t => t.Settings.Id)
                                                }
                                        };

            // Selects the first window when the list has items; an empty project leaves the
            // selection unset.
            if(_comboBox.Items.Count > 0)
                _comboBox.SelectedIndex = 0;
        }


        #region Implementation of IStatusUpdate

        /// <summary>
        /// 更新显示状态的文本，方便有国际化应用
        /// </summary>
        public void UpdateText()
        {
        }

        #endregion

        
        #region Implementation of IStatusUpdate

        public void UpdateStatus()
        {
            // Enabled only while a project is open.
            IsEnabled = HmiServices.ProjectService.CurrentProject != null;
        }

        #endregion

    }
}
