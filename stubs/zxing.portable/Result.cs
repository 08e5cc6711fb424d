// Stand-in for ZXing.Result: the text read from a scanned barcode.
namespace ZXing
{
    public class Result
    {
        public Result(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }
}
