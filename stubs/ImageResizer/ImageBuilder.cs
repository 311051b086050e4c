// Stand-in for the ImageResizer library (not served on NuGet): the ImageBuilder.Build call
// that 008's ImageManager makes, doing the resize with System.Drawing (libgdiplus under Mono).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace ImageResizer
{
    public enum FitMode { None, Max, Pad, Crop, Carve, Stretch }

    public class ResizeSettings
    {
        public ResizeSettings(int width, int height, FitMode mode, string format)
        {
            Width = width; Height = height; Mode = mode; Format = format;
        }

        public int Width { get; }
        public int Height { get; }
        public FitMode Mode { get; }
        public string Format { get; }
    }

    public class ImageBuilder
    {
        public static ImageBuilder Current { get; } = new ImageBuilder();

        public void Build(string source, string dest, ResizeSettings settings)
        {
            using (var src = Image.FromFile(source))
            {
                var scale = Math.Min(1.0, Math.Min((double)settings.Width / src.Width, (double)settings.Height / src.Height));
                var w = Math.Max(1, (int)Math.Round(src.Width * scale));
                var h = Math.Max(1, (int)Math.Round(src.Height * scale));
                // Only Pad is handled separately here. Crop, Stretch and Carve fit the whole image
                // inside the box as Max does, whereas ImageResizer crops for Crop and distorts for
                // Stretch.
                var pad = settings.Mode == FitMode.Pad;
                using (var bmp = new Bitmap(pad ? settings.Width : w, pad ? settings.Height : h, PixelFormat.Format32bppArgb))
                {
                    using (var g = Graphics.FromImage(bmp))
                    {
                        g.Clear(Color.Transparent);
                        g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        g.DrawImage(src, (bmp.Width - w) / 2, (bmp.Height - h) / 2, w, h);
                    }
                    bmp.Save(dest, string.Equals(settings.Format, "png", StringComparison.OrdinalIgnoreCase) ? ImageFormat.Png : ImageFormat.Jpeg);
                }
            }
        }
    }
}
