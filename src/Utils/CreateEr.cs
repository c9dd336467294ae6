/*
 * Turns text into a WPF image of a QR code. QRCoder encodes the text at error-correction level Q
 * and renders it as PNG bytes, which are decoded into a frozen BitmapImage.
 */
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using QRCoder;

namespace ralrinia.Utils
{
    /// <summary>
    /// 生成二维码
    /// </summary>
    public class CreateEr
    {
        public static ImageSource Create(string text)
        {
            using (var generator = new QRCodeGenerator())
            using (var data = generator.CreateQrCode(text, QRCodeGenerator.ECCLevel.Q))
            {
                var image = new BitmapImage();
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                // GetGraphic(10) draws each module of the code as a 10×10 pixel square.
                image.StreamSource = new MemoryStream(new PngByteQRCode(data).GetGraphic(10));
                image.EndInit();
                image.Freeze();
                return image;
            }
        }
    }
}
