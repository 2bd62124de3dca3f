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
            // Mono không có SynchronizationContext của ASP.NET: action async chạy xong trên luồng request rồi mới render view.
            DependencyResolver.SetResolver(t => t == typeof(IAsyncActionInvoker) ? new RequestThreadActionInvoker() : null, t => Enumerable.Empty<object>());
        }

        /// <summary>
        /// Yêu cầu đầu tiên của một phiên (trang công khai hay trang quản trị) đặt ngôn ngữ theo trình duyệt như
        /// HomeController.GetCulture, vì trang quản trị đọc Session["LanguageCode"] mà không tự đặt.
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
    /// Chờ action (kể cả async) chạy xong rồi trả về IAsyncResult đã hoàn tất, để filter và view chạy trên luồng request.
    /// </summary>
    public class RequestThreadActionInvoker : AsyncControllerActionInvoker
    {
        protected override IAsyncResult BeginInvokeActionMethod(ControllerContext controllerContext, ActionDescriptor actionDescriptor, IDictionary<string, object> parameters, AsyncCallback callback, object state)
        {
            using (var done = new ManualResetEvent(false))
            {
                // Bắt đầu action trên một luồng riêng, không thuộc thread pool: Task.Run trong action vào hàng đợi chung của pool.
                // Gọi từ luồng request (một luồng của pool) thì việc vào hàng đợi riêng của luồng đó, và có lúc nằm đó mãi khi luồng này chờ.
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
