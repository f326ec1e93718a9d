/*
 * Button subclass whose look comes from the default style keyed by the PlayButton type rather than
 * Button's.
 */
using System.Windows;
using System.Windows.Controls;

namespace FileToOracle
{
    public class PlayButton : Button
    {
        static PlayButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PlayButton),
                new FrameworkPropertyMetadata(typeof(PlayButton)));
        }
    }
}
