/*
 * Builds the shared test setup: a Ninject kernel bound as the library's users bind it, a request
 * context made from a URL, and a loopback SMTP server that records every mail it receives. The
 * first use of Kernel runs its static constructor. That constructor starts the server and creates
 * a default CMS sender profile that points at it. Mail sent through the default profile therefore
 * lands in Smtp, and tests read it back by recipient with For.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Ninject;
using Telerik.Sitefinity.Services;
using Zalrivel.Sitefinity.Utils.Headless.Data;
using Zalrivel.Sitefinity.Utils.Headless.Data.Interfaces;
using Zalrivel.Sitefinity.Utils.Headless.Emails;
using Zalrivel.Sitefinity.Utils.Headless.Emails.Interfaces;
using Zalrivel.Sitefinity.Utils.Headless.Encryption;
using Zalrivel.Sitefinity.Utils.Headless.Encryption.Interfaces;
using Zalrivel.Sitefinity.Utils.Headless.Managers;
using Zalrivel.Sitefinity.Utils.Headless.Managers.Interfaces;
using Zalrivel.Sitefinity.Utils.Headless.Objects;
using Zalrivel.Sitefinity.Utils.Headless.Objects.Interfaces;
using Zalrivel.Sitefinity.Utils.Headless.Pages;
using Zalrivel.Sitefinity.Utils.Headless.Pages.Interfaces;
using Zalrivel.Sitefinity.Utils.Headless.Settings;
using Zalrivel.Sitefinity.Utils.Headless.Settings.Interfaces;
using Zalrivel.Sitefinity.Utils.Headless.SMS;
using Zalrivel.Sitefinity.Utils.Headless.SMS.Interfaces;
using Zalrivel.Sitefinity.Utils.Headless.Taxonomy;
using Zalrivel.Sitefinity.Utils.Headless.Taxonomy.Interfaces;
using Zalrivel.Sitefinity.Utils.Headless.Web;
using Zalrivel.Sitefinity.Utils.Headless.Web.Interfaces;

namespace Zalrivel.Sitefinity.Utils.Headless.Tests
{
    /// <summary>The kernel, joined as the library's users join it, and the SMTP server that the CMS's default sender profile names.</summary>
    public static class Kernel
    {
        /// <summary>
        /// Created before the static constructor body runs, so its port is known when the sender
        /// profile is filled in.
        /// </summary>
        public static readonly SmtpServer Smtp = new SmtpServer();

        static Kernel()
        {
            // The profile becomes the default sender and targets the loopback server's port
            // without SSL. Its default sender address is what a mail's From shows when the caller
            // gives none.
            var profile = SystemManager.GetNotificationService().CreateSenderProfile();
            profile.IsDefault = true;
            profile.CustomProperties["host"] = "127.0.0.1";
            profile.CustomProperties["port"] = Smtp.Port.ToString();
            profile.CustomProperties["useSSL"] = "false";
            profile.CustomProperties["defaultSenderEmailAddress"] = "cms@site.example";
        }

        /// <summary>
        /// Each call builds a fresh kernel, so a test can add bindings without affecting other
        /// tests. url becomes the current request that the path and page helpers read.
        /// </summary>
        public static StandardKernel Create(string url = "https://www.site.example/about")
        {
            var kernel = new StandardKernel();
            // ToConstant makes every resolution from this kernel share one request context.
            kernel.Bind<HttpContextBase>().ToConstant(Http(url));
            kernel.Bind<IAppSettingsStorage>().To<AppSettingsStorage>();
            kernel.Bind<IUtilsAppSettings>().To<UtilsAppSettings>();
            kernel.Bind<IJsonProvider>().To<JsonProvider>();
            kernel.Bind<IStringHelper>().To<StringHelper>();
            kernel.Bind<IStreamEncryption>().To<StreamEncryption>();
            kernel.Bind<ISmtpSettingsAccessor>().To<SmtpSettingsAccessor>();
            kernel.Bind<ISmtpClientBuilder>().To<SmtpClientBuilder>();
            kernel.Bind<IStringEmail>().To<StringEmail>();
            kernel.Bind<IPlivoApiFactory>().To<PlivoApiFactory>();
            kernel.Bind<ISitefinityManagerFactory>().To<SitefinityManagerFactory>();
            kernel.Bind<IDefaultDynamicModuleProviderNameReader>().To<DefaultDynamicModuleProviderNameReader>();
            kernel.Bind<IDynamicModuleUtils>().To<DynamicModuleUtils>();
            kernel.Bind<ITaxonomyUtils>().To<TaxonomyUtils>();
            kernel.Bind<IPathHelper>().To<PathHelper>();
            kernel.Bind<IPageUrlHelper>().To<PageUrlHelper>();
            return kernel;
        }

        /// <summary>The current request, in place of HttpContext.Current: under Mono, a real HttpContext hides the test's app settings.</summary>
        public static HttpContextBase Http(string url, HttpCookie cookie = null)
        {
            // The query collection is parsed from the URL's query, so a URL ending in "?a=1&b=2"
            // gives QueryString the keys a and b.
            var request = new Request(new System.Uri(url));
            if (cookie != null)
            {
                request.Cookies.Add(cookie);
            }

            return new Context(request);
        }

        /// <summary>
        /// Only Request is overridden, and the Request class below overrides only Url, QueryString
        /// and Cookies. Other members keep the abstract base behaviour, which throws
        /// NotImplementedException.
        /// </summary>
        private class Context : HttpContextBase
        {
            private readonly HttpRequestBase _request;

            public Context(HttpRequestBase request)
            {
                _request = request;
            }

            public override HttpRequestBase Request => _request;
        }

        private class Request : HttpRequestBase
        {
            public Request(System.Uri url)
            {
                Url = url;
                QueryString = HttpUtility.ParseQueryString(url.Query);
            }

            public override System.Uri Url { get; }

            public override NameValueCollection QueryString { get; }

            public override HttpCookieCollection Cookies { get; } = new HttpCookieCollection();
        }
    }

    /// <summary>A small SMTP server on 127.0.0.1 that keeps each mail it is sent.</summary>
    public class SmtpServer
    {
        /// <summary>
        /// Port 0 lets the operating system choose a free port. The chosen port can be read from
        /// LocalEndpoint only after Start, as the constructor does.
        /// </summary>
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly ConcurrentQueue<Mail> _mails = new ConcurrentQueue<Mail>();

        public SmtpServer()
        {
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            Task.Run(Accept);
        }

        public int Port { get; }

        public Mail For(string recipient)
        {
            // Returns the most recently stored mail whose recipients include the address; Last
            // throws InvalidOperationException when none matches. The mail is queued before the
            // server's 250 reply to the end of DATA, so a synchronous send has been recorded by
            // the time it returns.
            return _mails.Last(x => x.To.Contains(recipient));
        }

        private async Task Accept()
        {
            while (true)
            {
                // Each connection is served on its own task, so one client cannot hold up later
                // accepts. The loop runs for the life of the process.
                var client = await _listener.AcceptTcpClientAsync();
                _ = Task.Run(() => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                var reader = new StreamReader(client.GetStream());
                var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" };
                var mail = new Mail();
                writer.WriteLine("220 localhost");
                // Reads commands until QUIT or the client closes the stream; either way the 221
                // reply below follows.
                for (var line = reader.ReadLine(); line != null && line != "QUIT"; line = reader.ReadLine())
                {
                    // The address is the text after the first colon with angle brackets and spaces
                    // trimmed, so "RCPT TO:<x>" gives "x". It is computed for every line but used
                    // only by the two address commands.
                    var address = line.Substring(line.IndexOf(':') + 1).Trim('<', '>', ' ');
                    if (line.StartsWith("MAIL FROM:"))
                    {
                        mail.From = address;
                    }
                    else if (line.StartsWith("RCPT TO:"))
                    {
                        mail.To.Add(address);
                    }
                    else if (line == "DATA")
                    {
                        writer.WriteLine("354 go on");
                        // Reading stops at the lone dot that ends SMTP data. A line starting with
                        // two dots had one dot added by the sender, so one is removed here.
                        for (line = reader.ReadLine(); line != "."; line = reader.ReadLine())
                        {
                            mail.Data.AppendLine(line.StartsWith("..") ? line.Substring(1) : line);
                        }

                        _mails.Enqueue(mail);
                        // A fresh Mail starts so a second message on the same connection is not
                        // merged into the first.
                        mail = new Mail();
                    }

                    // Every command except QUIT, including EHLO and the end of DATA, gets a 250
                    // reply, which is enough for an SMTP client to continue.
                    writer.WriteLine("250 OK");
                }

                writer.WriteLine("221 bye");
            }
        }
    }

    public class Mail
    {
        public string From { get; set; }

        public List<string> To { get; } = new List<string>();

        public StringBuilder Data { get; } = new StringBuilder();

        public string Body
        {
            get
            {
                // Headers and body are split at the first blank line. If "base64" appears anywhere
                // in the headers, the body is decoded from base64 as UTF-8; otherwise it is
                // returned as received.
                var parts = Data.ToString().Split(new[] { "\n\n" }, 2, System.StringSplitOptions.None);
                return parts[0].Contains("base64") ? Encoding.UTF8.GetString(System.Convert.FromBase64String(parts[1])) : parts[1];
            }
        }
    }
}
