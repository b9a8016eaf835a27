/*
 * Wraps HttpWebRequest and HttpWebResponse behind simpler members that follow a fixed order of
 * calls. A caller builds a WebRequest and sets Method, ContentType and the other request options.
 * It then writes any body through GetStream and calls GetResponse. GetResponse closes the open
 * request stream before asking for the reply. The returned HttpWebResponse is handed to a
 * WebResponse through Value and read with GetString or GetStream, decoded with the code page that
 * WebResponse was built with.
 */
using System;
using System.IO;
using System.Text;
using System.Net;
using System.Security.Cryptography;

namespace HTTP {
    public class WebRequest:IDisposable {
        private Encoding e;
        private Stream streamRequested;
        private HttpWebRequest req = null;
        public WebRequest(string URL) {
            e = Encoding.UTF8;
            req = (HttpWebRequest)System.Net.WebRequest.Create(URL);
            // Timeout is in milliseconds, so every constructor starts with a 10 second limit until
            // TimeOut changes it.
            req.Timeout = 10000;
        }
        public WebRequest(string URL, int CodePage) {
            // An unknown or unsupported code page makes GetEncoding throw, before any request
            // object is created.
            e = Encoding.GetEncoding(CodePage);
            req = (HttpWebRequest)System.Net.WebRequest.Create(URL);
            req.Timeout = 10000;
        }
        public WebRequest(string URL, string UserName, string Password) {
            req = null;
            e = Encoding.UTF8;
            req = (HttpWebRequest)System.Net.WebRequest.Create(URL);
            req.PreAuthenticate = true;
            req.Credentials = new NetworkCredential(UserName, Password);
            req.Timeout = 10000;
        }
        public double DLLVersion {
            get { return 1.4; }
        }
        public int TimeOut {
            get { return req.Timeout; }
            set { req.Timeout = value; }
        }
        public HttpWebResponse GetResponse() {
            // The request stream must be closed before the response is requested so a body written
            // through GetStream is complete; clearing the field stops Dispose or a later call from
            // closing it twice.
            if (streamRequested != null) {
                streamRequested.Close();
                streamRequested = null;
            }

            return (HttpWebResponse)req.GetResponse();
        }
        public Stream GetStream() {
            // Request properties must be set before the request stream is opened; the stream stays
            // tracked here so GetResponse or Dispose can close it.
            req.AllowWriteStreamBuffering = true;
            streamRequested = req.GetRequestStream();
            return streamRequested;
        }
        public void SetProxy(string Host, int PortNumber, bool BypassOnLocal) {
            WebProxy proxyServer = new WebProxy(Host, PortNumber);
            proxyServer.BypassProxyOnLocal = BypassOnLocal;
            // This replaces the process-wide default proxy rather than setting a proxy on this
            // request alone, so it also affects other requests.
            GlobalProxySelection.Select = proxyServer;
        }
        public void SetProxy2(string Host, int PortNumber, bool BypassOnLocal, string Username, string Password) {
            WebProxy proxyServer = new WebProxy(Host, PortNumber);
            proxyServer.Credentials = new NetworkCredential(Username, Password);
            proxyServer.BypassProxyOnLocal = BypassOnLocal;
            GlobalProxySelection.Select = proxyServer;
        }
        public long ContentLength {
            get { return req.ContentLength; }
            set { req.ContentLength = value; }
        }
        public string ContentType {
            get { return req.ContentType; }
            set { req.ContentType = value; }
        }
        public string Method {
            get { return req.Method; }
            set { req.Method = value; }
        }
        public string UserAgent {
            get { return req.UserAgent; }
            set { req.UserAgent = value; }
        }
        /// <summary>
        /// Returns the headers as raw text, one "name: value" line per header.
        /// </summary>
        public string Headers {
            get { return req.Headers.ToString(); }
        }
        public string Accept {
            get { return req.Accept; }
            set { req.Accept = value; }
        }
        public bool KeepAlive {
            get { return req.KeepAlive; }
            set { req.KeepAlive = value; }
        }

        /// <summary>
        /// HttpWebRequest rejects restricted headers here, so values such as Content-Type must go
        /// through their own properties.
        /// </summary>
        public void AddHeader(string Name, string Value) {
            req.Headers.Add(Name, Value);
        }

        /// <summary>
        /// After this req is null, so any later member call that touches it throws
        /// NullReferenceException.
        /// </summary>
        public void Dispose() {
            if (req != null) {
                Stream stream = streamRequested;
                if (stream != null)
                    stream.Close();
                streamRequested = null;
                req = null;
            }
        }
    }

    public class WebResponse : IDisposable {
        private Encoding encoding;
        private HttpWebResponse res = null;
        public WebResponse() {
            encoding = Encoding.UTF8;
        }
        public WebResponse(int CodePage) {
            encoding = Encoding.GetEncoding(CodePage);
        }
        public HttpWebResponse Value {
            get { return res; }
            set { res = value; }
        }
        public Stream GetStream() {
            return res.GetResponseStream();
        }
        /// <summary>
        /// Decodes the whole body with the constructor's encoding, not any charset named in
        /// ContentType; the body can be consumed once, so use either this or GetStream.
        /// </summary>
        public String GetString() {
            Stream receiveStream = res.GetResponseStream();
            StreamReader reader = new StreamReader(receiveStream, encoding);
            return reader.ReadToEnd();
        }
        public long ContentLength {
            // HttpWebResponse reports -1 when the server sent no length.
            get { return res.ContentLength; }
        }
        public string ContentType {
            get { return res.ContentType; }
        }
        public string Headers {
            get { return res.Headers.ToString(); }
        }
        /// <summary>
        /// Close and Dispose do the same thing, and res stays set after either.
        /// </summary>
        public void Close() {
            if (res != null)
                res.Close();
        }
        public void Dispose() {
            if (res != null)
                res.Close();
        }
    }
}
