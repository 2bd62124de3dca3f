/*
 * An MVC controller with no actions, holding only the default memory cache.
 */
using System.Web.Mvc;
using System.Runtime.Caching;

namespace www.Controllers
{
    public class GrandRoleController : Controller
    {
        private readonly ObjectCache _cache = MemoryCache.Default;
    }
}
