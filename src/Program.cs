/*
 * Hosts a web page in one desktop window using WebView2, loading a local console address unless a
 * URL is passed as the first argument. Main first looks for an open window titled TordaTia and
 * brings it forward instead of starting a second copy. Otherwise it builds the form and WebView2
 * control and runs the message loop. Once the form is shown, OpenPage sets up the browser, turns
 * off its extra controls and loads the URL, or replaces the window contents with a message label
 * if any step throws.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;

internal static class Program
{
    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    private static extern IntPtr FindWindow(string cls, string title);

    [DllImport("user32.dll")]
    private static extern bool SetForegroundWindow(IntPtr hWnd);

    [DllImport("user32.dll")]
    private static extern bool ShowWindow(IntPtr hWnd, int cmd);

    private const int SW_RESTORE = 9;

    [STAThread]
    private static void Main(string[] args)
    {
        string url = args.Length > 0 ? args[0] : "http://127.0.0.1:18794/console/";

        // The lookup matches by title alone, so the form title must stay exactly TordaTia for
        // later launches to find this window.
        IntPtr existing = FindWindow(null, "TordaTia");
        if (existing != IntPtr.Zero)
        {
            ShowWindow(existing, SW_RESTORE);
            SetForegroundWindow(existing);
            return;
        }

        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);

        Rectangle area = Screen.PrimaryScreen.WorkingArea;

        Form form = new Form();
        form.Text = "TordaTia";
        form.StartPosition = FormStartPosition.CenterScreen;
        // The window is 86% by 88% of the working area, with a floor of 1100 by 720; a 1920 by
        // 1040 area gives 1651 by 915.
        form.Width = Math.Max(1100, (int)(area.Width * 0.86));
        form.Height = Math.Max(720, (int)(area.Height * 0.88));
        form.MinimumSize = new Size(960, 640);
        form.BackColor = Color.FromArgb(16, 18, 22);

        string iconPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TordaTia.ico");
        if (File.Exists(iconPath))
        {
            form.Icon = new Icon(iconPath);
        }

        WebView2 web = new WebView2();
        web.Dock = DockStyle.Fill;
        web.DefaultBackgroundColor = Color.FromArgb(16, 18, 22);
        form.Controls.Add(web);

        form.Shown += delegate
        {
            OpenPage(form, web, url);
        };

        Application.Run(form);
    }

    /// <summary>
    /// Because this is async void, the catch block must handle every error, including a malformed
    /// URL.
    /// </summary>
    private static async void OpenPage(Form form, WebView2 web, string url)
    {
        try
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TordaTia", "webview");
            Directory.CreateDirectory(folder);
            CoreWebView2Environment env = await CoreWebView2Environment.CreateAsync(null, folder, null);
            await web.EnsureCoreWebView2Async(env);

            var settings = web.CoreWebView2.Settings;
            settings.AreDevToolsEnabled = false;
            settings.AreDefaultContextMenusEnabled = false;
            settings.IsStatusBarEnabled = false;
            settings.IsZoomControlEnabled = false;

            // Resets the title whenever the page changes its own, so FindWindow can still match
            // it.
            web.CoreWebView2.DocumentTitleChanged += delegate(object sender, object e) { form.Text = "TordaTia"; };
            web.Source = new Uri(url);
        }
        catch (Exception)
        {
            Label label = new Label();
            label.Dock = DockStyle.Fill;
            label.ForeColor = Color.White;
            label.BackColor = Color.FromArgb(16, 18, 22);
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.Font = new Font("Microsoft YaHei UI", 14F);
            label.Text = "窗口没有打开。\r\n请重新运行安装程序。\r\n如果弹出允许安装的提示，请点允许。";
            form.Controls.Clear();
            form.Controls.Add(label);
        }
    }
}
