/*
 * Opens the main menu as a drop-down under the menu button and keeps the button's checked state in
 * step with whether the menu is open.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace gamepad_map
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        void InitMenu()
        {
            try
            {
                menuButton.Click += MenuButton_Click;
                menuButtonContextMenu.Opened += MenuButtonContextMenu_Opened;
                menuButtonContextMenu.Closed += MenuButtonContextMenu_Closed;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Opens the button's context menu below it on a normal click, not only on a right click.
        /// </summary>
        void MenuButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                menuButton.ContextMenu.Placement = PlacementMode.Bottom;
                menuButton.ContextMenu.PlacementTarget = menuButton;
                menuButton.ContextMenu.IsOpen = true;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Opened and Closed set the button's checked state, so it looks pressed exactly while the
        /// menu is open.
        /// </summary>
        void MenuButtonContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            try
            {
                menuButton.IsChecked = true;
            }
            catch (Exception ex)
            {
            }
        }

        void MenuButtonContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            try
            {
                menuButton.IsChecked = false;
            }
            catch (Exception ex)
            {
            }
        }
    }
}
