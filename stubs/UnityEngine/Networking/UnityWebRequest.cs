// Stand-in for UnityEngine.Networking.UnityWebRequest: real HTTP through System.Net.Http. Send /
// SendWebRequest start the request on a background task; the frame loop polls isDone. The default
// HttpClient handler honours the standard proxy environment variables (HTTP_PROXY, HTTPS_PROXY,
// NO_PROXY).
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress = 0,
            Success = 1,
            ConnectionError = 2,
            ProtocolError = 3,
            DataProcessingError = 4
        }

        public const string kHttpVerbGET = "GET";

        private static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        private readonly object gate = new object();
        private CancellationTokenSource cancel;
        private UnityWebRequestAsyncOperation operation;
        private volatile bool done;
        private volatile bool aborted;
        private Result resultValue = Result.InProgress;
        private string errorValue;
        private long code;
        private long received;
        private long expected = -1;

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; }

        // Seconds before the request gives up; 0 waits as long as it takes.
        public int timeout { get; set; }

        public UnityWebRequest()
        {
            method = kHttpVerbGET;
            disposeDownloadHandlerOnDispose = true;
        }

        public UnityWebRequest(string url)
            : this()
        {
            this.url = url;
        }

        public UnityWebRequest(string url, string method)
            : this(url)
        {
            this.method = method;
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler)
            : this(url, method)
        {
            this.downloadHandler = downloadHandler;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer());
        }

        public bool isDone { get { return done; } }

        public Result result
        {
            get { lock (gate) { return resultValue; } }
        }

        public bool isNetworkError { get { return result == Result.ConnectionError; } }

        // The old name of isNetworkError.
        public bool isError { get { return isNetworkError; } }

        public string error
        {
            get { lock (gate) { return errorValue; } }
        }

        public long responseCode
        {
            get { lock (gate) { return code; } }
        }

        public float downloadProgress
        {
            get
            {
                lock (gate)
                {
                    if (done) return 1f;
                    if (operation == null) return -1f;
                    if (expected <= 0) return 0f;
                    return Math.Min(1f, (float)received / expected);
                }
            }
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent; its state cannot be altered");
            }
            operation = new UnityWebRequestAsyncOperation(this);
            cancel = new CancellationTokenSource();
            if (timeout > 0)
            {
                cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
            }
            CancellationToken token = cancel.Token;
            Task.Run(() => Run(token));
            return operation;
        }

        // The old name of SendWebRequest.
        public AsyncOperation Send()
        {
            return SendWebRequest();
        }

        public void Abort()
        {
            if (done) return;
            aborted = true;
            if (cancel != null)
            {
                cancel.Cancel();
            }
            else
            {
                Finish(Result.ConnectionError, "Request aborted", 0);
            }
        }

        public void Dispose()
        {
            Abort();
            if (disposeDownloadHandlerOnDispose && downloadHandler != null)
            {
                downloadHandler.Dispose();
            }
        }

        private async Task Run(CancellationToken token)
        {
            try
            {
                using (HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), url))
                {
                    using (HttpResponseMessage response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, token))
                    {
                        lock (gate)
                        {
                            code = (long)response.StatusCode;
                            expected = response.Content.Headers.ContentLength ?? -1;
                        }
                        if (downloadHandler != null)
                        {
                            using (System.IO.Stream body = await response.Content.ReadAsStreamAsync(token))
                            {
                                byte[] buffer = new byte[81920];
                                int read;
                                while ((read = await body.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
                                {
                                    // The bool that ReceiveData returns is ignored here, so a
                                    // handler that returns false does not stop the download. In
                                    // Unity, a script handler returning false from ReceiveData
                                    // aborts the request.
                                    downloadHandler.ReceiveData(buffer, read);
                                    lock (gate)
                                    {
                                        received += read;
                                    }
                                }
                            }
                            downloadHandler.CompleteContent();
                        }
                        int status = (int)response.StatusCode;
                        if (status >= 400)
                        {
                            Finish(Result.ProtocolError, "HTTP/1.1 " + status + " " + response.ReasonPhrase, status);
                        }
                        else
                        {
                            Finish(Result.Success, null, status);
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                AbortHandler();
                Finish(Result.ConnectionError, aborted ? "Request aborted" : "Request timeout", 0);
            }
            catch (Exception e)
            {
                AbortHandler();
                // The error text is the .NET exception message (the inner one for an
                // HttpRequestException), not one of Unity's own fixed strings such as "Cannot
                // resolve destination host". Code that matches on error text will see different
                // wording here.
                string message = e is HttpRequestException && e.InnerException != null ? e.InnerException.Message : e.Message;
                Finish(Result.ConnectionError, message, 0);
            }
        }

        private void AbortHandler()
        {
            if (downloadHandler != null)
            {
                try
                {
                    downloadHandler.AbortContent();
                }
                catch (Exception)
                {
                    // The handler may already be disposed when the request was disposed mid-way.
                }
            }
        }

        private void Finish(Result outcome, string message, long status)
        {
            lock (gate)
            {
                if (done) return;
                resultValue = outcome;
                errorValue = message;
                if (status != 0)
                {
                    code = status;
                }
                done = true;
            }
        }
    }
}
