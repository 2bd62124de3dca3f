/*
 * Reads and appends url entries in the site's sitemap.xml file, whose path is resolved through the
 * current HTTP request.
 */
using System.Linq;
using System.Web;
using System.Xml.Linq;
using System.Collections.Generic;

namespace www.Controllers
{
    public class XMLClass
    {
        private const string _path = "~/sitemap.xml";

        /// <summary>
        /// Loads the whole file, appends a url element with loc and changefreq at the end of the
        /// root, then saves the file back. It needs an active HttpContext.
        /// </summary>
        public void WriteUrl(string loc, string date, string changefreq, string priority)
        {
            XElement xdocument = XElement.Load(HttpContext.Current.Request.MapPath(_path));
            xdocument.Add(
                new XElement("url",
                    new XElement("loc", new XText(loc)),
                    new XElement("changefreq", new XText(changefreq))
                ));
            xdocument.Save(HttpContext.Current.Request.MapPath(_path));
        }

        /// <summary>
        /// Returns only the direct url children of the root element; nested elements are not
        /// searched.
        /// </summary>
        public IEnumerable<XElement> ReadUrl()
        {
            XElement xdocument = XElement.Load(HttpContext.Current.Request.MapPath(_path));

            IEnumerable<XElement> pages = xdocument.Elements("url")
                       .Select(page => page);

            return pages;
        }
    }
}
