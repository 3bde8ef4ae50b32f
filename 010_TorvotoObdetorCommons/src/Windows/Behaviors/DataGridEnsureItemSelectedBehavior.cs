/*
 * Keeps a DataGrid from being left without a selection. When the IsEnabled attached property turns
 * true, a private instance is created for that grid, subscribed to its Loaded event and to its
 * item container generator, and stored in the Instance attached property so it can be unsubscribed
 * later. Loading and item changes record a pending row index. Once the generator reports that
 * containers are generated, that index is shifted by the SelectedIndexOrigin and
 * SelectedIndexOffset settings, clamped into the item range, and applied only if the grid has no
 * selected row yet.
 */
#region

using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

#endregion

namespace Torvoto.Obdetor.Commons.Windows.Behaviors
{
    /// <summary>
    ///     DataBrid选中指定行,当数据绑定的ItemsSource元素发生变化时,重新指定行的SelectedItem
    /// </summary>
    public class DataGridEnsureItemSelectedBehavior
    {
        /// <summary>
        /// Turning this on or off attaches or detaches a behavior instance through
        /// OnIsEnabledChanged; the callback runs only when the value actually changes.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached(
            "IsEnabled",
            typeof(bool),
            typeof(DataGridEnsureItemSelectedBehavior),
            new UIPropertyMetadata(false, OnIsEnabledChanged));

