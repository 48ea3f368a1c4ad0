/*
 * Runs a two-view setup window bound to a ProductSetup. Next and Back flip its ShowLicense and
 * ShowInstaller flags. Install repairs an already installed product and installs otherwise. When
 * IsRunning drops back to false, a handler marks the setup finished and shows its ErrorStatus text
 * in a modal message box.
 */
using System.ComponentModel;
using System.Windows;

namespace Stimulsoft.Reports.Setup
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// App's startup has written the package to App.MsiFile before this window is created.
        /// </summary>
        private readonly ProductSetup setup = new ProductSetup(App.MsiFile);

        public MainWindow()
        {
            InitializeComponent();
            this.DataContext = setup;
            // The handler is attached after DataContext is set and reacts only to IsRunning
            // turning false.
            setup.PropertyChanged += setupPropertyChanged;
        }

        private void buttonNextClick(object sender, RoutedEventArgs e)
        {
            setup.ShowLicense = true;
        }

        private void buttonBackClick(object sender, RoutedEventArgs e)
        {
            setup.ShowInstaller = true;
        }

        private void buttonInstallClick(object sender, RoutedEventArgs e)
        {
            // An installed product is modified, so editions the user unchecked are removed.
            if (setup.CanRepair)
                setup.StartRepair();
            else
                setup.StartInstall();
        }

        private void setupPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the end of a run counts: any other property, or IsRunning changing while still
            // true, returns early.
            if (e.PropertyName != "IsRunning" || setup.IsRunning)
                return;

            setup.IsFinished = true;

            var messageBox = new StiMessageBoxWindow();
            messageBox.Owner = this;
            messageBox.Title = this.Title;
            messageBox.textBlockMessage.Text = setup.ErrorStatus;
            messageBox.messageButtonOKCancel.Visibility = Visibility.Collapsed;
            messageBox.messageButtonYesNo.Visibility = Visibility.Collapsed;
            messageBox.messageButtonYesNoCancel.Visibility = Visibility.Collapsed;
            messageBox.ShowDialog();
        }
    }
}
