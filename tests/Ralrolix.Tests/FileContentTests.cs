/*
 * Checks that the controller's FileContent action returns a downloadable stream of a temporary
 * file with the right name and content type, and that reading that stream at a speed of 1 takes
 * measurable time. The bytes and the elapsed time are both asserted after one full copy of the
 * stream.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Ralrolix.AppBase.Controllers;
using Xunit;

namespace Ralrolix.Tests
{
    public class FileContentTests
    {
        [Fact]
        public void SendsTheFileNoFasterThanSpeed()
        {
            string path = Path.Combine(Path.GetTempPath(), "gift-list.bin");
            // The cast wraps, so the content repeats 0 to 255 and any reordered or dropped chunk
            // changes the copied bytes.
            byte[] bytes = Enumerable.Range(0, 2600).Select(i => (byte)i).ToArray();
            File.WriteAllBytes(path, bytes);

            var result = Assert.IsType<FileStreamResult>(new BaseController().FileContent(path, 1));
            Assert.Equal(("gift-list.bin", "application/octet-stream"), (result.FileDownloadName, result.ContentType));
            var watch = Stopwatch.StartNew();
            using (var copy = new MemoryStream())
            {
                result.FileStream.CopyTo(copy);
                Assert.Equal(bytes, copy.ToArray());
            }
            // At 1024 bytes per second, 2600 bytes need about 2.5 s; the 1.9 s bound only proves
            // throttling happened, with room for timer slack.
            Assert.True(watch.Elapsed.TotalSeconds >= 1.9, "2600 bytes at 1 KB/s took " + watch.Elapsed);
            result.FileStream.Dispose();
        }
    }
}
