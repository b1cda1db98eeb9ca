/*
 * Shows and changes the license state kept in application settings. The constructor calls
 * UpdateLicenseStatus, which validates the saved product key and sets the title, the status text,
 * IsExpired and which controls are enabled. Pressing validate disables the inputs and starts an
 * 800 ms timer. The timer's tick checks the typed key, saves it if it is accepted, and then calls
 * UpdateLicenseStatus again, which sets the controls anew.
 */
using gamepad_map.Licensing;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;
using System.Windows.Threading;

namespace gamepad_map
{
    public partial class LicenseWindow : Window
    {
        /// <summary>
        /// Public so the owner can read the result of the last UpdateLicenseStatus; it is set true
        /// only when a trial has run past 30 days.
        /// </summary>
        public bool IsExpired;

        /// <summary>
        /// Delays validation after the validate click; ClickTimer_Tick stops it first, so it fires
        /// once per click.
        /// </summary>
        DispatcherTimer clickTimer;

        public LicenseWindow()
        {
            try
            {
                InitializeComponent();

                this.visitHyperlink.RequestNavigate += new RequestNavigateEventHandler(VisitHyperlink_RequestNavigate);

                this.validateButton.Click += new RoutedEventHandler(ValidateButton_Click);
                this.closeButton.Click += new RoutedEventHandler(CloseButton_Click);

                this.clickTimer = new DispatcherTimer();
                this.clickTimer.Interval = TimeSpan.FromMilliseconds(800);
                this.clickTimer.Tick += new EventHandler(ClickTimer_Tick);

                this.UpdateLicenseStatus();
            }
            catch (Exception ex) { }
        }

        void VisitHyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // Hands the hyperlink's absolute address to Process.Start instead of letting the
                // window navigate itself.
                Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            }
            catch (Exception ex) { }
        }

        void ValidateButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Inputs stay disabled until the tick runs UpdateLicenseStatus, so the key cannot
                // be edited or submitted again while a check is pending.
                this.mainTextBox.IsEnabled = false;
                this.validateButton.IsEnabled = false;
                this.closeButton.IsEnabled = false;

                this.clickTimer.Start();
            }
            catch (Exception ex) { }
        }

        void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception ex) { }
        }

        void ClickTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                this.clickTimer.Stop();

                string productKey = this.mainTextBox.Text.Trim();
                // Any result other than Trial counts as an accepted key, so only accepted keys are
                // saved. A rejected key leaves the stored key unchanged, and the status below is
                // recomputed from what is stored.
                if (Validate.ValidateCode(productKey) != LicenseMode.Trial)
                {
                    Properties.Settings.Default.ProductKey = productKey;
                    Properties.Settings.Default.Save();
                }
                else
                {
                    MessageBox.Show(this, "The license code was not valid.",
                    "Licensing", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }

                this.UpdateLicenseStatus();
            }
            catch (Exception ex) { }
        }

        void UpdateLicenseStatus()
        {
            try
            {
                // The status always comes from the saved key, not the text box, so it matches what
                // was persisted.
                LicenseMode licenseMode = Validate.ValidateCode(Properties.Settings.Default.ProductKey);
                if (licenseMode == LicenseMode.Trial)
                {
                    TimeSpan timeDiff = DateTime.Now -
                    Properties.Settings.Default.FirstRunAfterInstall;

                    // Time elapsed since the first run decides the trial state. For example, 12.7
                    // days elapsed is not over 30, and (int) truncates 12.7 to 12, so the text
                    // shows 18 days remaining. At exactly 30 days the trial is still not expired
                    // and shows 0.
                    if (timeDiff > TimeSpan.FromDays(30))
                    {
                        this.IsExpired = true;
                        this.licenseTitleTextBlock.Text =
                        "Trial Expired";
                        this.licenseStatusTextBlock.Text =
                        "Your 30-day trial has expired. If an updated version was released, " +
                        "you can install that and begin a new trial.";
                    }
                    else
                    {
                        this.IsExpired = false;
                        this.licenseTitleTextBlock.Text =
                        "Free Trial";
                        this.licenseStatusTextBlock.Text =
                        String.Format("You have {0} days remaining in your trial. Buy a license " +
                        "before the trial expires to continue using this app.",
                        30 - (int)timeDiff.TotalDays);
                    }

                    // A trial, expired or not, keeps key entry available so a license can still be
                    // entered.
                    this.mainTextBox.IsEnabled = true;
                    this.validateButton.IsEnabled = true;
                    this.closeButton.IsEnabled = true;
                }
                else if (licenseMode == LicenseMode.Standard)
                {
                    this.IsExpired = false;
                    this.licenseTitleTextBlock.Text = "Lifetime License";
                    this.licenseStatusTextBlock.Text = String.Format(
                    "This product is licensed for installation on up to 2 computers.");

                    // A licensed product has nothing left to enter, so only Close stays enabled.
                    this.mainTextBox.IsEnabled = false;
                    this.validateButton.IsEnabled = false;
                    this.closeButton.IsEnabled = true;
                }
                else if (licenseMode == LicenseMode.Vlk)
                {
                    this.IsExpired = false;
                    this.licenseTitleTextBlock.Text = "Volume License";
                    this.licenseStatusTextBlock.Text = String.Format(
                    "This product is licensed for installation on an unlimited number of " +
                    "computers within the organization.");

                    this.mainTextBox.IsEnabled = false;
                    this.validateButton.IsEnabled = false;
                    this.closeButton.IsEnabled = true;
                }
            }
            catch (Exception ex) { }
        }
    }
}
