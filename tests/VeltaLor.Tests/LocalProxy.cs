using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace VeltaLor.Tests
{
    /// <summary>
    /// A local HTTP listener set as WebRequest.DefaultWebProxy, so that the program's requests to
    /// its own addresses reach it. It answers each request with answer(path) and keeps what it got.
    /// </summary>
    public sealed class LocalProxy : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();
        readonly IWebProxy _previousProxy = WebRequest.DefaultWebProxy;
        readonly Func<string, string> _answer;

        public List<string> Requests { get; } = new List<string>();
        public List<string> Bodies { get; } = new List<string>();
        public AutoResetEvent Received { get; } = new AutoResetEvent(false);

        public LocalProxy(Func<string, string> answer)
        {
            _answer = answer;
            var port = freePort();
            _listener.Prefixes.Add("http://+:" + port + "/");
            _listener.Start();
            _listener.BeginGetContext(onContext, null);
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
        }

        static int freePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        void onContext(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.EndGetContext(result);
                _listener.BeginGetContext(onContext, null);
            }
            catch (Exception)
            {
                return;
            }

            var request = context.Request;
            string body;
            using (var reader = new StreamReader(request.InputStream))
                body = reader.ReadToEnd();
            var url = request.Url.Host + request.Url.AbsolutePath;
            lock (Requests)
            {
                Requests.Add(request.HttpMethod + " " + url);
                Bodies.Add(body);
            }

            var bytes = System.Text.Encoding.UTF8.GetBytes(_answer(url) ?? "");
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
            Received.Set();
        }

        public void Dispose()
        {
            WebRequest.DefaultWebProxy = _previousProxy;
            _listener.Close();
        }
    }
}
