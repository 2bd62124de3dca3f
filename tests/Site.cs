using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using www.Models;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
[assembly: Xunit.TestCollectionOrderer("Tests.HomeTestsFirst", "Tests")]

namespace Tests
{
    /// <summary>
    /// HomeTests runs first: the public site loads its cache once with the PublicData data, before other tests add newer stories and refresh the cache.
    /// </summary>
    public class HomeTestsFirst : Xunit.ITestCollectionOrderer
    {
        public IEnumerable<Xunit.Abstractions.ITestCollection> OrderTestCollections(IEnumerable<Xunit.Abstractions.ITestCollection> collections)
        {
            return collections.OrderBy(c => c.DisplayName.Contains("HomeTests") ? 0 : 1);
        }
    }

    /// <summary>
    /// Small browser for the running WebForms site (SITE_URL): keeps the session cookie, posts back the form's hidden fields.
    /// </summary>
    public class Site
    {
        public static readonly string Url = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080";

        /// <summary>The site's root folder (src/www), searched upward from the test run folder.</summary>
        public static readonly string WwwDir = FindWwwDir();

        static string FindWwwDir()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(System.IO.Path.Combine(dir.FullName, "src", "www", "Web.config"))) dir = dir.Parent;
            return System.IO.Path.Combine(dir.FullName, "src", "www");
        }

        /// <summary>The running site's database (connection string in src/www/Web.config).</summary>
        public static RelaxDataContext Db()
        {
            return new RelaxDataContext(ConnectionString());
        }

        static string ConnectionString()
        {
            var add = XDocument.Load(System.IO.Path.Combine(WwwDir, "Web.config")).Descendants("add")
                .First(a => (string)a.Attribute("name") == RelaxDataContext.ConnectionStringName);
            return (string)add.Attribute("connectionString");
        }

        /// <summary>
        /// Runs create (creating business classes, adding data) with the site's connection string instead of App.config's relax_test:
        /// each DAO reads the connection string when created, so it is only swapped temporarily and then restored.
        /// </summary>
        public static T OnSite<T>(Func<T> create)
        {
            // As in BusinessTests: the photo DAO calls HttpUtility outside a web application.
            System.Web.Util.HttpEncoder.Current = new System.Web.Util.HttpEncoder();
            var setting = System.Configuration.ConfigurationManager.ConnectionStrings[RelaxDataContext.ConnectionStringName];
            var readOnly = typeof(System.Configuration.ConfigurationElement).GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .First(f => f.Name == "readOnly" || f.Name == "_bReadOnly");
            var before = setting.ConnectionString;
            readOnly.SetValue(setting, false);
            setting.ConnectionString = ConnectionString();
            try { return create(); }
            finally { setting.ConnectionString = before; }
        }

        // The public site's data must be in the database before the first request: that site loads MemoryCache only once.
        static Site() { PublicData.Seed(); }

        readonly HttpClient _client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = true });

        /// <summary>language: browser language sent in Accept-Language (e.g. "vi-VN"), not sent if null.</summary>
        public Site(string language = null)
        {
            if (language != null) _client.DefaultRequestHeaders.AcceptLanguage.ParseAdd(language);
        }
        public string Html { get; private set; }
        public string Path { get; private set; }

        /// <summary>GETs a page, e.g. "/Admin/LoginAdmin.aspx".</summary>
        public string Get(string path)
        {
            return Read(_client.GetAsync(Url + path).Result);
        }

        /// <summary>Posts the form of the page just opened: the hidden fields, then the given fields; eventTarget for LinkButton/__doPostBack; file: (field name, file name, content) sent as multipart.</summary>
        public string Post(Dictionary<string, string> fields, string eventTarget = "", string eventArgument = "", Tuple<string, string, byte[]> file = null)
        {
            var form = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(Html, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
                form[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
            form["__EVENTTARGET"] = eventTarget;
            form["__EVENTARGUMENT"] = eventArgument;
            foreach (var f in fields) form[f.Key] = f.Value;
            if (file == null) return Read(_client.PostAsync(Url + Path, new FormUrlEncodedContent(form)).Result);
            var multipart = new MultipartFormDataContent();
            foreach (var f in form) multipart.Add(new StringContent(f.Value), f.Key);
            multipart.Add(new ByteArrayContent(file.Item3), file.Item1, file.Item2);
            return Read(_client.PostAsync(Url + Path, multipart).Result);
        }

        /// <summary>Content part of a public page (without the layout's menu and side column, which also show new stories).</summary>
        public static string Content(string html)
        {
            var start = html.IndexOf("<div id=\"content\">", StringComparison.Ordinal);
            var end = html.IndexOf("<div id=\"sidebar\">", StringComparison.Ordinal);
            return start < 0 ? html : html.Substring(start, end - start);
        }

        /// <summary>Back-office sign-in through LoginAdmin.aspx.</summary>
        public Site Login(string user = "admin", string password = "admin123")
        {
            Get("/Admin/LoginAdmin.aspx");
            Post(new Dictionary<string, string> { { "txtUsername", user }, { "txtPassword", password }, { "btnlogin", "Đăng nhập" } });
            return this;
        }

        string Read(HttpResponseMessage response)
        {
            Path = response.RequestMessage.RequestUri.PathAndQuery;
            Html = response.Content.ReadAsStringAsync().Result;
            if (response.StatusCode != HttpStatusCode.OK) throw new Exception(response.StatusCode + " " + Path + "\n" + Html);
            return Html;
        }
    }
}
