/*
 * An MVC controller with no actions; it only holds the default memory cache.
 */
using System.Web.Mvc;
using System.Runtime.Caching;
using System.Data.SqlClient;

namespace www.Controllers
{
    public class MenuControllers : Controller
    {
        private readonly ObjectCache _cache = MemoryCache.Default;
    }
}
