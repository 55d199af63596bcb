/*
 * Generates codes through BarcodeUtils and checks them by decoding with ZXing's BarcodeReader and
 * by sampling pixels, covering size, round-tripped text, bar height and a centred logo.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;
using ZXing;

namespace DemoApp.Tests
{
    public class BarcodeUtilsTests
    {
        static string Read(Bitmap bitmap)
        {
            // Null when nothing decodes, so a failed read fails Assert.Equal instead of throwing.
            return new BarcodeReader().Decode(bitmap)?.Text;
        }

        static bool BarsReachBottom(Bitmap bitmap)
        {
            // True only if each column's top and bottom pixels match, which text under the bars
            // would break.
            return Enumerable.Range(0, bitmap.Width).All(x => bitmap.GetPixel(x, 0) == bitmap.GetPixel(x, bitmap.Height - 1));
        }

        [Fact]
        public void GenerateBarcode_ReadsBackAtAskedSize()
        {
            var bitmap = BarcodeUtils.GenerateBarcode("DEMO-12345", 300, 80);
            Assert.Equal(new Size(300, 80), bitmap.Size);
            Assert.Equal("DEMO-12345", Read(bitmap));
        }

        [Fact]
        public void GenerateBarcode_PureBarcodeLeavesNoTextUnderBars()
        {
            Assert.True(BarsReachBottom(BarcodeUtils.GenerateBarcode("DEMO-12345", pureBarcode: true)));
            Assert.False(BarsReachBottom(BarcodeUtils.GenerateBarcode("DEMO-12345")));
        }

        [Fact]
        public void GenerateQrCode_ReadsBackNonAsciiText()
        {
            Assert.Equal("条形码 ZXing", Read(BarcodeUtils.GenerateQrCode("条形码 ZXing", null)));
        }

        [Fact]
        public void GenerateQrCode_DrawsLogoInMiddle()
        {
            var logoPath = Path.GetTempFileName();
            using (var logo = new Bitmap(40, 40))
            {
                using (var g = Graphics.FromImage(logo))
                {
                    g.Clear(Color.Red);
                }
                logo.Save(logoPath);
            }
            var bitmap = BarcodeUtils.GenerateQrCode("https://example.com", logoPath);
            // Deleted before the assertions, so the logo must already be drawn into the returned
            // bitmap.
            File.Delete(logoPath);
            // A solid red logo makes the centre pixel exactly red, while the QR code must still
            // decode.
            Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(bitmap.Width / 2, bitmap.Height / 2).ToArgb());
            Assert.Equal("https://example.com", Read(bitmap));
        }
    }
}
