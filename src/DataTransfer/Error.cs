using System;
using System.Windows;

namespace DataTransfer
{
    /// <summary>
    /// Shows the errors of the file workers to the user
    /// </summary>
    public static class Error
    {
        public static void showError(Exception ex, Window owner)
        {
            MessageBox.Show(owner, ex.Message, "File Connection Error", MessageBoxButton.OK, MessageBoxImage.Hand);
        }
    }
}
