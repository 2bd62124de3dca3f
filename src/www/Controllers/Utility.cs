/*
 * Offers shared helpers for the web layer: flag-to-text labels, file deletion, SMTP mail sending,
 * string cleanup and Vietnamese accent removal, image, email and URL checks, TripleDES string
 * encryption, and lookup of localized resource strings. Methods are independent and keep no shared
 * state. Encrypt and Decrypt must receive the same key string to round-trip.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Resources;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using www.Resource;
using System.Globalization;


namespace www.Controllers
{
    public class Utility
    {
        /// <summary>
        /// Only 1 gives "Nam"; every other value, including negatives, falls to the second label.
        /// </summary>
        public static string Gender(int sex)
        {
            return sex == 1 ? "Nam" : "Nữ";
        }

        public static string Active(int active)
        {
            return active == 1 ? "Hoạt động" : "Không hoạt động";
        }

        /// <summary>
        /// Like Gender and Active, only 1 maps to the first label.
        /// </summary>
        public static string Isanswer(int isanswer)
        {
            return isanswer == 1 ? "tr. lời" : "chưa tr. lời";
        }


        public void DeleteFile(string path)
        {

            var fileInfo = new FileInfo(path);
            // Checks existence first so that a missing path is a no-op and not an error.
            if (File.Exists(path))
            {
                fileInfo.Delete();
            }

        }
        /// <summary>
        /// Gửi Mail
        /// </summary>
        /// <param name="mailfrom"></param>
        /// <param name="password"></param>
        /// <param name="mailto"></param>
        /// <param name="content"></param>
        /// <param name="subject"></param>
        /// <returns></returns>
        public bool SendMail(string mailfrom, string password, string mailto, string content, string subject)
        {
            //kiem tra email
            var regexObj = new Regex(@"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*");

            // IsMatch is unanchored, so mailto passes if any part of it looks like an address;
            // false is returned before anything is built.
            if (!regexObj.IsMatch(mailto))
                return false;

            // The MailAddress objects are built before the try block, so a malformed address
            // throws to the caller instead of returning false.
            var mail = new MailMessage {From = new MailAddress(mailfrom)};
            mail.To.Add(new MailAddress(mailto));
            mail.Subject = subject;
            mail.IsBodyHtml = true;
            mail.Body = content;
            mail.Priority = MailPriority.High;

            try
            {
                // Host, port and SSL come from appSettings, with fixed defaults when a key is
                // missing. A non-numeric SmtpPort or non-boolean SmtpSsl throws inside the try and
                // yields false.
                var smtp = new SmtpClient
                               {
                                   DeliveryMethod = SmtpDeliveryMethod.Network,
                                   EnableSsl = Convert.ToBoolean(ConfigurationManager.AppSettings["SmtpSsl"] ?? "true"),
                                   Host = ConfigurationManager.AppSettings["SmtpHost"] ?? "smtp.gmail.com",
                                   Port = Convert.ToInt32(ConfigurationManager.AppSettings["SmtpPort"] ?? "587")
                               };
                // The sender address doubles as the login name, and default credentials are
                // switched off so that these are the ones used.
                var networkCredential = new NetworkCredential(mailfrom, password);
                smtp.UseDefaultCredentials = false;
                smtp.Credentials = networkCredential;

                //Send Mail
                smtp.Send(mail);

                return true;
            }
            catch (Exception ex)
            {
                // Any failure in configuration or sending is reported only as false.
                return false;
            }

        }

        /// <summary>
        /// Chuẩn hóa string
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public string Nomalized(string str)
        {
            // Trims spaces only, so tabs and newlines at the ends stay.
            str = str.TrimStart(' ');
            str = str.TrimEnd(' ');

            char[] charArray = new char[] { ',', '.', '\'', ';', ':', '?', '/', '<', '>', '"', '{', '}', '|', '\\', '+', '=', '-', '_', ')', '(', '*', '&', '^', '%', '$', '#', '@', '!', '`', '~' };

            // Each listed character found is removed everywhere. For example, " a-b, c " becomes
            // "a-b, c" after trimming, "a-b c" after the comma goes, and "ab c" after the hyphen;
            // inner spaces are kept.
            foreach (char item in charArray.Where(t => str.Contains(t)))
            {
                str = str.Replace(item.ToString(), "");
            }

            return str;
        }
        /// <summary>
        /// Kiểm tra hình ảnh hợp lệ
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool IsValidImage(string path)
        {
            // If path has no '.', LastIndexOf gives -1 and the whole path becomes ext.
            string ext = path.Substring(path.LastIndexOf('.') + 1);
            // Only these exact spellings pass, so "photo.Jpg" returns false because of its mixed
            // case.
            return (ext == "jpg" || ext == "JPG" || ext == "JPEG" || ext == "jpeg" || ext == "png" || ext == "PNG");
        }

        
        /// <summary>
        /// Kiem tra Email co hop le khong
        /// </summary>
        /// <param name="email"></param>
        /// <returns></returns>
        public bool IsValidEmail(string email)
        {
            return Regex.IsMatch(email, @"^.+\@(\[?)[a-zA-Z0-9\-\.]+\.([a-zA-Z]{2,3}|[0-9]{1,3})(\]?)$");

        }
        /// <summary>
        /// Kiem tra url co hop le khong
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public bool IsValidUrl(string url)
        {
            return Regex.IsMatch(url,
                                 @"^(http|https|ftp)\://[a-zA-Z0-9\-\.]+\.[a-zA-Z]{2,3}(:[a-zA-Z0-9]*)?/?([a-zA-Z0-9\-\._\?\,\'/\\\+&%\$#\=~])*[^\.\,\)\(\s]$");
        }

        #region Ham cho encrypt
        public string Encrypt(string key, string toEncrypt)
        {
            byte[] Results;
            UTF8Encoding utf8 = new UTF8Encoding();

            MD5CryptoServiceProvider hashProvider = new MD5CryptoServiceProvider();
            // Hashing the key gives 16 bytes, a key size TripleDES accepts, whatever the length of
            // the key string.
            byte[] tdesKey = hashProvider.ComputeHash(utf8.GetBytes(key));

            // ECB with PKCS7 uses no IV, so the same key and text always give the same Base64
            // output.
            TripleDESCryptoServiceProvider Ts = new TripleDESCryptoServiceProvider()
            {
                Key = tdesKey,
                Mode = CipherMode.ECB,
                Padding = PaddingMode.PKCS7
            };

            ICryptoTransform ictransform = Ts.CreateEncryptor();

            byte[] arr = utf8.GetBytes(toEncrypt);
            Results = ictransform.TransformFinalBlock(arr, 0, arr.Length);

            return Convert.ToBase64String(Results, 0, Results.Length);
        }

        /// <summary>
        /// Mirrors Encrypt: same key derivation, mode and padding. Input that is not Base64 throws
        /// FormatException, and a different key usually throws CryptographicException on the
        /// padding.
        /// </summary>
        public string Decrypt(string key, string toDecrypt)
        {
            byte[] Results;
            UTF8Encoding utf8 = new UTF8Encoding();

            MD5CryptoServiceProvider hashProvider = new MD5CryptoServiceProvider();
            byte[] tdesKey = hashProvider.ComputeHash(utf8.GetBytes(key));

            TripleDESCryptoServiceProvider Ts = new TripleDESCryptoServiceProvider()
            {
                Key = tdesKey,
                Mode = CipherMode.ECB,
                Padding = PaddingMode.PKCS7
            };

            ICryptoTransform ictransform = Ts.CreateDecryptor();

            byte[] buff = Convert.FromBase64String(toDecrypt);
            Results = ictransform.TransformFinalBlock(buff, 0, buff.Length);

            return utf8.GetString(Results);
        }
        #endregion

        #region Convert từ tiếng việt có dấu thành tiếng việt không có dấu
        /// <summary>
        /// Strips the characters at the listed code ranges, then removes accents by decomposing the
        /// text and deleting the combining marks.
        /// </summary>
        public static string ConvertToUnSign(string text)
        {
            // Each loop bound is half-open; this one covers codes 33 through 47, 15 characters in
            // all.
            for (int i = 33; i < 48; i++)
            {
                text = text.Replace(((char)i).ToString(), "");
            }

            for (int i = 58; i < 65; i++)
            {
                text = text.Replace(((char)i).ToString(), "");
            }

            for (int i = 91; i < 97; i++)
            {
                text = text.Replace(((char)i).ToString(), "");
            }

            for (int i = 123; i < 127; i++)
            {
                text = text.Replace(((char)i).ToString(), "");
            }

            var regex = new Regex(@"\p{IsCombiningDiacriticalMarks}+");

            // FormD splits accented letters into a base letter plus combining marks, which the
            // regex then deletes.
            string strFormD = text.Normalize(System.Text.NormalizationForm.FormD);

            // These two characters have no decomposition, so they are mapped to d and D
            // explicitly.
            return regex.Replace(strFormD, String.Empty).Replace('\u0111', 'd').Replace('\u0110', 'D');
        }
        #endregion


        public static class GetResource
        {

            /// <summary>
            /// A null culture becomes "vi-VN". Any failure, such as a missing resource or a null
            /// colName, returns null instead of throwing.
            /// </summary>
            public static string GetResouceValue(object culture = null, string colName = null)
            {
                try
                {
                    culture = culture ?? "vi-VN";

                    string nameResource = "www.Resource." + culture.ToString().Trim();
                    var res = new ResourceManager(nameResource, System.Reflection.Assembly.GetExecutingAssembly());
                    // The set is loaded for CultureInfo.CurrentCulture; the culture argument only
                    // chooses the base name.
                    ResourceSet resourceSet = res.GetResourceSet(CultureInfo.CurrentCulture, true, true);
                    string result = resourceSet.GetString(colName);

                    return result;
                }
                catch (Exception)
                {
                }
                return null;
            }


            public static string GetResouceMessage(object culture, string colName)
            {
                try
                {
                    culture = culture ?? "vi-VN";

                    // Works like GetResouceValue, with the message prefix; a null culture is still
                    // replaced by "vi-VN".
                    string nameResource = "www.Resource.Message-" + culture.ToString().Trim();
                    var res = new ResourceManager(nameResource, System.Reflection.Assembly.GetExecutingAssembly());
                    ResourceSet resourceSet = res.GetResourceSet(CultureInfo.CurrentCulture, true, true);
                    string result = resourceSet.GetString(colName);

                    return result;
                }
                catch (Exception)
                {
                }
                return null;
            }

        }
  


    }
}
