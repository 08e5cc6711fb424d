// Stand-in for ZXing.BarcodeFormat: the kind of barcode (the app only uses QR codes).
namespace ZXing
{
    public enum BarcodeFormat
    {
        QR_CODE
    }
}
