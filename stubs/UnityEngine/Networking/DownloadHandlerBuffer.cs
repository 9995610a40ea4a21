// Stand-in for UnityEngine.Networking.DownloadHandlerBuffer: keeps the body in memory (data, text).
using System.IO;

namespace UnityEngine.Networking
{
    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        private readonly MemoryStream buffer = new MemoryStream();
        private readonly object gate = new object();

        protected override byte[] GetData()
        {
            lock (gate)
            {
                return buffer.ToArray();
            }
        }

        protected internal override bool ReceiveData(byte[] chunk, int length)
        {
            lock (gate)
            {
                buffer.Write(chunk, 0, length);
            }
            return true;
        }

        public override void Dispose()
        {
            buffer.Dispose();
        }
    }
}
