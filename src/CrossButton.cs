/*
 * Button subclass whose static constructor makes WPF use the default style keyed by CrossButton
 * instead of Button.
 */
using System.Windows;
using System.Windows.Controls;

namespace FileToOracle
{
    public class CrossButton : Button
    {
        static CrossButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CrossButton),
                new FrameworkPropertyMetadata(typeof(CrossButton)));
        }
    }
}
