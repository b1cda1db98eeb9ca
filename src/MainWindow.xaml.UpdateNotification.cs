/*
 * Checks for a newer release unless the product key validates to Vlk. A WebClient downloads a
 * version string asynchronously. On completion the string is compared with the running assembly's
 * version, minus its last part, and with any version the user chose to skip. A differing,
 * unskipped version shows the upgrade banner. The hyperlink opens a web address, and the skip
 * button stores the offered version carried in its Tag, so the banner stays hidden for that
 * version.
 */
using System;
using System.Windows;
using System.Net;
using System.Reflection;

namespace gamepad_map
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Held only while the download is pending; disposed and cleared in the completion handler.
        /// </summary>
        WebClient webClient;

        public void InitUpdateNotification()
        {
            try
            {
                // Keys that validate to Vlk get no update check and no hyperlink or skip handlers.
                if(Licensing.Validate.ValidateCode(Properties.Settings.Default.ProductKey) != Licensing.LicenseMode.Vlk)
                {
                    upgradeHyperlink.Click += UpgradeHyperlink_Click;
                    skipButton.Click += SkipButton_Click;
                    webClient = new WebClient();
                    webClient.DownloadStringCompleted += WebClient_DownloadStringCompleted;
                    webClient.DownloadStringAsync(new Uri("http://vendor.example/gamepad-map/current"));
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void UpgradeHyperlink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("http://vendor.example/gamepad-map");
            }
            catch (Exception ex)
            {
            }
        }

        private void SkipButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The offered version comes from the button's Tag, set when the banner was shown.
                Properties.Settings.Default.SkipVersion = (string)skipButton.Tag;
                Properties.Settings.Default.Save();
                upgradeGrid.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
            }
        }

        void WebClient_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            try
            {
                // Released before e.Result, which throws when the download failed.
                webClient.Dispose();
                webClient = null;
                var currentVersion = GetAssemblyVersion();
                var result = e.Result;
                // Any non-blank answer that differs from both the running version and the skipped
                // one shows the banner, whether it is higher or lower.
                if(!string.IsNullOrWhiteSpace(result) && currentVersion != result && Properties.Settings.Default.SkipVersion != result)
                {
                    skipButton.Tag = result;
                    upgradeHyperlink.Inlines.Add(string.Format("Click to upgrade from v{0} to v{1}", currentVersion, result));
                    upgradeGrid.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
            }
        }

        string GetAssemblyVersion()
        {
            try
            {
                var version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                return version.Substring(0, version.LastIndexOf('.'));
            }
            catch (Exception ex)
            {
            }
            return "";
        }
    }
}
