/*
 * An empty MVC controller with no actions or fields.
 */
using System.Web.Mvc;
using System.Runtime.Caching;
using System.Data.SqlClient;

namespace www.Controllers
{
    public class StoryControllers : Controller
    {
    }
}
