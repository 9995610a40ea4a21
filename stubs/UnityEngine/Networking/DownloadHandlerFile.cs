// Stand-in for UnityEngine.Networking.DownloadHandlerFile: writes the body straight to a file.
using System;
using System.IO;

namespace UnityEngine.Networking
{
    public sealed class DownloadHandlerFile : DownloadHandler
    {
        private readonly string path;
        private FileStream stream;

        public bool removeFileOnAbort { get; set; }

        public DownloadHandlerFile(string path)
        {
            this.path = path;
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            stream = new FileStream(path, FileMode.Create, FileAccess.Write);
        }

        protected override byte[] GetData()
        {
            throw new NotSupportedException("Raw data access is not supported");
        }

        protected override string GetText()
        {
            throw new NotSupportedException("String access is not supported");
        }

        protected internal override bool ReceiveData(byte[] buffer, int length)
        {
            stream.Write(buffer, 0, length);
            return true;
        }

        protected internal override void CompleteContent()
        {
            Close();
            base.CompleteContent();
        }

        protected internal override void AbortContent()
        {
            Close();
            if (removeFileOnAbort && File.Exists(path))
            {
                File.Delete(path);
            }
        }

        public override void Dispose()
        {
            Close();
        }

        private void Close()
        {
            if (stream != null)
            {
                stream.Dispose();
                stream = null;
            }
        }
    }
}
