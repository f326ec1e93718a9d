/*
 * Code-behind for a window that loads its XAML layout and closes itself when its close option is
 * clicked.
 */
using System.Windows;
using System.Windows.Controls;

namespace FileToOracle
{
    /// <summary>
    /// Interaction logic for QuickStartGuideFTS.xaml
    /// </summary>
    public partial class QuickStartGuideFTS : Window
    {
        public QuickStartGuideFTS()
        {
            InitializeComponent();
        }

        private void opt_close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
