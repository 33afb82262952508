/*
 * Turns a packed 8-bit grayscale buffer into an indexed Bitmap with a gray palette. The buffer
 * holds width*height bytes with rows back to back, as FingerprintService.FPBuffer does.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace EVVOLIX.Helpers
{
    public static class ImageHelper
    {
        /// <summary>Converts raw fingerprint bytes to a grayscale Bitmap for display.</summary>
        public static Bitmap ConvertToBitmap(byte[] imageBuffer, int width, int height)
        {
            Bitmap bmp = new Bitmap(width, height, PixelFormat.Format8bppIndexed);
            ColorPalette palette = bmp.Palette;
            // Entry i gets red, green and blue all equal to i, so byte 0 draws black and byte 255
            // draws white.
            for (int i = 0; i < 256; i++) palette.Entries[i] = Color.FromArgb(i, i, i);
            bmp.Palette = palette;
            // imageBuffer must hold at least width*height bytes, or Marshal.Copy throws.
            BitmapData bmpData = bmp.LockBits(
                new Rectangle(0, 0, width, height),
                ImageLockMode.WriteOnly,
                PixelFormat.Format8bppIndexed);
            // Rows are copied one at a time, because Stride is padded to a multiple of 4 bytes.
            for (int y = 0; y < height; y++)
                Marshal.Copy(imageBuffer, y * width, bmpData.Scan0 + y * bmpData.Stride, width);
            bmp.UnlockBits(bmpData);
            // The caller owns the returned Bitmap and must dispose it.
            return bmp;
        }
    }
}
