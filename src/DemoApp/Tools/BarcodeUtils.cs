/*
 * Builds barcode and QR code bitmaps with ZXing and System.Drawing. GenerateBarcode renders Code
 * 128 straight to a bitmap. GenerateQrCode encodes a QR matrix, copies its render onto a 32-bit
 * ARGB canvas, clears a centred white patch and draws an optional logo into it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using ZXing.Common;
using ZXing;
using ZXing.QrCode.Internal;

namespace DemoApp
{
    public class BarcodeUtils
    {
        public static Bitmap GenerateBarcode(string text, int width = 400, int height = 100, bool pureBarcode = false, int margin = 20)
        {
            //当条码宽度小于30时，打印机可能无法打印 
            var barcodeWriter = new ZXing.BarcodeWriter();
            //设置条形码码制 
            barcodeWriter.Format = BarcodeFormat.CODE_128;
            //设置条形码大小 
            barcodeWriter.Options.Width = width;
            barcodeWriter.Options.Height = height;
            //设置条形码白边大小 
            barcodeWriter.Options.Margin = margin;
            ///纯条形码，不显示文本
            barcodeWriter.Options.PureBarcode = pureBarcode;
            return barcodeWriter.Write(text);
        }

        /// <summary>
        /// 生成带logo的二维码
        /// </summary>
        /// <param name="text">要转换的字符串</param>
        /// <param name="LogoPth">logo位置</param>
        /// <param name="width">二维码宽度</param>
        /// <param name="height">二维码高度</param>
        /// <returns>Image类型的图片,可另存为文件或者作为流来上传</returns>
        public static Bitmap GenerateQrCode(string text, string LogoPth, int width = 300, int height = 300)
        {
            Bitmap imgLogo = null;
            // A null or empty path means no logo; the sizes below then become zero.
            if (!string.IsNullOrEmpty(LogoPth))
            {
                imgLogo = new Bitmap(LogoPth);
            }

            var multiFormatWriter = new MultiFormatWriter();

            // Level H is the highest correction level, so modules covered by the logo can still be
            // recovered.
            var hints = new Dictionary<EncodeHintType, object>
            {
                { EncodeHintType.CHARACTER_SET, "UTF-8" },
                { EncodeHintType.ERROR_CORRECTION, ErrorCorrectionLevel.H }
            };
            BitMatrix bm = multiFormatWriter.encode(text, BarcodeFormat.QR_CODE, width, height, hints);

            var barcodeWriter = new ZXing.BarcodeWriter();
            // The patch size below takes width and height from the rectangle enclosing the dark
            // modules. Each is capped at 1/3.5 of that and at the logo's size. For a
            // 250-pixel-wide area and a 100-pixel-wide logo, 250/3.5 truncates to 71. In a
            // 300-pixel image, logoX is then (300-71)/2 = 114.
            var img = barcodeWriter.Write(bm);

            //获取黑点最外围的距离 
            var rec = bm.getEnclosingRectangle();
            //计算最大宽高 
            int logoWidthMax = (int)(rec[2] / 3.5),
             logoHeightMax = (int)(rec[3] / 3.5);
            //获取 宽/高 较小的尺寸作为logo大小 保证宽高等比例缩放  
            int logoWidth = System.Math.Min(logoWidthMax, imgLogo == null ? 0 : imgLogo.Width),
             logoHeight = System.Math.Min(logoHeightMax, imgLogo == null ? 0 : imgLogo.Height);
            //计算贴图起始点（居中 且在黑点最外围的矩形范围内） 
            int logoX = (img.Width - logoWidth) / 2, logoY = (img.Height - logoHeight) / 2;
            // The copy gives the result an ARGB format that Graphics can draw on.
            var bitmap = new Bitmap(img.Width, img.Height, PixelFormat.Format32bppArgb);
            using (Graphics graph = Graphics.FromImage(bitmap))
            {
                graph.InterpolationMode = InterpolationMode.HighQualityBicubic; //高质量 
                graph.SmoothingMode = SmoothingMode.HighQuality; //平滑度      
                graph.CompositingQuality = CompositingQuality.HighQuality; //高品质 
                graph.DrawImage(img, 0, 0); //将原始二维码重新绘制到白色背景上  
            }
            // This second Graphics draws on the same canvas after the first is disposed.
            Graphics g = Graphics.FromImage(bitmap);

            using (var b = new SolidBrush(Color.White))
            {
                // The white patch hides the modules under the logo.
                g.FillRectangle(b, logoX, logoY, logoWidth, logoHeight);//填充color颜色矩形，用于覆盖二维码原生区域   
            }

            if (imgLogo != null)
            {
                g.DrawImage(imgLogo, logoX, logoY, logoWidth, logoHeight);//将logo贴在画框内  
                // Disposing the logo releases its file.
                imgLogo.Dispose();
            }
            return bitmap;
        }
    }
}
