using System.Data.SqlClient;
using System.Transactions;
using System.Web;
using System.Web.Mvc;
using System.Runtime.Caching;

namespace www.Controllers
{
    /// <summary>
    /// Holds a cache reference but no actions.
    /// </summary>
    public class TypeController : Controller
    {
        private readonly ObjectCache _cache = MemoryCache.Default;
    }
   
}
