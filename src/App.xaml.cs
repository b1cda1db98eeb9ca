using System;
using System.Windows;

namespace gamepad_map
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Startup runs before StartupUri makes the main window, so the single-instance check and
        /// the /auto switch are handled first.
        /// </summary>
        public App()
        {
            try
            {
                Startup += gamepad_map.MainWindow.App_Startup;
            }
            catch (Exception ex)
            {
            }
        }
    }
}