        /// <summary>
        /// Row shift applied when the pending index is resolved; its meaning depends on
        /// SelectedIndexOrigin, and negative values are allowed because the result is clamped
        /// afterwards.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexOffsetProperty = DependencyProperty.RegisterAttached(
            "SelectedIndexOffset",
            typeof(int),
            typeof(DataGridEnsureItemSelectedBehavior),
            new UIPropertyMetadata(0));

        /// <summary>
        /// Chooses what the offset is measured from: the pending index (Default), the first row
        /// (Begin) or the last row (End).
        /// </summary>
        public static readonly DependencyProperty SelectedIndexOriginProperty = DependencyProperty.RegisterAttached(
            "SelectedIndexOrigin",
            typeof(DataGridEnsureItemSelectedBehaviorSelectedIndexOrigin),
            typeof(DataGridEnsureItemSelectedBehavior),
            new UIPropertyMetadata(DataGridEnsureItemSelectedBehaviorSelectedIndexOrigin.Default));

        /// <summary>
        /// Holds the per-grid instance so that turning IsEnabled off reaches the same handlers that
        /// were subscribed.
        /// </summary>
        public static readonly DependencyProperty InstanceProperty = DependencyProperty.RegisterAttached(
            "Instance",
            typeof(DataGridEnsureItemSelectedBehavior),
            typeof(DataGridEnsureItemSelectedBehavior),
            new UIPropertyMetadata(null));

        private readonly DataGrid dg;
        /// <summary>
        /// Row index set by the last load or item change and consumed by the generator status
        /// handler; a negative value means nothing is to be selected. It starts at 0 and is not
        /// cleared after use, so every later ContainersGenerated event applies it again until the
        /// next change.
        /// </summary>
        private int pendingSelectedIndex;

        #region Constructors

        private DataGridEnsureItemSelectedBehavior(DataGrid dg)
        {
            this.dg = dg;
        }

        #endregion

        #region Properties

        #region Getter && Setter

        public static bool GetIsEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsEnabledProperty);
        }

        public static void SetIsEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsEnabledProperty, value);
        }

        public static int GetSelectedIndexOffset(DependencyObject obj)
        {
            return (int)obj.GetValue(SelectedIndexOffsetProperty);
        }

        public static void SetSelectedIndexOffset(DependencyObject obj, int value)
        {
            obj.SetValue(SelectedIndexOffsetProperty, value);
        }

        public static DataGridEnsureItemSelectedBehaviorSelectedIndexOrigin GetSelectedIndexOrigin(DependencyObject obj)
        {
            return (DataGridEnsureItemSelectedBehaviorSelectedIndexOrigin)obj.GetValue(SelectedIndexOriginProperty);
        }

        public static void SetSelectedIndexOrigin(DependencyObject obj, DataGridEnsureItemSelectedBehaviorSelectedIndexOrigin value)
        {
            obj.SetValue(SelectedIndexOriginProperty, value);
        }

        public static DataGridEnsureItemSelectedBehavior GetInstance(DependencyObject obj)
        {
            return (DataGridEnsureItemSelectedBehavior)obj.GetValue(InstanceProperty);
        }

        public static void SetInstance(DependencyObject obj, DataGridEnsureItemSelectedBehavior value)
        {
            obj.SetValue(InstanceProperty, value);
        }

        #endregion

        #endregion

        #region Methods

        private void Hook()
        {
            dg.Loaded += dg_Loaded;
            dg.ItemContainerGenerator.ItemsChanged += ItemContainerGenerator_ItemsChanged;
            dg.ItemContainerGenerator.StatusChanged += ItemContainerGenerator_StatusChanged;
        }

        private void ItemContainerGenerator_StatusChanged(object sender, EventArgs e)
        {
            // Waiting for ContainersGenerated means the row for the chosen index exists by the
            // time SelectedIndex is set.
            if ((pendingSelectedIndex >= 0) &&
                (dg.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated))
            {
                int itemCount = dg.Items.NullSafely(x => x.Count);
                int finalSelectedIndex = pendingSelectedIndex;

                DataGridEnsureItemSelectedBehaviorSelectedIndexOrigin origin = GetSelectedIndexOrigin(dg);
                int offset = GetSelectedIndexOffset(dg);

                // Example with 5 items and offset -1: Default with pending 2 gives 1, Begin gives
                // -1 which is clamped to 0, and End gives 5 - 1 - 1 = 3. An origin outside these
                // three leaves the pending index unshifted.
                switch (origin)
                {
                    case DataGridEnsureItemSelectedBehaviorSelectedIndexOrigin.Default:
                        {
                            finalSelectedIndex += offset;
                            break;
                        }
                    case DataGridEnsureItemSelectedBehaviorSelectedIndexOrigin.Begin:
                        {
                            finalSelectedIndex = offset;
                            break;
                        }
                    case DataGridEnsureItemSelectedBehaviorSelectedIndexOrigin.End:
                        {
                            finalSelectedIndex = itemCount - 1 + offset;
                            break;
                        }
                }
                //确保选中索引位于数据源内
                if (finalSelectedIndex < 0)
                {
                    finalSelectedIndex = 0;
                }
                // With no items the first check yields 0 and this one turns it into -1, so an
                // empty grid ends with no selection.
                if (finalSelectedIndex >= itemCount)
                {
                    finalSelectedIndex = itemCount - 1;
                }
                // An existing selection is never overridden; only a grid with nothing selected
                // receives the computed index.
                if (dg.SelectedIndex < 0)
                {
                    dg.SelectedIndex = finalSelectedIndex;
                }
            }
        }

        /// <summary>
        /// The target must be a DataGrid; any other element makes this cast throw.
        /// </summary>
        private static void OnIsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var dataGrid = (DataGrid)d;

            if ((bool)e.NewValue)
            {
                var instance = new DataGridEnsureItemSelectedBehavior(dataGrid);
                instance.Hook();
                SetInstance(dataGrid, instance);
            }
            else
            {
                GetInstance(dataGrid).Unhook();
                SetInstance(dataGrid, null);
            }
        }

        /// <summary>
        /// Stops the instance from reacting to the grid; the generator handlers are removed only
        /// when the grid still has a generator.
        /// </summary>
        private void Unhook()
        {
            if (dg == null)
            {
                return;
            }
            dg.Loaded -= dg_Loaded;
            if (dg.ItemContainerGenerator == null)
            {
                return;
            }
            dg.ItemContainerGenerator.ItemsChanged -= ItemContainerGenerator_ItemsChanged;
            dg.ItemContainerGenerator.StatusChanged -= ItemContainerGenerator_StatusChanged;
        }

        private void ItemContainerGenerator_ItemsChanged(object sender, ItemsChangedEventArgs e)
        {
            // The generator maps its position to an item index, counting items that have no
            // realized container.
            EnsureSelected(e.Action, ((IItemContainerGenerator)dg.ItemContainerGenerator).IndexFromGeneratorPosition(e.Position));
        }

        /// <summary>
        /// Decides the pending index from a change. A move cancels the pending selection. A remove,
        /// replace or reset while a row is selected keeps that row's index. An add, or any change
        /// while nothing is selected, uses the index of the change itself; for example, items
        /// inserted at index 4 set the pending index to 4.
        /// </summary>
        private void EnsureSelected(NotifyCollectionChangedAction action, int index)
        {
            if (action == NotifyCollectionChangedAction.Move)
            {
                pendingSelectedIndex = -1;
                return;
            }
            if (action != NotifyCollectionChangedAction.Add && dg.SelectedIndex != -1)
            {
                pendingSelectedIndex = dg.SelectedIndex;
                return;
            }
            pendingSelectedIndex = index;
        }

        /// <summary>
        /// Treated as a reset at index 0. A grid loaded with no selection therefore starts from the
        /// first row before origin and offset are applied, while a grid that already has a
        /// selection keeps its index.
        /// </summary>
        private void dg_Loaded(object sender, RoutedEventArgs e)
        {
            EnsureSelected(NotifyCollectionChangedAction.Reset, 0);
        }

        #endregion
    }
}
