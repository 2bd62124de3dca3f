using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace www.Controllers
{
    /// <summary>
    /// Gets the video id from a YouTube link (watch?v=, youtu.be/, embed/); a string that is not a link is taken as the id.
    /// </summary>
    public static class EmbeddedYoutubeSrc
    {
        public static string EmbeddedSrc(string link)
        {
            string code = link.Trim();
            int index = code.IndexOf("v=", StringComparison.Ordinal);
            if (index >= 0)
            {
                code = code.Substring(index + 2);
            }
            else if (code.Contains("/"))
            {
                code = code.Substring(code.LastIndexOf('/') + 1);
            }
            int end = code.IndexOfAny(new[] { '&', '?', '#' });
            return end >= 0 ? code.Substring(0, end) : code;
        }
    }

    /// <summary>
    /// Scales an image down to a given width, keeping its aspect ratio.
    /// </summary>
    public static class PhoUtil
    {
        public static Bitmap Scale(Image image, int width, string watermark, string format)
        {
            int height = Math.Max(1, image.Height * width / Math.Max(1, image.Width));
            var bitmap = new Bitmap(width, height);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.DrawImage(image, 0, 0, width, height);
                if (!string.IsNullOrEmpty(watermark))
                {
                    graphics.DrawString(watermark, SystemFonts.DefaultFont, Brushes.White, 4, height - 16);
                }
            }
            return bitmap;
        }
    }
}
