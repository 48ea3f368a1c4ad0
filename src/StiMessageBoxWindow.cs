/*
 * Shows a message box window whose button handlers each store the matching MessageBoxResult in
 * Result and then close the window, so callers read Result after it closes. Ctrl+C or Ctrl+Insert
 * copies a plain-text version of the title, the message and the visible button row to the
 * clipboard. Escape closes the window without setting Result.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace Stimulsoft.Reports.Setup
{
    public partial class StiMessageBoxWindow : Window
    {
        /// <summary>
        /// Remains at its default, MessageBoxResult.None, when the window closes without a button
        /// click, such as by Escape.
        /// </summary>
        internal MessageBoxResult Result;

        public StiMessageBoxWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the title, the message and a button line, framed by dashed separator lines with
        /// CRLF line endings.
        /// </summary>
        private string GetInformation()
        {
            string result = "---------------------------\r\n";
            result += this.Title + "\r\n";
            result += "---------------------------\r\n";
            result += this.textBlockMessage.Text + "\r\n";
            result += "---------------------------\r\n";

            // Only the first visible button panel, in this order of checks, is written; if none is
            // visible, no button line is added.
            if (this.messageButtonYesNoCancel.Visibility == Visibility.Visible)
            {
                result += "Yes   No   Cancel\r\n";
            }
            else if (this.messageButtonOK.Visibility == Visibility.Visible)
            {
                result += "OK\r\n";
            }
            else if (this.messageButtonYesNo.Visibility == Visibility.Visible)
            {
                result += "Yes   No\r\n";
            }
            else if (this.messageButtonOKCancel.Visibility == Visibility.Visible)
            {
                result += "OK Cancel\r\n";
            }

            result += "---------------------------\r\n";
            return result;
        }

        private void buttonOkClick(object sender, RoutedEventArgs e)
        {
            this.Result = MessageBoxResult.OK;
            this.Close();
        }

        private void buttonCancelClick(object sender, RoutedEventArgs e)
        {
            this.Result = MessageBoxResult.Cancel;
            this.Close();
        }

        private void buttonYesClick(object sender, RoutedEventArgs e)
        {
            this.Result = MessageBoxResult.Yes;
            this.Close();
        }

        private void buttonNoClick(object sender, RoutedEventArgs e)
        {
            this.Result = MessageBoxResult.No;
            this.Close();
        }

        private void WindowKeyDown(object sender, KeyEventArgs e)
        {
            // The check only needs Control among the held modifiers, so Ctrl+Shift+C also copies.
            if ((e.Key == Key.C) && ((Keyboard.Modifiers & ModifierKeys.Control) > 0))
            {
                e.Handled = true;
                Clipboard.SetText(GetInformation());
                return;
            }

            if ((e.Key == Key.Insert) && ((Keyboard.Modifiers & ModifierKeys.Control) > 0))
            {
                e.Handled = true;
                Clipboard.SetText(GetInformation());
                return;
            }

            // Closes without touching Result.
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                this.Close();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Brings the window to the foreground once it has loaded.
            this.Activate();
        }
    }
}
