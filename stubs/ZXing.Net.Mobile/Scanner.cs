// Stand-in for ZXing.Net.Mobile (not served by the registry): the phone's camera scanner.
// There is no camera here, so Scan asks the console for the code that the camera sees; an
// empty line is a cancelled scan.
using System;
using System.Threading.Tasks;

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

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public bool UseNativeScanning { get; set; }
    }

    public class MobileBarcodeScanner
    {
        public Task<Result> Scan(MobileBarcodeScanningOptions options)
        {
            Console.WriteLine("[scanner] code seen (empty line cancels):");
            var text = Console.ReadLine();
            return Task.FromResult(string.IsNullOrEmpty(text) ? null : new Result(text.Trim()));
        }
    }
}
