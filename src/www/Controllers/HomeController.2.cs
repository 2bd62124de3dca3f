using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using System.Threading.Tasks;
using System.Data.SqlClient;
using System.Linq.Expressions;
using AjaxControlToolkit;
using FredCK.FCKeditorV2;
namespace www.Controllers
{
    /// <summary>
    /// Every action returns View() with no view name, so MVC picks the view matching the action
    /// name; renaming an action means renaming its view file too.
    /// </summary>
    public partial class HomeController : Controller
    {
        /// <summary>
        /// The page parameter is a non-nullable int with no default, so a request that leaves it
        /// out fails parameter binding before this body runs.
        /// </summary>
        public async Task<ActionResult> GetPhotoDataContract(int page)
        {
            
            return View();
        }
        public async Task<ActionResult> GetPhotoSexyDataContract(int page)
        {
            
           
            return View();
        }
        public async Task<ActionResult> News(string cul = null)
        {
            return View();
        }
        public async Task<ActionResult> GetNewsDataContract(int page)
        {
            
            
            return View();
        }
     
        public async Task<ActionResult> HotNews(string cul = null)
        {
            return View();
        }
        public async Task<ActionResult> GetHotNewsDataContract(int page)
        {

            
            return View();
        }
        public async Task<ActionResult> TechnologyNews(string cul = null)
        {
            return View();
        }
        public async Task<ActionResult> GetTechnologyNewsDataContract(int page)
        {
            
            
            return View();
        }
    
        #region News
       
        /// <summary>
        /// Zero is the default for catId and id when the request leaves them out, so the view
        /// cannot tell a missing value from an explicit zero.
        /// </summary>
        public async Task<ActionResult> NewsDetail(string cul, long catId = 0, long id = 0)
        {
            return View();
        }
       
        #endregion

      
        public async Task<ActionResult> Photo(string cul = null)
        {

            
            return View();
        }
        public async Task<ActionResult> PhotoComic(string cul = null)
        {

           
            return View();
        }
        public async Task<ActionResult> PhotoSexy(string cul)
        {

         
            return View();
        }
        /// <summary>
        /// Here cul is optional along with id and index, unlike VideoDetail, so a plain request
        /// with no parameters still binds.
        /// </summary>
        public async Task<ActionResult> PhotoDetail(string cul = null, long id = 0, int index = 0)
        {


            return View();
        }
        /// <summary>
        /// The id parameter is a long with no default, so a request without it fails binding,
        /// unlike the detail actions where id defaults to zero.
        /// </summary>
        public async Task<ActionResult> Back(string cul, long id)
        {


            return View();
        }
        /// <summary>
        /// Same binding rule as Back: id must be present and parse as a long.
        /// </summary>
        public async Task<ActionResult> Next(string cul, long id)
        {
           
            return View();
        }
        /// <summary>
        /// The keySearch string binds to null when absent or empty, so the view must handle a null
        /// search term.
        /// </summary>
        public async Task<ActionResult> ListPhoto(string cul, string keySearch)
        {
            return View();
        }
      
        public async Task<ActionResult> Video(string cul = null)
        {
            
            return View();
        }
        /// <summary>
        /// The spelling "Videoo" is part of the action name and therefore part of the route, so
        /// callers must use it exactly.
        /// </summary>
        public async Task<ActionResult> GetVideooDataContract(int page)
        {
           
            return View();
        }
        #region Video
        public async Task<ActionResult> VideoDetail(string cul, long id = 0, int index = 0)
        {
            return View();
        }
        /// <summary>
        /// Like Back, this needs an explicit id because long has no default here.
        /// </summary>
        public async Task<ActionResult> VideoBack(string cul, long id)
        {
            return View();
        }
        public async Task<ActionResult> VideoNext(string cul, long id)
        {
           
            return View();
        }
        /// <summary>
        /// Same null rule for keySearch as ListPhoto.
        /// </summary>
        public async Task<ActionResult> ListVideo(string cul, string keySearch)
        {
          
            return View();
        }
        #endregion
        #region Story
        // Các trang truyện nằm ở HomeController.17-.24; các trang cuộn dưới đây trả trang tiếp theo của từng loại.
        public async Task<ActionResult> GetStoryComicDataContract(int page)
        {
            return await StoryComicPartial(page);
        }

        public async Task<ActionResult> GetStoryLoveDataContract(int page)
        {
            return await StoryLovePartial(page);
        }

        public async Task<ActionResult> GetStoryShortDataContract(int page)
        {
            return await StoryShortPartial(page);
        }

        public async Task<ActionResult> GetStoryVovaDataContract(int page)
        {
            return await StoryVovaAndGhostPartial(page);
        }
        #endregion
        

        public async Task<ActionResult> AngleSaid(string cul = null)
        {
           
            return View();
        }
        public async Task<ActionResult> AngleSaidLove(string cul = null)
        {

            return View();
        }
        public async Task<ActionResult> GetAngleSaidLoveDataContract(int page)
        {
            return View();
        }
        public async Task<ActionResult> AngleSaidFamily(string cul = null)
        {

         
            return View();
        }
        public async Task<ActionResult> GetAngleSaidFamilyDataContract(int page)
        {


            return View();
        }
        public async Task<ActionResult> AngleSaidWorkplace(string cul = null)
        {
           
            return View();
        }
        public async Task<ActionResult> GetAngleSaidWorkplaceDataContract(int page)
        {


            return View();
        }
       
    }
}
