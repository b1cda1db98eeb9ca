/*
 * Constructs the main window and owns the fields the partial files share. The constructor upgrades
 * saved settings, makes the window its own data context, calls each partial file's Init method in
 * a fixed order and wires the remaining menu items. A one-shot two-second timer, started on
 * Loaded, runs the licence check and then applies the topmost setting. Two static visual-tree
 * helpers serve the renaming and reordering code: one finds the first descendant of a type, the
 * other the container of a type under a point.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using gamepad_map.Properties;
using SharpDX.DirectInput;
using Clipboard = System.Windows.Clipboard;
using Cursors = System.Windows.Input.Cursors;
using MenuItem = System.Windows.Controls.MenuItem;

namespace gamepad_map
{
    public partial class MainWindow : Window, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Shared output sink for the mapping loop; shut down in MainWindow_Closed.
        /// </summary>
        KeyMapper keyMapper = new KeyMapper();
        /// <summary>
        /// Every preset, in list order; SavePresets writes it and SelectedPreset picks from it
        /// through the list box.
        /// </summary>
        List<BindingPreset> presets = new List<BindingPreset>();
        /// <summary>
        /// Licence-check timer, set to null after its single tick.
        /// </summary>
        System.Windows.Threading.DispatcherTimer licenseDialogTimer;

        public MainWindow()
        {
            try
            {
                InitializeComponent();
                // Runs before any Init method reads Settings, so upgraded values are in place from
                // the start.
                AttemptSettingsUpgrade();
                // The window is its own DataContext, so XAML bindings resolve against properties
                // such as Presets and SelectedPreset.
                DataContext = this;

                // Order matters where handlers share an event. Renaming is set up before
                // reordering so its PreviewMouseLeftButtonDown handler runs first, and InitPreset
                // loads the presets after both.
                InitCommandBindings();
                InitDirectionalTemplates();
                InitMenu();
                InitOutputMapping();
                InitPopup();
                InitPresetRenaming();
                InitPresetReordering();
                InitPreset();
                InitStockPresets();
                InitTrayIcon();
                InitKeyAssignment();
                InitUpdateNotification();
                InitWindowChrome();
                // Created here but started from MainWindow_Loaded, so the check runs two seconds
                // after the window has loaded.
                licenseDialogTimer = new System.Windows.Threading.DispatcherTimer();
                licenseDialogTimer.Interval = TimeSpan.FromSeconds(2);
                licenseDialogTimer.Tick += licenseDialogTimer_Tick;

                Loaded += MainWindow_Loaded;
                
                aboutMenuItem.Click += aboutMenuItem_Click;
                exitMenuItem.Click += exitMenuItem_Click;
                // The menu checks start from the stored auto-start state and the topmost setting;
                // Topmost itself is applied later, in the licence timer tick.
                startAutomaticallyMenuItem.IsChecked = AutoStarter.IsAutoStart();
                startAutomaticallyMenuItem.Click += startAutomaticallyMenuItem_Click;

                topmostWindowMenuItem.IsChecked = Settings.Default.Topmost;
                topmostWindowMenuItem.Click += topmostWindowMenuItem_Click;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// One-shot: the timer is stopped and dropped on the first tick, so the check runs once per
        /// launch. A key that validates to Trial shows the licence dialog modally, and an expired
        /// result closes the main window.
        /// </summary>
        void licenseDialogTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                licenseDialogTimer.Stop();
                licenseDialogTimer = null;
                if (Licensing.Validate.ValidateCode(Settings.Default.ProductKey) == Licensing.LicenseMode.Trial)
                {
                    var licenseWindow = new LicenseWindow { Owner = this, WindowStartupLocation = WindowStartupLocation.CenterScreen };
                    licenseWindow.ShowDialog();
                    if (licenseWindow.IsExpired)
                    {
                        Close();
                    }
                }
                // Topmost is applied only after the licence check, so a licence dialog is shown
                // before the window is made topmost.
                Topmost = Settings.Default.Topmost;
                topmostWindowMenuItem.IsChecked = Settings.Default.Topmost;
            }
            catch (Exception ex)
            {
            }
        }

        void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Starts the one-shot licence timer once the window has loaded.
                licenseDialogTimer.Start();
            }
            catch (Exception ex)
            {
            }
        }

        void aboutMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var licenseWindow = new LicenseWindow { Owner = this, WindowStartupLocation = WindowStartupLocation.CenterScreen };
                licenseWindow.ShowDialog();
            }
            catch (Exception ex)
            {
            }
        }

        void exitMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SystemCommands.CloseWindow(this);
            }
            catch (Exception ex)
            {
            }
        }

        void startAutomaticallyMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                AutoStarter.SetAutoStart(startAutomaticallyMenuItem.IsChecked);
            }
            catch (Exception ex)
            {
            }
        }

        void topmostWindowMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Topmost = topmostWindowMenuItem.IsChecked;
                Settings.Default.Topmost = topmostWindowMenuItem.IsChecked;
                Settings.Default.Save();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Runs once per install: while the AttemptSettingsUpgrade flag is set, Upgrade brings over
        /// settings saved under an earlier application version. The current time is then recorded
        /// as the first run, and the flag is cleared and saved.
        /// </summary>
        void AttemptSettingsUpgrade()
        {
            try
            {
                if (Settings.Default.AttemptSettingsUpgrade)
                {
                    Settings.Default.Upgrade();
                    Settings.Default.FirstRunAfterInstall = DateTime.Now;
                    Settings.Default.AttemptSettingsUpgrade = false;
                    Settings.Default.Save();
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Depth-first search that returns the first descendant of type T in child order, checking
        /// each child before that child's own children. Gives null when none is found or on
        /// failure.
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            try
            {
                for (var i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
                {
                    var child = VisualTreeHelper.GetChild(obj, i);
                    if (child != null && child is T)
                    {
                        return (T) child;
                    }
                    var childOfChild = FindVisualChild<T>(child);
                    if (childOfChild != null)
                    {
                        return childOfChild;
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        /// Hit-tests control at p, which is relative to control, then walks up the visual tree from
        /// the hit visual to the nearest ancestor of type T. Gives null when nothing is hit, or
        /// when the walk reaches the root without finding T, as for a press on empty list space.
        /// </summary>
        public static T GetContainerAtPoint<T>(ItemsControl control, Point p) where T:DependencyObject
        {
            try
            {
                var hit = VisualTreeHelper.HitTest(control, p);
                if (hit != null)
                {
                    var visualHit = hit.VisualHit;
                    while (VisualTreeHelper.GetParent(visualHit) != null && !(visualHit is T))
                    {
                        visualHit = VisualTreeHelper.GetParent(visualHit);
                    }
                    // The loop stops at the root even when the root is not T, and the cast turns
                    // that case into null.
                    return visualHit as T;
                }
            }
            catch (Exception ex)
            {
            }
            return null;
        }
    }
}
