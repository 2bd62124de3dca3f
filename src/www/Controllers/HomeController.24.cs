using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Core.Contract.DataContract;
using Core.Contract.ENUM;

using System.Threading.Tasks;


namespace www.Controllers
{
    public partial class HomeController : Controller
    {
		/// <summary>
		/// Action for the story search page; any exception in the body is swallowed and the view is
		/// rendered with no model.
		/// </summary>
		public async Task<ActionResult> Story(string cul,string keySearch)
		{
            try
			{
				GetCulture(cul);
				GetInfoBasic();

				List<RelaxStoryDataContract> lstCache = (List<RelaxStoryDataContract>)_cache["News"];
				if (lstCache == null)
				{
					lstCache = new List<RelaxStoryDataContract>();
				}

				// keySearch is compared as given against upper-cased text, so it only matches when
				// it is itself upper case; a null keySearch makes Contains throw.
				List<RelaxStoryDataContract> lst = lstCache.Where(o => o.WAIT_ALL.ToUpper().Contains(keySearch)).OrderByDescending(o => o.Id).Skip(0).Take(100).ToList();

				// lst is already a subset of lstCache in the same order, so this is the first 30
				// of lst.
				ViewBag.StorySearch = lstCache.Where(o => lst.Contains(o)).OrderByDescending(o => o.Id).Skip(0).Take(30).ToList();

				ViewBag.url = "http://stories.example/Home/List/" + cul + "/" + keySearch;
				ViewBag.Title = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryTitle");
				ViewBag.Decription = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryDecription");
				ViewBag.Keyword = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryKeyword");


				var obj = await Task.Run(() =>
				{

					// Jump target for the date search retry; the whole form is re-read on each
					// pass.
					Process:

					string[] key;
					double times = 0;
					int orderByType = 1;

					if (Request.Form["typeKey"] == "dateStory")
					{
						key = new string[2];
						if (Request.Form["dateFrom"] == "")
						{
							key[0] = "1960-01-01";
						}
						else
						{
							key[0] = Convert.ToDateTime(Request.Form["dateFrom"]).ToString("yyyy-MM-dd");
							// Days between the start date and today, e.g. a start 45 days ago
							// gives 45 and order type 2.
							times = (DateTime.Today - Convert.ToDateTime(key[0])).TotalDays;
						}

						if (Request.Form["dateTo"] == "")
						{
							key[1] = DateTime.Now.ToString("yyyy-MM-dd");
						}
						else
						{
							key[1] = Convert.ToDateTime(Request.Form["dateTo"]).ToString("yyyy-MM-dd");
						}

						if (Request.Form["dateFrom"] != "")
						{
							times = (DateTime.Today - Convert.ToDateTime(Request.Form["dateFrom"])).TotalDays;
							// Under 30 days sorts by newest, under 90 by lowest ExposureRate,
							// otherwise by highest LikeRate.
							if (times < 30)
							{
								orderByType = 1;
							}
							else if (times < 90)
							{
								orderByType = 2;
							}
							else
							{
								orderByType = 3;
							}
						}

						Session["dateFrom"] = key[0];
						Session["dateTo"] = key[1];
					}
					else
					{

						// Splits the search phrase on spaces, dropping empty pieces; a blank
						// phrase leaves key null.
						key = Request.Form["keySearch"].Trim() != "" ? Request.Form["keySearch"].Trim().Split(new char[1] { ' ' }, StringSplitOptions.RemoveEmptyEntries) : null;
					}

					switch (Request.Form["orderby"])
					{
						case "time":
							ViewBag.StorySearch = lst.Where(o => o.URL != null
								&& o.WAIT_ALL.ToUpper().Contains(keySearch)
								 ).OrderByDescending(o => o.Id).Skip(0).Take(30).ToList();
							break;
						case "Title":
							ViewBag.StorySearch = lst.Where(o => o.URL != null && o.WAIT_TITLE.ToUpper().Contains(keySearch)).OrderByDescending(o => o.Id).Skip(0).Take(30).ToList();
							break;
						case "Contents":
							ViewBag.StorySearch = lst.Where(o => o.URL != null
								&& o.WAIT_CONTENT.ToUpper().Contains(keySearch)
								 ).OrderByDescending(o => o.Id).Skip(0).Take(30).ToList();
							break;
						case "Decription":
							ViewBag.StorySearch = lst.Where(o => o.URL != null && o.WAIT_DES.ToUpper().Contains(keySearch)).OrderByDescending(o => o.Id).Skip(0).Take(30).ToList();
							break;
						case "Keyword":
							ViewBag.StorySearch = lst.Where(o => o.URL != null && o.KEYWORD_ID.ToUpper().Contains(keySearch)).OrderByDescending(o => o.Id).Skip(0).Take(30).ToList();
							break;
						case "url":
							ViewBag.StorySearch = lst.Where(o => o.URL != null && o.URL.ToUpper().Contains(keySearch)).OrderByDescending(o => o.Id).Skip(0).Take(30).ToList();
							break;
						case "dateStory":
							List<RelaxStoryDataContract> lstStory = lst.Where(o => o.URL != null && o.Date.Value >= Convert.ToDateTime(key[0]) && o.Date.Value <= Convert.ToDateTime(key[1])).OrderByDescending(o => o.Id).Skip(0).Take(30).ToList(); ;
							ViewBag.StorySearch = lstStory;
							if (lstStory.Count == 0)
							{
								// Clamps the widening step to 30..89 days, e.g. 120 becomes 89 and
								// 10 becomes 30.
								times = (times > 89 ? 89 : times);
								times = (times < 30 ? 30 : times);
								// The stored start date is moved back and the block re-run; the
								// filter reads key from the form, not from Session.
								times = (Convert.ToDateTime(Session["dateFrom"]) - DateTime.Today).TotalDays < 6 ? (Convert.ToDateTime(Session["dateFrom"]) - DateTime.Today).TotalDays : times;
								Session["dateFrom"] = DateTime.Today.AddDays(times * -1).ToString("yyyy-MM-dd");
								goto Process;
							}
							else { orderByType = 1; }
							break;
					}

					List<RelaxStoryDataContract> lstNews;
					// The model always comes from this ordering; ViewBag.StorySearch only holds
					// the field-filtered list.
					if (orderByType == 1)
					{
						lstNews = lst.Where(o => o.URL != null).OrderByDescending(o => o.Id).Skip(0).Take(30).ToList();
					}
					else if (orderByType == 2)
					{
						lstNews = lst.Where(o => o.URL != null).OrderBy(o => o.ExposureRate).Skip(0).Take(30).ToList();
					}
					else
					{
						lstNews = lst.Where(o => o.URL != null).OrderByDescending(o => o.LikeRate).Skip(0).Take(30).ToList();
					}

					return lstNews;
				});

				return View(obj);
			}
			catch (Exception) { }

			return View();
		}

    }
}
