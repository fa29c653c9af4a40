// Stand-in for the Unity flavour of ZXing (its Unity build is not on NuGet): the BarcodeReader type and the
// Color32[] decode that Unity callers use, handing the pixels on to the ZXing.Net package.
using UnityEngine;

namespace ZXing
{
    public class BarcodeReader : BarcodeReaderGeneric, IBarcodeReader
    {
    }

    public static class BarcodeReaderExtensions
    {
        /// <summary>Decodes a picture given as Color32 pixels, row by row.</summary>
        public static Result Decode(this IBarcodeReader reader, Color32[] pixels, int width, int height)
        {
            var bytes = new byte[pixels.Length * 4];
            for (int i = 0; i < pixels.Length; i++)
            {
                bytes[i * 4] = pixels[i].r;
                bytes[i * 4 + 1] = pixels[i].g;
                bytes[i * 4 + 2] = pixels[i].b;
                bytes[i * 4 + 3] = pixels[i].a;
            }
            return reader.Decode(bytes, width, height, RGBLuminanceSource.BitmapFormat.RGBA32);
        }
    }
}
