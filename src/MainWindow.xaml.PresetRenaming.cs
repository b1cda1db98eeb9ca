/*
 * Renames and deletes presets. The Rename command swaps the selected preset's text block for a
 * text box found in its list item's template, and focuses that box. Enter, handled by
 * presetTextBox_PreviewKeyDown, or a left click outside the row commits the text and saves.
 * renamingPresetItem holds the preset being edited and is null otherwise; the reordering code
 * checks it too. Delete asks for confirmation and is enabled only while more than one preset
 * exists.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MessageBox = System.Windows.MessageBox;

namespace gamepad_map
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Custom routed command, bound in InitPresetRenaming to RenameCommandBinding_Executed.
        /// </summary>
        public static RoutedUICommand Rename = new RoutedUICommand("Rename", "Rename", typeof(MainWindow));
        /// <summary>
        /// Bound together with a CanExecute check that needs more than one preset.
        /// </summary>
        public static RoutedUICommand DeletePreset = new RoutedUICommand("Delete", "Delete", typeof(MainWindow));

        /// <summary>
        /// The preset whose name is being edited, or null; while it is set, no drag reordering
        /// starts.
        /// </summary>
        BindingPreset renamingPresetItem;

        void InitPresetRenaming()
        {
            try
            {
                // Handled on the whole window, so a click anywhere outside the edited row ends the
                // rename. It is subscribed before the reordering handler; when it marks the press
                // handled, that handler is skipped and the same click does not start a drag.
                PreviewMouseLeftButtonDown += MainWindow_PreviewMouseLeftButtonDown;

                var renameCommandBinding = new CommandBinding(Rename);
                renameCommandBinding.Executed += RenameCommandBinding_Executed;
                CommandBindings.Add(renameCommandBinding);

                var deletePresetCommandBinding = new CommandBinding(DeletePreset);
                deletePresetCommandBinding.CanExecute += DeletePresetCommandBinding_CanExecute;
                deletePresetCommandBinding.Executed += DeletePresetCommandBinding_Executed;
                CommandBindings.Add(deletePresetCommandBinding);
            }
            catch (Exception ex)
            {
            }
        }

        private void MainWindow_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A row with no container, such as one scrolled out of view, is not under the mouse.
                if (renamingPresetItem != null && (presetListBox.ItemContainerGenerator.ContainerFromItem(renamingPresetItem) as ListBoxItem)?.IsMouseOver != true)
                {
                    // Commits whatever the box holds, the same as pressing Enter.
                    CompleteRenamePreset(true);
                    renamingPresetItem = null;
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void RenameCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Editing targets the selected preset; the visibility flags hide its text block
                // and show its text box.
                renamingPresetItem = SelectedPreset;
                renamingPresetItem.TextBlockVisibility = Visibility.Hidden;
                renamingPresetItem.TextBoxVisibility = Visibility.Visible;
                // The text box sits inside the item template, so it is found by name through the
                // template of the item's ContentPresenter.
                var contentPresenter = FindVisualChild<ContentPresenter>(presetListBox.ItemContainerGenerator.ContainerFromItem(renamingPresetItem) as ListBoxItem);
                var presetTextBox = contentPresenter.ContentTemplate.FindName("presetTextBox", contentPresenter) as TextBox;
                presetTextBox.Focus();
                presetTextBox.SelectAll();
                e.Handled = true;
            }
            catch (Exception ex)
            {
            }
        }

        private void DeletePresetCommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                // Deletion needs at least two presets, so the list never becomes empty.
                e.CanExecute = presets.Count > 1;
            }
            catch (Exception ex)
            {
            }
        }

        private void DeletePresetCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                if (MessageBox.Show("Delete the selected preset?", "Delete confirmation", System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Asterisk, System.Windows.MessageBoxResult.Cancel) == System.Windows.MessageBoxResult.OK)
                {
                    var preset = SelectedPreset;
                    var oldIndex = presets.IndexOf(preset);
                    presets.Remove(preset);
                    presetListBox.Items.Refresh();
                    // Keeps the selection at the same position, or on the new last item when there
                    // is none past it. Deleting index 1 of four leaves three and selects index 1;
                    // deleting index 3 of four selects index 2.
                    if (oldIndex < presets.Count - 1)
                    {
                        presetListBox.SelectedIndex = oldIndex;
                    }
                    else
                    {
                        presetListBox.SelectedIndex = presets.Count - 1;
                    }
                    SavePresets();
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void presetTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Only Enter acts, and only while a rename is in progress; other keys reach the
                // text box as usual.
                if (renamingPresetItem != null)
                {
                    switch (e.Key)
                    {
                        case Key.Enter:
                            CompleteRenamePreset(true);
                            renamingPresetItem = null;
                            e.Handled = true;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void CompleteRenamePreset(bool commit)
        {
            try
            {
                // Looks the text box up again; when the row has no container, the presenter and
                // the box are both null.
                var contentPresenter = FindVisualChild<ContentPresenter>(presetListBox.ItemContainerGenerator.ContainerFromItem(renamingPresetItem) as ListBoxItem);
                var presetTextBox = contentPresenter?.ContentTemplate.FindName("presetTextBox", contentPresenter) as TextBox;
                if (commit)
                {
                    // Without its row's text box the name stays as it was.
                    renamingPresetItem.Display = presetTextBox?.Text ?? renamingPresetItem.Display;
                }
                else
                {
                    // Cancel path: puts the stored name back into the text box.
                    presetTextBox.Text = renamingPresetItem.Display;
                }
                renamingPresetItem.TextBlockVisibility = Visibility.Visible;
                renamingPresetItem.TextBoxVisibility = Visibility.Hidden;
                // Shows the text block again and saves, whether or not the name changed.
                SavePresets();
            }
            catch (Exception ex)
            {
            }
        }
    }
}
