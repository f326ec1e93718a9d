using System.Windows;
using System.Windows.Controls;

namespace DataTransfer
{
    /// <summary>
    /// Message boxes raised from any control
    /// </summary>
    public static class ContentControlExtensions
    {
        /// <summary>
        /// Shows the text under the caption with an OK and a Cancel button; the system's message box
        /// labels them itself, so okText and cancelText name the two buttons the caller expects.
        /// </summary>
        public static MessageBoxResult ShowMessageBox(this ContentControl control, string caption, string text, string okText, string cancelText)
        {
            return MessageBox.Show(text, caption, MessageBoxButton.OKCancel, MessageBoxImage.Hand);
        }
    }
}
