/*
 * Searches the cached "News" stories for a phrase in the visitor's language and renders the List
 * view with two lists of up to 30 stories each. Matches from the cache go to ViewBag.StorySearch,
 * narrowed again by the posted "orderby" field. The view model is a second list ordered by Id,
 * View count or Priority, depending on the age of the posted date range. The culture and
 * basic-info helpers run before any session value is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Core.Contract.DataContract;

using System.Threading.Tasks;


namespace www.Controllers
{
    public partial class HomeController : Controller
    {
		/// <summary>
		/// Action for the story search page (url List); any exception in the body is swallowed and the view is
		/// rendered with no model.
		/// </summary>
		public async Task<ActionResult> List(string cul,string keySearch)
		{
            try
			{
				// These run before the filters below, which read Session["LanguageCode"] and
				// Session["Culture"].
				GetCulture(cul);
				GetInfoBasic();

				// A missing cache entry becomes an empty list, so every query below yields empty
				// lists instead of failing on null.
				List<RelaxStoryDataContract> lstCache = (List<RelaxStoryDataContract>)_cache["News"];
				if (lstCache == null)
				{
					lstCache = new List<RelaxStoryDataContract>();
				}

				// The phrase (from the form or the URL) is compared ignoring case; an empty one matches every story
				keySearch = (keySearch ?? string.Empty).Trim().ToUpper();
				// Approved stories in the visitor's language with the phrase in the name, description, content or keywords
				List<RelaxStoryDataContract> lst = lstCache.Where(o => o.Active == 1 && o.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && (o.Name + " " + o.Decription + " " + o.Detail + " " + o.Keyword).ToUpper().Contains(keySearch)).OrderByDescending(o => o.Id).Skip(0).Take(100).ToList();

				// Default view list of up to 30 matches, newest Id first; a recognised orderby
				// value below replaces it.
				ViewBag.StorySearch = lstCache.Where(o => lst.Contains(o)).OrderByDescending(o => o.Id).Skip(0).Take(30).ToList();

				// The link carries the upper-cased phrase, so cul "en" with phrase "cat" gives
				// .../List/en/CAT.
				ViewBag.url = "http://stories.example/Home/List/" + cul + "/" + keySearch;
				ViewBag.Title = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryTitle");
				ViewBag.Decription = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryDecription");
				ViewBag.Keyword = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryKeyword");


				// The ordering work runs on a pool thread and its returned list becomes the view
				// model; ViewBag.StorySearch assigned inside it is what the view sees.
				var obj = await Task.Run(() =>
				{

					string[] key;
					double times = 0;
					int orderByType = 1;

					// In date mode key holds the from and to bounds as yyyy-MM-dd strings, with an
					// empty dateFrom widened to 1960-01-01 and an empty dateTo set to today.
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
							// Worked number: a dateFrom 45 days before today gives times 45, so
							// orderByType becomes 2.
							times = (DateTime.Today - Convert.ToDateTime(Request.Form["dateFrom"])).TotalDays;
							// Under 30 days sorts by newest, under 90 by fewest views,
							// otherwise by highest priority.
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

						// The chosen bounds are kept in session.
						Session["dateFrom"] = key[0];
						Session["dateTo"] = key[1];
					}
					else
					{

						// Otherwise key holds the space-separated words of the posted phrase, or
						// null when it is blank; key is read only in the dateStory case.
						key = (Request.Form["keySearch"] ?? string.Empty).Trim() != "" ? Request.Form["keySearch"].Trim().Split(new char[1] { ' ' }, StringSplitOptions.RemoveEmptyEntries) : null;
					}

					// Each case keeps only tagged stories from lst, which already matched the
					// phrase; an unknown or absent orderby leaves the default list from above.
					switch (Request.Form["orderby"])
					{
						case "time":
							ViewBag.StorySearch = lst.Where(o => o.Tag != null
								&& (o.Name + " " + o.Decription + " " + o.Detail + " " + o.Keyword).ToUpper().Contains(keySearch)
								 ).OrderByDescending(o => o.Id).Skip(0).Take(30).ToList();
							break;
						case "Title":
							ViewBag.StorySearch = lst.Where(o => o.Tag != null && (o.Name ?? string.Empty).ToUpper().Contains(keySearch)).OrderByDescending(o => o.Id).Skip(0).Take(30).ToList();
							break;
						case "Contents":
							ViewBag.StorySearch = lst.Where(o => o.Tag != null
								&& (o.Detail ?? string.Empty).ToUpper().Contains(keySearch)
								 ).OrderByDescending(o => o.Id).Skip(0).Take(30).ToList();
							break;
						case "Decription":
							ViewBag.StorySearch = lst.Where(o => o.Tag != null && (o.Decription ?? string.Empty).ToUpper().Contains(keySearch)).OrderByDescending(o => o.Id).Skip(0).Take(30).ToList();
							break;
						case "Keyword":
							ViewBag.StorySearch = lst.Where(o => o.Tag != null && (o.Keyword ?? string.Empty).ToUpper().Contains(keySearch)).OrderByDescending(o => o.Id).Skip(0).Take(30).ToList();
							break;
						case "url":
							ViewBag.StorySearch = lst.Where(o => o.Tag != null && o.Tag.ToUpper().Contains(keySearch)).OrderByDescending(o => o.Id).Skip(0).Take(30).ToList();
							break;
						case "dateStory":
							List<RelaxStoryDataContract> lstStory = lst.Where(o => o.Tag != null && o.Date >= Convert.ToDateTime(key[0]) && o.Date < Convert.ToDateTime(key[1]).AddDays(1)).OrderByDescending(o => o.Id).Skip(0).Take(30).ToList(); ;
							// A date range (last day included) with no story leaves the list empty
							ViewBag.StorySearch = lstStory;
							// A non-empty date result forces newest-first ordering for the model,
							// overriding the choice made from the range age.
							if (lstStory.Count != 0)
							{ orderByType = 1; }
							break;
					}

					List<RelaxStoryDataContract> lstNews;
					// The model list holds up to 30 tagged matches: 1 orders by Id descending, 2
					// by View ascending, 3 by Priority descending.
					if (orderByType == 1)
					{
						lstNews = lst.Where(o => o.Tag != null).OrderByDescending(o => o.Id).Skip(0).Take(30).ToList();
					}
					else if (orderByType == 2)
					{
						lstNews = lst.Where(o => o.Tag != null).OrderBy(o => o.View).Skip(0).Take(30).ToList();
					}
					else
					{
						lstNews = lst.Where(o => o.Tag != null).OrderByDescending(o => o.Priority).Skip(0).Take(30).ToList();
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
