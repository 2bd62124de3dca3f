using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Async;
using System.Web.Routing;

namespace www
{
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            RegisterRoutes(RouteTable.Routes);
            AuthConfig.RegisterAuth();
            // Mono has no ASP.NET SynchronizationContext: async actions finish on the request thread before the view is rendered.
            DependencyResolver.SetResolver(t => t == typeof(IAsyncActionInvoker) ? new RequestThreadActionInvoker() : null, t => Enumerable.Empty<object>());
        }

        /// <summary>
        /// Response.Redirect ends a page by aborting its thread. Where the page swallows that abort (LoginAdmin.Logon's catch),
        /// Mono can leave it pending on the pool thread, to strike whatever that thread runs next, such as the Task.Run work
        /// of another request, which is then lost. The request is over here, so a pending abort is cleared.
        /// </summary>
        protected void Application_EndRequest(object sender, EventArgs e)
        {
            if ((Thread.CurrentThread.ThreadState & ThreadState.AbortRequested) != 0) Thread.ResetAbort();
        }

        /// <summary>
        /// The first request of a session (public site or back office) sets the language from the browser like
        /// HomeController.GetCulture, because the back office reads Session["LanguageCode"] without setting it.
        /// </summary>
        protected void Session_Start(object sender, EventArgs e)
        {
            int languageCode = new www.Controllers.Utilities().GetLanguageCode();
            Session["LanguageCode"] = languageCode;
            Session["Culture"] = languageCode == (int)www.Controllers.LanguageCode.Chinese
                ? "zh-CN"
                : languageCode == (int)www.Controllers.LanguageCode.Vietnamese ? "vi-VN" : "en-US";
        }

        public static void RegisterRoutes(RouteCollection routes)
        {
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            routes.IgnoreRoute("Admin/{*pathInfo}");
            routes.MapRoute("HomeCatId", "Home/{action}/{cul}/{catId}/{id}/{tag}", new { controller = "Home" });
            routes.MapRoute("HomeId", "Home/{action}/{cul}/{id}/{tag}", new { controller = "Home" });
            routes.MapRoute("Default", "{controller}/{action}/{id}", new { controller = "Home", action = "Index", id = UrlParameter.Optional });
        }
    }

    /// <summary>
    /// Waits for the action (async ones too) to finish, then returns a completed IAsyncResult, so filters and the view run on the request thread.
    /// </summary>
    public class RequestThreadActionInvoker : AsyncControllerActionInvoker
    {
        protected override IAsyncResult BeginInvokeActionMethod(ControllerContext controllerContext, ActionDescriptor actionDescriptor, IDictionary<string, object> parameters, AsyncCallback callback, object state)
        {
            using (var done = new ManualResetEvent(false))
            {
                // Start the action on a thread of its own, outside the thread pool: a Task.Run in the action then goes to the pool's global queue.
                // Called from the request thread (a pool thread), the work goes to that thread's local queue, and can stay there for good while the thread waits.
                IAsyncResult inner = null;
                ExceptionDispatchInfo error = null;
                var context = HttpContext.Current;
                var starter = new Thread(() =>
                {
                    HttpContext.Current = context;
                    try { inner = base.BeginInvokeActionMethod(controllerContext, actionDescriptor, parameters, ar => done.Set(), null); }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                });
                starter.Start();
                starter.Join();
                if (error != null) error.Throw();
                done.WaitOne();
                var result = new CompletedResult(inner, state);
                if (callback != null) callback(result);
                return result;
            }
        }

        protected override ActionResult EndInvokeActionMethod(IAsyncResult asyncResult)
        {
            return base.EndInvokeActionMethod(((CompletedResult)asyncResult).Inner);
        }

        private class CompletedResult : IAsyncResult
        {
            public readonly IAsyncResult Inner;
            public CompletedResult(IAsyncResult inner, object state) { Inner = inner; AsyncState = state; }
            public object AsyncState { get; private set; }
            public WaitHandle AsyncWaitHandle { get { return Inner.AsyncWaitHandle; } }
            public bool CompletedSynchronously { get { return true; } }
            public bool IsCompleted { get { return true; } }
        }
    }
}
