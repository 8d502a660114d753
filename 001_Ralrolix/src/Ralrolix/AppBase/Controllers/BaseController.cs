/*
 * Lets controllers that derive from BaseController send a file as a download with a capped read
 * rate. FileContent wraps the opened file in SpeedLimitStream. As the framework reads that stream
 * to write the response, each read first waits until the bytes already sent fit within the allowed
 * rate. It then reads no further than the end of the current second's allowance.
 */
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Microsoft.AspNetCore.Http;
using System.Web;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Ralrolix.AppBase.Controllers
{
    public class BaseController : ControllerBase
    {
        /// <summary>
        /// The file as a download under its own name, sent at no more than speed KB a second.
        /// </summary>
        public FileResult FileContent(string filePath, int speed = 80)
        {
            // speed is given in KB, so 80 becomes 81920 bytes a second. It must be positive,
            // because Wait divides by it. The long literal keeps the multiplication from
            // overflowing int.
            return File(new SpeedLimitStream(System.IO.File.OpenRead(filePath), speed * 1024L), "application/octet-stream", Path.GetFileName(filePath));
        }

        /// <summary>
        /// Reads its inner stream, pausing so that no second passes more than bytesPerSecond.
        /// </summary>
        private sealed class SpeedLimitStream : Stream
        {
            private readonly Stream _inner;
            private readonly long _bytesPerSecond;
            private readonly Stopwatch _watch = Stopwatch.StartNew();
            private long _sent;

            public SpeedLimitStream(Stream inner, long bytesPerSecond)
            {
                _inner = inner;
                _bytesPerSecond = bytesPerSecond;
            }

            public override bool CanRead => true;
            public override bool CanSeek => false;
            public override bool CanWrite => false;
            public override long Length => _inner.Length;
            public override long Position { get => _sent; set => throw new NotSupportedException(); }

            /// <summary>
            /// Second n of the download may start only n seconds in.
            /// </summary>
            private TimeSpan Wait()
            {
                // _sent / _bytesPerSecond is integer division. At 81920 bytes a second with 100000
                // bytes sent, the result is 1, so the next read waits until a full second has
                // elapsed since the stream was created; before 81920 bytes are sent there is no
                // wait.
                TimeSpan wait = TimeSpan.FromSeconds(_sent / _bytesPerSecond) - _watch.Elapsed;
                return wait > TimeSpan.Zero ? wait : TimeSpan.Zero;
            }

            /// <summary>
            /// What is left of the current second's allowance.
            /// </summary>
            private int Allowed(int count) => (int)Math.Min(count, _bytesPerSecond - _sent % _bytesPerSecond);

            public override int Read(byte[] buffer, int offset, int count)
            {
                Thread.Sleep(Wait());
                // Reads are cut at a second boundary. With 80000 of 81920 bytes sent, a request
                // for 4096 reads at most 1920, so the next read starts a whole new second and
                // waits for it.
                int read = _inner.Read(buffer, offset, Allowed(count));
                _sent += read;
                return read;
            }

            public override async ValueTask<int> ReadAsync(Memory<byte> buffer, CancellationToken cancellationToken = default)
            {
                // Paced the same way as Read, but the wait does not block a thread, and
                // cancellation can end it.
                await Task.Delay(Wait(), cancellationToken);
                int read = await _inner.ReadAsync(buffer.Slice(0, Allowed(buffer.Length)), cancellationToken);
                _sent += read;
                return read;
            }

            public override Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken) =>
                ReadAsync(buffer.AsMemory(offset, count), cancellationToken).AsTask();

            public override void Flush()
            {
            }

            public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
            public override void SetLength(long value) => throw new NotSupportedException();
            public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    _inner.Dispose();
                }
                base.Dispose(disposing);
            }
        }
    }
}
