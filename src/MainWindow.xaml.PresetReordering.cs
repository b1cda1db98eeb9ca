/*
 * Reorders presets by dragging. A left press on a list item records its preset, selects it and
 * captures the mouse to the window. Each move over another item swaps the two in presets,
 * refreshes the list and saves. Releasing the button, or a move with the button already up, ends
 * the drag. No drag starts while a rename is in progress.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace gamepad_map
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// The preset being dragged, or null when no drag is active.
        /// </summary>
        BindingPreset reorderingPresetItem;

        void InitPresetReordering()
        {
            try
            {
                PreviewMouseLeftButtonDown += PresetReordering_PreviewMouseLeftButtonDown;
                PreviewMouseLeftButtonUp += PresetReordering_PreviewMouseLeftButtonUp;
                PreviewMouseMove += PresetReordering_PreviewMouseMove;
            }
            catch (Exception ex)
            {
            }
        }

        private void PresetReordering_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Hit-tests the list at the press point. A drag starts only on a list item, and
                // only when no drag or rename is already active.
                var container = GetContainerAtPoint<ListBoxItem>(presetListBox, e.GetPosition(presetListBox));
                if (reorderingPresetItem == null && renamingPresetItem == null && container != null)
                {
                    // Capturing the mouse on the window keeps move and release events arriving
                    // while the pointer is outside the list.
                    CaptureMouse();
                    reorderingPresetItem = presetListBox.ItemContainerGenerator.ItemFromContainer(container) as BindingPreset;
                    presetListBox.SelectedItem = reorderingPresetItem;
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void PresetReordering_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (reorderingPresetItem != null)
                {
                    reorderingPresetItem = null;
                    ReleaseMouseCapture();
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void PresetReordering_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // A move with the button up means the release was missed, for example after
                // capture went to another window, so the drag ends here.
                if (reorderingPresetItem != null && e.LeftButton != MouseButtonState.Pressed)
                {
                    reorderingPresetItem = null;
                    ReleaseMouseCapture();
                }
                if (reorderingPresetItem != null)
                {
                    var container = GetContainerAtPoint<ListBoxItem>(presetListBox, e.GetPosition(presetListBox));
                    if (container != null)
                    {
                        // The dragged preset's index is looked up again on every move, because
                        // earlier swaps have moved it.
                        var reorderingItemIndex = presets.IndexOf(reorderingPresetItem);
                        var reorderingTargetIndex = presetListBox.ItemContainerGenerator.IndexFromContainer(container);
                        if (reorderingItemIndex != -1 && reorderingTargetIndex != -1 && reorderingItemIndex != reorderingTargetIndex)
                        {
                            // Swaps rather than inserts. Dragging the first of four presets down
                            // past the second and third swaps it with each row in turn, giving the
                            // same order as an insert; a jump across rows in one move swaps only
                            // the two ends.
                            var itemFrom = presets[reorderingItemIndex];
                            presets[reorderingItemIndex] = presets[reorderingTargetIndex];
                            presets[reorderingTargetIndex] = itemFrom;
                            presetListBox.Items.Refresh();
                            SavePresets();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
