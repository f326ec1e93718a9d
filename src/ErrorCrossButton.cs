/*
 * Button subclass whose static constructor makes WPF use the default style keyed by
 * ErrorCrossButton instead of Button.
 */
using System.Windows;
using System.Windows.Controls;

namespace FileToOracle
{
    public class ErrorCrossButton : Button
    {
        static ErrorCrossButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ErrorCrossButton),
                new FrameworkPropertyMetadata(typeof(ErrorCrossButton)));
        }
    }
}
