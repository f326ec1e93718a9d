// Stand-in for the WpfAnimatedGif package, which no registry here serves: SetAnimatedSource shows
// the GIF's first frame as the image's Source, without animation; null clears the image.
using System.Windows.Controls;
using System.Windows.Media;

namespace WpfAnimatedGif
{
    public static class ImageBehavior
    {
        public static void SetAnimatedSource(Image image, ImageSource value)
        {
            image.Source = value;
        }
    }
}
