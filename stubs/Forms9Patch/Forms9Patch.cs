// Stand-in for Forms9Patch (not served by the registry): its button, the web view print effect
// and the HTML-to-PDF service. There is no HTML renderer here, so ToPdfAsync fetches the page
// (when given a URL), keeps its text without the markup and writes it as the lines of a plain
// one-page PDF file in the temporary folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Forms9Patch
{
    public class Button : Xamarin.Forms.Button
    {
    }

    public static class WebViewPrintEffect
    {
        /// <summary>
        /// Does nothing in this stub; the Forms9Patch effect lets the web view be printed.
        /// </summary>
        public static void ApplyTo(WebView webView)
        {
        }
    }

    public class ToFileResult
    {
        public ToFileResult(bool isError, string result)
        {
            IsError = isError;
            Result = result;
        }

        public bool IsError { get; }

        public string Result { get; }
    }

    public static class ToPdfService
    {
        public static async Task<ToFileResult> ToPdfAsync(string html, string fileName)
        {
            try
            {
                if (Uri.TryCreate(html, UriKind.Absolute, out var uri) && uri.Scheme.StartsWith("http"))
                    using (var client = new HttpClient())
                        html = await client.GetStringAsync(uri);
                var text = Regex.Replace(Regex.Replace(html, "<(script|style)[^>]*>.*?</\\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase), "<[^>]+>", "\n");
                var lines = new List<string>();
                foreach (var line in text.Split('\n'))
                    if (line.Trim().Length > 0)
                        lines.Add(WebUtility.HtmlDecode(line.Trim()));
                var path = Path.Combine(Path.GetTempPath(), fileName + ".pdf");
                File.WriteAllBytes(path, WritePdf(lines));
                return new ToFileResult(false, path);
            }
            catch (Exception e)
            {
                return new ToFileResult(true, e.Message);
            }
        }

        static byte[] WritePdf(List<string> lines)
        {
            // Every line is placed on a single A4 page (595 by 842 points), 14 points apart
            // starting at y = 800. About 57 lines fit (800 / 14), and later lines fall below the
            // page edge. Forms9Patch instead lays the PDF out from the rendered page.
            var content = new StringBuilder("BT /F1 11 Tf 14 TL 40 800 Td\n");
            foreach (var line in lines)
                content.Append('(').Append(line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj T*\n");
            content.Append("ET");
            var latin1 = Encoding.GetEncoding("ISO-8859-1");
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
                $"<< /Length {latin1.GetByteCount(content.ToString())} >>\nstream\n{content}\nendstream"
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(latin1.GetByteCount(pdf.ToString()));
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            var xref = latin1.GetByteCount(pdf.ToString());
            pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
            foreach (var offset in offsets)
                pdf.Append($"{offset:D10} 00000 n \n");
            pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return latin1.GetBytes(pdf.ToString());
        }
    }
}
