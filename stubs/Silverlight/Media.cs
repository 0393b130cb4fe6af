// Stand-in for Silverlight's brushes, colours and images: nothing is drawn; an image is read from
// beside the app.
using System;
using System.IO;

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A, R, G, B;

        public static Color FromArgb(byte a, byte r, byte g, byte b) => new Color { A = a, R = r, G = g, B = b };

        public override string ToString() => $"#{A:X2}{R:X2}{G:X2}{B:X2}";
    }

    public static class Colors
    {
        public static Color Magenta => Color.FromArgb(255, 255, 0, 255);
        public static Color Brown => Color.FromArgb(255, 165, 42, 42);
    }

    public class Brush { }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }

        public override string ToString() => Color.ToString();
    }

    public class ImageSource { }

    public class ImageBrush : Brush
    {
        public ImageSource ImageSource { get; set; }

        public override string ToString() => ImageSource.ToString();
    }

    public enum MediaElementState { Closed, Opening, Buffering, Playing, Paused, Stopped }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : ImageSource
    {
        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource;
            Deployment.Current.Dispatcher.BeginInvoke(() => Read(uriSource));
        }

        public Uri UriSource { get; }

        public override string ToString() => UriSource.ToString();

        /// <summary>
        /// Reads a file that stands beside the app. One that isn't there throws on the dispatcher,
        /// as Silverlight's image and media failures reach Application.UnhandledException.
        /// </summary>
        internal static void Read(Uri uri) => File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, uri.OriginalString));
    }
}
