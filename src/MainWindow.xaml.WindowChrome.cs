/*
 * Binds the four SystemCommands window commands to the matching SystemCommands helpers, so buttons
 * in the window's own title area can minimize, restore, maximize and close it. Minimizing then
 * hides the window to the tray through the StateChanged handler. Closing runs the Closed handlers
 * that save presets, stop the mapping timer and remove the tray icon.
 */
using System;
using System.Windows;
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
        /// Called once from the constructor; each binding routes its command, when raised anywhere
        /// in the window, to the handler below.
        /// </summary>
        void InitWindowChrome()
        {
            try
            {
                var minimizeWindowCommandBinding = new CommandBinding(SystemCommands.MinimizeWindowCommand);
                minimizeWindowCommandBinding.Executed += MinimizeWindowCommandBinding_Executed;
                CommandBindings.Add(minimizeWindowCommandBinding);

                var restoreWindowCommandBinding = new CommandBinding(SystemCommands.RestoreWindowCommand);
                restoreWindowCommandBinding.Executed += RestoreWindowCommandBinding_Executed;
                CommandBindings.Add(restoreWindowCommandBinding);

                var maximizeWindowCommandBinding = new CommandBinding(SystemCommands.MaximizeWindowCommand);
                maximizeWindowCommandBinding.Executed += MaximizeWindowCommandBinding_Executed;
                CommandBindings.Add(maximizeWindowCommandBinding);

                var closeWindowCommandBinding = new CommandBinding(SystemCommands.CloseWindowCommand);
                closeWindowCommandBinding.Executed += CloseWindowCommandBinding_Executed;
                CommandBindings.Add(closeWindowCommandBinding);
            }
            catch (Exception ex)
            {
            }
        }

        void MinimizeWindowCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Minimizing also hides the window, through MainWindow_StateChanged.
                SystemCommands.MinimizeWindow(this);
            }
            catch (Exception ex)
            {
            }
        }

        void RestoreWindowCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                SystemCommands.RestoreWindow(this);
            }
            catch (Exception ex)
            {
            }
        }

        void MaximizeWindowCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                SystemCommands.MaximizeWindow(this);
            }
            catch (Exception ex)
            {
            }
        }

        void CloseWindowCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Closing runs every Closed handler: presets are saved, the mapping timer stops,
                // keyMapper shuts down and the tray icon is disposed.
                SystemCommands.CloseWindow(this);
            }
            catch (Exception ex)
            {
            }
        }
    }
}
