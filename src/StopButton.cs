/*
 * Button subclass that makes WPF take its default style from the one keyed by StopButton.
 */
using System.Windows;
using System.Windows.Controls;

namespace FileToOracle
{
    public class StopButton : Button
    {
        static StopButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(StopButton),
                new FrameworkPropertyMetadata(typeof(StopButton)));
        }
    }
}
