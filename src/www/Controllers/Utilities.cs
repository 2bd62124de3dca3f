/*
 * Helpers shared by the admin pages: label text for 0/1 flags, file deletion, shallow copies of
 * cached rows, an upload extension check and dropdown filling from delimited strings. An instance
 * pair maps the browser's first preferred language to a numeric language code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Globalization;
using System.IO;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using www.Core.Contract.DataContract;

namespace www.Controllers
{
    public class Utilities
    {
        /// <summary>
        /// Any value other than 1 gives the second label, including 0 and unexpected codes.
        /// </summary>
        public static string Gender(int sex)
        {
            return sex == 1 ?  "Nam" : "Nữ";
        }

        public static string Active(int active)
        {
            return active == 1 ? "Hiển thị" : "Ẩn";
        }

        public static string Isanswer(int isanswer)
        {
            return isanswer == 1 ? "tr. lời" : "chưa tr. lời";
        }
       
        /// <summary>
        /// The reverse of Active: it gives the label of the state a toggle would switch to, so 1
        /// gives the hidden label.
        /// </summary>
        public static string TooltipActive(int iActive)
        {
            return iActive == 1 ? "Ẩn" : "Hiển thị";
        }
     
        /// <summary>
        /// A path with no file does nothing; Delete can still throw for a locked file or missing
        /// rights.
        /// </summary>
        public static void DeleteFile(string path)
        {
            FileInfo TheFile = new FileInfo(path);
            if (File.Exists(path))
            {
                TheFile.Delete();
            }
        }

        /// <summary>
        /// A field-by-field copy of a cached row, so that edits not yet saved stay out of the cached list.
        /// </summary>
        public static T Copy<T>(T item) where T : class
        {
            // MemberwiseClone is protected, so it is reached by reflection; reference-type fields
            // of the copy still point at the same objects as the original.
            return (T)typeof(object).GetMethod("MemberwiseClone", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(item, null);
        }

        /// <summary>
        /// Uploaded pictures: only picture types that a browser cannot run as a page or script (no .svg).
        /// </summary>
        public static bool IsImageExtension(string extension)
        {
            // Compared in lower case and with its leading dot: ".PNG" passes, while "png" and
            // ".svg" do not.
            return !string.IsNullOrEmpty(extension) &&
                   Array.IndexOf(new[] { ".jpg", ".jpeg", ".png", ".gif", ".bmp" }, extension.ToLowerInvariant()) >= 0;
        }

        /// <summary>
        /// Uses only the first browser language, without its quality suffix such as ";q=0.8". An
        /// unknown tag makes CreateSpecificCulture throw.
        /// </summary>
        private string GetCultureLanguage()
        {
            var browserLanguage = HttpContext.Current.Request.UserLanguages;
            if (browserLanguage == null || browserLanguage.Length == 0)
            { return null; }
            // For UserLanguages ["en-US", "en;q=0.8"], "en-US" becomes "en-us" and
            // CreateSpecificCulture returns "en-US"; a neutral tag such as "fr" yields a specific
            // culture such as "fr-FR".
            var culture = browserLanguage[0].Split(';')[0].ToLowerInvariant().Trim();
            var cultureInfo = CultureInfo.CreateSpecificCulture(culture);
            return cultureInfo.Name;
        }

        /// <summary>
        /// vi-VN gives 1, zh-CN or zh-TW gives 3, and any other culture, or no browser language at
        /// all, gives 2.
        /// </summary>
        public int GetLanguageCode()
        {
            var culture = GetCultureLanguage();
            if (culture == "vi-VN")
                return 1;
            return culture == "zh-CN" || culture == "zh-TW" ? 3 : 2;
        }

        public static class Langguage
        {
            /// <summary>
            /// Returns null when no language has that Id.
            /// </summary>
            public static string SelectLanguageName(List<RelaxLanguageDataContract> lLanguage, int iLanguageCode)
            {
                var d = lLanguage.FirstOrDefault(l => l.Id == iLanguageCode);
                return d != null ? d.Name : null;
            }
        }

        public static class Dropdownlists
        {
            /// <summary>
            /// Each entry is split on comma, period or semicolon, with the first part as value and
            /// the second as text: "2,Red" gives value "2" and text "Red". An entry with no
            /// separator throws IndexOutOfRangeException; a placeholder "0" item always comes
            /// first.
            /// </summary>
            public static void Addlist(HtmlSelect select, String[] arr, Object culture)
            {
                select.Items.Clear();
                select.Items.Add(new ListItem("--Chọn--", "0"));
                char[] seperators = { ',', '.', ';' };
                for (int i = 0; i < arr.Length; i++)
                {
                    string[] temp = arr[i].Split(seperators); // Tách chuỗi theo các dấu ,.;
                    ListItem l = new ListItem(temp[1], temp[0]);
                    select.Items.Add(l);
                }
            }
            /// <summary>
            /// Same parsing as the HtmlSelect overload, for a server DropDownList.
            /// </summary>
            public static void Addlist(DropDownList select, string[] arr, object culture)
            {
                select.Items.Clear();
                select.Items.Add(new ListItem("--Chọn--", "0"));
                char[] seperators = { ',', '.', ';' };
                for (int i = 0; i < arr.Length; i++)
                {
                    string[] temp = arr[i].Split(seperators); // Tách chuỗi theo các dấu ,.;
                    ListItem l = new ListItem(temp[1], temp[0]);
                    select.Items.Add(l);
                }
            }
           
        }


    }
}
