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
            // Next page of comic photos (category 6)
            return await ImgComicPartial(page);
        }
        public async Task<ActionResult> GetPhotoSexyDataContract(int page)
        {
            // Next page of sexy photos (category 7)
            return await ImgComicSexyPartial(page);
        }
        public async Task<ActionResult> GetNewsDataContract(int page)
        {
            // Next page of all news
            return await AjaxNewsList(page);
        }
     
        public async Task<ActionResult> GetHotNewsDataContract(int page)
        {
            // Next page of hot news
            return await _AjaxList(page);
        }
        public async Task<ActionResult> GetTechnologyNewsDataContract(int page)
        {
            
            
            return View();
        }
    
        #region News
       
       
        #endregion

      
      
        /// <summary>
        /// The spelling "Videoo" is part of the action name and therefore part of the route, so
        /// callers must use it exactly.
        /// </summary>
        public async Task<ActionResult> GetVideooDataContract(int page)
        {
            // Next page of videos
            return await VideoPartial(page);
        }
        #region Video
        #endregion
        #region Story
        // The story pages are in HomeController.Story*.cs; the scrolling actions below return the next page of each kind.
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
        

        // The "angle said" pages are in HomeController.AngleSaid*.cs; the scrolling actions below return the next page of each kind.
        public async Task<ActionResult> GetAngleSaidLoveDataContract(int page)
        {
            return await AngleSaidLovePartial(page);
        }
        public async Task<ActionResult> GetAngleSaidFamilyDataContract(int page)
        {
            return await PartialBox4(page);
        }
        public async Task<ActionResult> GetAngleSaidWorkplaceDataContract(int page)
        {
            return await AngleSaidWorkplacePartial(page);
        }
       
    }
}
