/*
 * Button subclass whose static constructor makes WPF use the default style keyed by
 * CheckMarkButton instead of Button.
 */
using System.Windows;
using System.Windows.Controls;

namespace FileToOracle
{
    public class CheckMarkButton : Button
    {
        static CheckMarkButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CheckMarkButton),
                new FrameworkPropertyMetadata(typeof(CheckMarkButton)));
        }
    }
}
