// Stand-in for the WebView2 browser control and its runtime: fetches the page and shows its text.
using System;
using System.Drawing;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2Environment
    {
        /// <summary>
        /// Ignores all three arguments, unlike WebView2, which builds the environment from the
        /// given browser and user data folders.
        /// </summary>
        public static Task<CoreWebView2Environment> CreateAsync(string browserFolder, string userDataFolder, object options)
        {
            return Task.FromResult(new CoreWebView2Environment());
        }
    }

    public class CoreWebView2Settings
    {
        public bool AreDevToolsEnabled { get; set; } = true;
        public bool AreDefaultContextMenusEnabled { get; set; } = true;
        public bool IsStatusBarEnabled { get; set; } = true;
        public bool IsZoomControlEnabled { get; set; } = true;
    }

    public class CoreWebView2
    {
        public CoreWebView2Settings Settings { get; } = new CoreWebView2Settings();
        public event EventHandler<object> DocumentTitleChanged;

        internal void OnDocumentTitleChanged(string title)
        {
            // Sends the title itself as the event argument, whereas WebView2 sends an empty object
            // and exposes the title as DocumentTitle.
            DocumentTitleChanged?.Invoke(this, title);
        }
    }
}

namespace Microsoft.Web.WebView2.WinForms
{
    public class WebView2 : Label
    {
        private Uri source;

        public WebView2()
        {
            ForeColor = Color.Gainsboro;
        }

        public Color DefaultBackgroundColor
        {
            get { return BackColor; }
            set { BackColor = value; }
        }

        public CoreWebView2 CoreWebView2 { get; private set; }

        public Task EnsureCoreWebView2Async(CoreWebView2Environment environment)
        {
            CoreWebView2 = new CoreWebView2();
            return Task.CompletedTask;
        }

        public Uri Source
        {
            get { return source; }
            set
            {
                source = value;
                WebClient client = new WebClient();
                client.Encoding = Encoding.UTF8;
                client.DownloadStringCompleted += delegate(object sender, DownloadStringCompletedEventArgs e)
                {
                    if (e.Error != null)
                    {
                        Text = e.Error.Message;
                        return;
                    }
                    Text = Regex.Replace(Regex.Replace(e.Result, "<title>.*?</title>|<[^>]*>", "", RegexOptions.Singleline), @"\s+", " ").Trim();
                    CoreWebView2.OnDocumentTitleChanged(Regex.Match(e.Result, "<title>(.*?)</title>", RegexOptions.Singleline).Groups[1].Value);
                };
                client.DownloadStringAsync(value);
            }
        }
    }
}
