/*
 * Button subclass that makes WPF take its default style from the one keyed by SaveButton.
 */
using System.Windows;
using System.Windows.Controls;

namespace FileToOracle
{
    public class SaveButton : Button
    {
        static SaveButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SaveButton),
                new FrameworkPropertyMetadata(typeof(SaveButton)));
        }
    }
}
