/*
 * An empty MVC controller with no actions.
 */
using System.Web.Mvc;

namespace www.Controllers
{
    public class AdminController : Controller
    {
    }

}
