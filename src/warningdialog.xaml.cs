/*
 * Shows a warning that closes through its OK button or, once StartCloseTimer has been called, on
 * its own ten seconds later with the OK button hidden.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;


namespace RGBC555
{
    /// <summary>
    /// Interaction logic for WarningDialog.xaml
    /// </summary>
    public partial class WarningDialog : Window
    {
        DispatcherTimer warningTimer;

        public WarningDialog()
        {
            InitializeComponent();
            warningTimer = new DispatcherTimer();
            warningTimer.Interval = new TimeSpan(0, 0, 10);
            warningTimer.Tick += new EventHandler(WarningTimer_Tick);
        }

        public void StartCloseTimer()
        {
            ButtonOk.Visibility = Visibility.Hidden;
            warningTimer.Start();
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void WarningTimer_Tick(object sender, EventArgs e)
        {
            // Stopped first so that the timer does not fire again for the closed window.
            warningTimer.Stop();
            Close();
        }
    }
}
