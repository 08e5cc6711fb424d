// Stands in for Android's WebView engine: loads the page at the view's address over HTTP, follows redirects, tells the
// view where it goes (Navigating, Navigated) as its renderer does, and keeps the page's text and links for the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace LorbeTra.Device
{
    /// <summary>What a web view shows: the address the app gave it, where it is now, and the page's text and links.</summary>
    sealed class WebPage
    {
        public string Source;
        public string Url;
        public List<string> Text = new List<string>();
        public List<(string Text, string Href)> Links = new List<(string, string)>();
    }

    static class WebViews
    {
        static readonly HttpClient Http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { Timeout = TimeSpan.FromSeconds(10) };
        static readonly ConditionalWeakTable<WebView, WebPage> Pages = new ConditionalWeakTable<WebView, WebPage>();

        public static WebPage PageOf(WebView view) => Pages.TryGetValue(view, out var page) ? page : null;

        /// <summary>Loads the view's address when the app has set a new one; true if it did.</summary>
        public static bool Load(WebView view)
        {
            string source = (view.Source as UrlWebViewSource)?.Url;
            if (source == null || PageOf(view)?.Source == source)
            {
                return false;
            }
            Go(view, source, source);
            return true;
        }

        /// <summary>Opens an address in the view (its source, or a link of its page that the user taps).</summary>
        public static void Go(WebView view, string source, string url)
        {
            var controller = (IWebViewController)view;
            for (int hop = 0; hop < 10; hop++)
            {
                var page = new WebPage { Source = source, Url = url };
                Pages.AddOrUpdate(view, page);
                var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url);
                controller.SendNavigating(navigating);
                if (navigating.Cancel)
                {
                    return;
                }
                HttpResponseMessage response = null;
                try
                {
                    response = Http.GetAsync(url).GetAwaiter().GetResult();
                }
                catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is InvalidOperationException)
                {
                    page.Text.Add("Webpage not available: " + e.Message);
                }
                if (response != null && (int)response.StatusCode / 100 == 3 && response.Headers.Location != null)
                {
                    url = new Uri(new Uri(url), response.Headers.Location).ToString();
                    continue;
                }
                if (response != null)
                {
                    Read(page, response.Content.ReadAsStringAsync().GetAwaiter().GetResult());
                }
                var result = response?.IsSuccessStatusCode == true ? WebNavigationResult.Success : WebNavigationResult.Failure;
                controller.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url, result));
                return;
            }
        }

        static void Read(WebPage page, string html)
        {
            const RegexOptions options = RegexOptions.Singleline | RegexOptions.IgnoreCase;
            foreach (Match link in Regex.Matches(html, "<a\\s[^>]*href=\"([^\"]*)\"[^>]*>(.*?)</a>", options))
            {
                page.Links.Add((Plain(link.Groups[2].Value).Trim(), new Uri(new Uri(page.Url), WebUtility.HtmlDecode(link.Groups[1].Value)).ToString()));
            }
            string text = Regex.Replace(Regex.Replace(html, "<a\\s.*?</a>", "", options), "<(br|/p|/h\\d|/div|/li|/title)[^>]*>", "\n", options);
            page.Text.AddRange(Plain(text).Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0));
        }

        static string Plain(string html) => WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", ""));
    }
}
