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
    /// HomeTests chạy trước: trang công khai nạp cache một lần với dữ liệu PublicData, trước khi các test khác thêm bài mới hơn và làm mới cache.
    /// </summary>
    public class HomeTestsFirst : Xunit.ITestCollectionOrderer
    {
        public IEnumerable<Xunit.Abstractions.ITestCollection> OrderTestCollections(IEnumerable<Xunit.Abstractions.ITestCollection> collections)
        {
            return collections.OrderBy(c => c.DisplayName.Contains("HomeTests") ? 0 : 1);
        }
    }

    /// <summary>
    /// Trình duyệt nhỏ cho trang WebForms đang chạy (SITE_URL): giữ cookie phiên, gửi lại các trường ẩn của form.
    /// </summary>
    public class Site
    {
        public static readonly string Url = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080";

        /// <summary>Thư mục gốc của trang (src/www), tìm ngược từ thư mục chạy test.</summary>
        public static readonly string WwwDir = FindWwwDir();

        static string FindWwwDir()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(System.IO.Path.Combine(dir.FullName, "src", "www", "Web.config"))) dir = dir.Parent;
            return System.IO.Path.Combine(dir.FullName, "src", "www");
        }

        /// <summary>Cơ sở dữ liệu của trang đang chạy (chuỗi kết nối trong src/www/Web.config).</summary>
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
        /// Chạy create (tạo lớp nghiệp vụ, thêm dữ liệu) với chuỗi kết nối của trang thay cho relax_test của App.config:
        /// mỗi DAO đọc chuỗi kết nối khi được tạo, nên chỉ đổi tạm rồi trả lại.
        /// </summary>
        public static T OnSite<T>(Func<T> create)
        {
            // Như BusinessTests: DAO ảnh gọi HttpUtility ngoài ứng dụng web.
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

        // Dữ liệu của trang công khai phải có trong CSDL trước yêu cầu đầu tiên: trang đó nạp MemoryCache một lần.
        static Site() { PublicData.Seed(); }

        readonly HttpClient _client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = true });

        /// <summary>language: ngôn ngữ trình duyệt gửi trong Accept-Language (ví dụ "vi-VN"), không gửi nếu null.</summary>
        public Site(string language = null)
        {
            if (language != null) _client.DefaultRequestHeaders.AcceptLanguage.ParseAdd(language);
        }
        public string Html { get; private set; }
        public string Path { get; private set; }

        /// <summary>GET một trang, ví dụ "/Admin/LoginAdmin.aspx".</summary>
        public string Get(string path)
        {
            return Read(_client.GetAsync(Url + path).Result);
        }

        /// <summary>Gửi form của trang vừa mở: các trường ẩn, rồi các trường cho sẵn; eventTarget cho LinkButton/__doPostBack; file: (tên trường, tên file, nội dung) gửi dạng multipart.</summary>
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

        /// <summary>Phần nội dung của trang công khai (bỏ menu và cột bên của layout, nơi cũng có bài mới).</summary>
        public static string Content(string html)
        {
            var start = html.IndexOf("<div id=\"content\">", StringComparison.Ordinal);
            var end = html.IndexOf("<div id=\"sidebar\">", StringComparison.Ordinal);
            return start < 0 ? html : html.Substring(start, end - start);
        }

        /// <summary>Đăng nhập quản trị bằng LoginAdmin.aspx.</summary>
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
