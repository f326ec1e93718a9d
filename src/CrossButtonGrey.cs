/*
 * Button subclass whose static constructor makes WPF use the default style keyed by
 * CrossButtonGrey instead of Button.
 */
using System.Windows;
using System.Windows.Controls;

namespace FileToOracle
{
    public class CrossButtonGrey : Button
    {
        static CrossButtonGrey()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CrossButtonGrey),
                new FrameworkPropertyMetadata(typeof(CrossButtonGrey)));
        }
    }
}
