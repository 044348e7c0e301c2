using System.Drawing.Imaging;
using ZedGraph;

namespace System.Drawing
{
    /// <summary>
    /// Saves the charts and bars of the HTML export as JPEG files at full quality.
    /// </summary>
    public static class BitmapExtensions
    {
        public static void SaveJPG100(this Bitmap bitmap, string fileName)
        {
            ImageCodecInfo jpeg = null;
            foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
            {
                if (codec.FormatID == ImageFormat.Jpeg.Guid)
                    jpeg = codec;
            }

            if (jpeg == null)
            {
                bitmap.Save(fileName, ImageFormat.Jpeg);
                return;
            }

            using (EncoderParameters parameters = new EncoderParameters(1))
            {
                parameters.Param[0] = new EncoderParameter(Encoder.Quality, 100L);
                bitmap.Save(fileName, jpeg, parameters);
            }
        }

        /// <summary>
        /// The chart as drawn at the control's size.
        /// </summary>
        public static void SaveAsJpeg(this ZedGraphControl chart, string fileName)
        {
            using (Graphics g = chart.CreateGraphics())
            {
                chart.MasterPane.ReSize(g, new RectangleF(0, 0, chart.Width, chart.Height));
            }
            using (Bitmap bitmap = chart.MasterPane.GetImage())
            {
                bitmap.SaveJPG100(fileName);
            }
        }
    }
}
