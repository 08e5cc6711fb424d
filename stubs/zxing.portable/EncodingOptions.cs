// Stand-in for ZXing.Common.EncodingOptions: the size and margin of a generated barcode image.
namespace ZXing.Common
{
    public class EncodingOptions
    {
        public int Width { get; set; }

        public int Height { get; set; }

        public int Margin { get; set; }
    }
}
