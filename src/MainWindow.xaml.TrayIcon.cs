/*
 * Keeps the program to a single window that lives in the tray. App_Startup hands over to an
 * already open window, found by its title, and records the /auto switch; with /auto the window
 * starts minimized. Minimizing hides the window. The close button minimizes, so it sends the
 * window to the tray, while the tray icon's double-click and its Show/Hide entry restore it and
 * Exit closes it. The icon is disposed when the window closes.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace gamepad_map
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Tray icon, created in InitTrayIcon and disposed and cleared when the window closes.
        /// </summary>
        NotifyIcon notifyIcon;
        /// <summary>
        /// Set by App_Startup when /auto is passed; InitPopup reads it to start minimized, and
        /// therefore hidden.
        /// </summary>
        public static bool IsAuto;
        /// <summary>
        /// Used both as the window title and by App_Startup to find a running window, so the two
        /// always match.
        /// </summary>
        static string AppTitle = "Gamepad Map · BravaDor.com";

        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("User32.dll", EntryPoint = "SetForegroundWindow")]
        static extern IntPtr SetForegroundWindow(IntPtr hWnd);

        [DllImport("User32.dll", EntryPoint = "ShowWindow")]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        public static void App_Startup(object sender, StartupEventArgs e)
        {
            try
            {
                // A window with this exact title means another instance is open: it is brought
                // forward and restored, and this application is told to shut down.
                var windowHandle = FindWindow(null, AppTitle);
                if (windowHandle != IntPtr.Zero)
                {
                    const int swRestore = 9;
                    SetForegroundWindow(windowHandle);
                    ShowWindow(windowHandle, swRestore);
                    // Shutdown does not leave this method, so the argument loop below still runs.
                    System.Windows.Application.Current.Shutdown();
                }
                foreach (var arg in e.Args)
                {
                    // ToLower makes the match case-insensitive, so /AUTO counts too.
                    if (arg.ToLower() == "/auto")
                    {
                        IsAuto = true;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// With /auto, the minimized state set here, combined with Popup_Loaded, leaves only the
        /// tray icon visible after start.
        /// </summary>
        void InitPopup()
        {
            try
            {
                Loaded += Popup_Loaded;
                StateChanged += MainWindow_StateChanged;
                if (IsAuto)
                {
                    WindowState = WindowState.Minimized;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Applies the state rule once at load, so a window that starts minimized is hidden
        /// straight away.
        /// </summary>
        void Popup_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                MainWindow_StateChanged(this, null);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Minimized means hidden, leaving only the tray icon; any other state activates and shows
        /// the window.
        /// </summary>
        void MainWindow_StateChanged(object sender, EventArgs e)
        {
            try
            {
                if (WindowState == WindowState.Minimized)
                {
                    Hide();
                }
                else
                {
                    Activate();
                    Show();
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// The close button only minimizes, which hides the window to the tray; the program keeps
        /// running, and mapping continues there if Enabled is set.
        /// </summary>
        private void closeButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SystemCommands.MinimizeWindow(this);
            }
            catch (Exception ex)
            {
            }
        }

        void InitTrayIcon()
        {
            try
            {
                Title = AppTitle;
                Closed += TrayIcon_Closed;
                notifyIcon = new NotifyIcon();
                // The icon is read from the application's own Images/App.ico resource.
                var stream = System.Windows.Application.GetResourceStream(new Uri("pack://application:,,,/Images/App.ico")).Stream;
                notifyIcon.Icon = new Icon(stream);
                notifyIcon.DoubleClick += NotifyIcon_DoubleClick;
                var contextMenu = new ContextMenu();
                var miShow = new MenuItem("Show/Hide");
                miShow.Click += ShowMenuItem_Click;
                var miExit = new MenuItem("Exit");
                miExit.Click += ExitMenuItem_Click;
                contextMenu.MenuItems.Add(miShow);
                contextMenu.MenuItems.Add(miExit);
                // Show/Hide is the default item; it and a double-click both restore the window.
                miShow.DefaultItem = true;
                notifyIcon.ContextMenu = contextMenu;
                notifyIcon.Visible = true;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Disposing the icon removes it from the tray as the window closes.
        /// </summary>
        void TrayIcon_Closed(object sender, EventArgs e)
        {
            try
            {
                notifyIcon.Dispose();
                notifyIcon = null;
            }
            catch (Exception ex)
            {
            }
        }

        void NotifyIcon_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                SystemCommands.RestoreWindow(this);
            }
            catch (Exception ex)
            {
            }
        }

        void ShowMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                SystemCommands.RestoreWindow(this);
            }
            catch (Exception ex)
            {
            }
        }

        void ExitMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Exit closes the window, which runs the Closed handlers that save presets, stop
                // mapping and remove the icon.
                SystemCommands.CloseWindow(this);
            }
            catch (Exception ex)
            {
            }
        }
    }
}
