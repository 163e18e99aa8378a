// Stand-in for Google's ClientLogin sign-in service (https://www.google.com/accounts/ClientLogin),
// which no longer answers. EvlaRix's App.config registers ClientLoginRequestCreator for that address
// (system.net/webRequestModules), so the settings' login test is answered on this machine and nothing
// is sent. Like the GData stand-in's sign-in, any non-empty e-mail and password are accepted: the
// answer holds SID, LSID and Auth lines with new tokens. An empty one is refused as the service did,
// with HTTP 403 and "Error=BadAuthentication", which reaches the caller as a WebException.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;

namespace SignIn
{
    /// <summary>
    /// Makes the sign-in request for the address it is registered for.
    /// </summary>
    public class ClientLoginRequestCreator : IWebRequestCreate
    {
        public WebRequest Create(Uri uri)
        {
            return new ClientLoginRequest(uri);
        }
    }

    /// <summary>
    /// One sign-in request: keeps the posted form and answers it when the response is asked for.
    /// </summary>
    public class ClientLoginRequest : WebRequest
    {
        private Uri requestUri;
        private MemoryStream body = new MemoryStream();
        private WebHeaderCollection headers = new WebHeaderCollection();

        public ClientLoginRequest(Uri uri)
        {
            requestUri = uri;
            Method = "GET";
            ContentLength = -1;
        }

        public override Uri RequestUri
        {
            get { return requestUri; }
        }

        public override string Method { get; set; }

        public override long ContentLength { get; set; }

        public override ICredentials Credentials { get; set; }

        public override IWebProxy Proxy { get; set; }

        public override WebHeaderCollection Headers
        {
            get { return headers; }
            set { headers = value; }
        }

        public override string ContentType
        {
            get { return headers["Content-Type"]; }
            set { headers["Content-Type"] = value; }
        }

        public override Stream GetRequestStream()
        {
            return body;
        }

        /// <summary>
        /// Reads the posted form (Email, Passwd) and signs in, or refuses with 403.
        /// </summary>
        public override WebResponse GetResponse()
        {
            NameValueCollection form = new NameValueCollection();
            foreach (string pair in Encoding.ASCII.GetString(body.ToArray()).Split('&'))
            {
                string[] parts = pair.Split(new char[] { '=' }, 2);
                if (parts.Length == 2)
                {
                    form[Unescape(parts[0])] = Unescape(parts[1]);
                }
            }

            if (string.IsNullOrEmpty(form["Email"]) || string.IsNullOrEmpty(form["Passwd"]))
            {
                throw new WebException("The remote server returned an error: (403) Forbidden.", null, WebExceptionStatus.ProtocolError,
                    new ClientLoginResponse(requestUri, "Error=BadAuthentication\n"));
            }

            return new ClientLoginResponse(requestUri,
                "SID=" + Guid.NewGuid().ToString("N") + "\nLSID=" + Guid.NewGuid().ToString("N") + "\nAuth=" + Guid.NewGuid().ToString("N") + "\n");
        }

        private static string Unescape(string value)
        {
            return Uri.UnescapeDataString(value.Replace('+', ' '));
        }
    }

    /// <summary>
    /// The plain-text answer of the sign-in service.
    /// </summary>
    public class ClientLoginResponse : WebResponse
    {
        private Uri responseUri;
        private byte[] content;
        private WebHeaderCollection headers = new WebHeaderCollection();

        public ClientLoginResponse(Uri uri, string text)
        {
            responseUri = uri;
            content = Encoding.ASCII.GetBytes(text);
            headers["Content-Type"] = "text/plain";
        }

        public override Uri ResponseUri
        {
            get { return responseUri; }
        }

        public override long ContentLength
        {
            get { return content.Length; }
            set { }
        }

        public override string ContentType
        {
            get { return headers["Content-Type"]; }
            set { }
        }

        public override WebHeaderCollection Headers
        {
            get { return headers; }
        }

        public override Stream GetResponseStream()
        {
            return new MemoryStream(content);
        }

        public override void Close()
        {
        }
    }
}
