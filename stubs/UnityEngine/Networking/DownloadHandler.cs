// Stand-in for UnityEngine.Networking.DownloadHandler: receives the body of a UnityWebRequest.
using System;
using System.Text;

namespace UnityEngine.Networking
{
    public abstract class DownloadHandler : IDisposable
    {
        private volatile bool complete;

        public bool isDone { get { return complete; } }

        public byte[] data { get { return GetData(); } }

        public string text { get { return GetText(); } }

        protected virtual byte[] GetData()
        {
            return null;
        }

        protected virtual string GetText()
        {
            byte[] bytes = GetData();
            return bytes == null ? null : Encoding.UTF8.GetString(bytes);
        }

        // Called from the request's worker with each chunk of the body.
        protected internal virtual bool ReceiveData(byte[] buffer, int length)
        {
            return true;
        }

        protected internal virtual void CompleteContent()
        {
            complete = true;
        }

        // Called when the request is aborted or fails before the body is whole.
        protected internal virtual void AbortContent()
        {
        }

        public virtual void Dispose()
        {
        }
    }
}
