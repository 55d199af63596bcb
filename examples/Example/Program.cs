/*
 * Writes the first argument as barcode.png and qrcode.png, passing any second argument to the QR
 * generator.
 */
using DemoApp;

namespace Example
{
    class Program
    {
        static void Main(string[] args)
        {
            BarcodeUtils.GenerateBarcode(args[0]).Save("barcode.png");
            BarcodeUtils.GenerateQrCode(args[0], args.Length > 1 ? args[1] : null).Save("qrcode.png");
        }
    }
}
