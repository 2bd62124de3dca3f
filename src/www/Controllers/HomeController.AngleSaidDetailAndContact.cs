/*
 * Serves the story detail page and the contact page, both read through the shared `_cache` under
 * the keys "News" and "Contact", with a 27-hour absolute expiry. On a cache miss the full list is
 * loaded through `_storyController` or `_contactController`, and an empty result is not cached.
 * The detail action counts a view both in the database and on the cached story object, then stores
 * the list again. The contact POST saves a new question and, when the contact list is already
 * cached, appends it so the GET action shows it without a reload. `GetCulture` and `GetInfoBasic`
 * run before any filtering that reads `Session["LanguageCode"]`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Net.Mail;
using Core.Contract.DataContract;
using System.Threading.Tasks;
using System.Web.Security;
using System.Data.SqlClient;
using System.Data;
using System.Transactions;
using System.Runtime.Caching;



namespace www.Controllers
{
    public partial class HomeController : Controller
    {
        //
        // GET: /Home/
        public async Task<ActionResult> AngleSaidDetail(string cul, long catId = 0, long id = 0)
        {

            // A missing id binds to 0 and redirects to Index before any culture setup, using
            // whatever culture the session already holds.
            if (id <= 0)
            {
                return RedirectToAction("Index", "Home", new { @cul = Session["Culture"] });
            }
            GetCulture(cul);
            GetInfoBasic();

            List<RelaxStoryDataContract> Data = (List<RelaxStoryDataContract>)_cache["News"];
            // On a miss every story is loaded; an empty list is returned but not cached, so the
            // next request queries again.
            if (Data == null)
            {
                Data = await Task.Run(() =>
                        {
                            return _storyController.GetStoryDataContracts().ToList();
                        });

                if (Data.Any())
                {
                    var cacheItemPolicy = new CacheItemPolicy();
                    cacheItemPolicy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(27);//27 h
                    _cache.Set("News", Data, cacheItemPolicy);
                }
            }
            // Related items come from the same category (active, in the session's language), newest id first, limited to
            // DefaultPageSize; with catId matching nothing the list is empty, not null.
            this.ViewBag.AngleSaidCategory = Data.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && p.CategoryId == catId).OrderByDescending(p => p.Id).Skip(0).Take(DefaultPageSize).ToList();
            //count view
            RelaxStoryDataContract story = Data.FirstOrDefault(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && p.Id == id);
            if (story != null)
            {
                // The cached list holds this same story object, so the in-memory count rises with
                // the database count without a reload.
                await Task.Run(() =>
                        {
                            // Count the view in the database
                            _storyController.UpdateView(story.Id);
                            story.View += 1;
                        });

                // Storing the list again restarts its 27-hour expiry from this request.
                _cache.Set("News", Data, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });

                // The share URL uses `cul` exactly as passed in the route, not the session
                // culture, and ends with the story's Tag.
                this.ViewBag.url = "http://www.site.example/Home/AngleSaidDetail/" + cul + "/" + story.CategoryId + "/" + story.Id + "/" + story.Tag;
                this.ViewBag.Image = "http://www.site.example/" + story.Image;
                this.ViewBag.Title = story.Name;
                this.ViewBag.Decription = story.Decription;
                this.ViewBag.Keyword = story.Keyword;
            }
            else
            {
                // When no active story in the session language has this id, the view gets a null
                // model and only a resource title.
                this.ViewBag.Title = Utility.GetResource.GetResouceValue(Session["Culture"], "lblAngleSaidTitle");
            }


            var model = await Task.Run(() =>
                {
                    return story;
                });

            return View(model);
        }
        public async Task<ActionResult> Contact(string cul)
        {
            IQueryable<RelaxContactDataContract> data = null;
            try
            {
                GetCulture(cul);
                GetInfoBasic();
                // A failure while loading is swallowed, so the page still renders, falling back to
                // an empty list below.
                if (_cache["Contact"] == null)
                {
                    data = await Task.Run(() =>
                      {
                          return _contactController.GetContactDataContracts();
                      });
                    if (data.Any())
                    {
                        var cacheItemPolicy = new CacheItemPolicy();
                        cacheItemPolicy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(27);//27 h
                        _cache.Set("Contact", data.ToList(), cacheItemPolicy);
                    }
                }

            }
            catch (Exception)
            {

            }
            // The list is null here when loading failed or returned nothing; the empty list then
            // makes the model null.
            List<RelaxContactDataContract> contacts = (List<RelaxContactDataContract>)_cache["Contact"];
            if (contacts == null)
            {
                contacts = new List<RelaxContactDataContract>();
            }
            var model = await Task.Run(() =>
              {
                  // Only the first active entry of the Info type is shown, even if several exist.
                  return contacts.FirstOrDefault(p => p.Type == (int)Core.Contract.Enum.EnumRelaxContactType.Info && p.Active == (int)Core.Contract.Enum.EnumRelaxMenu.Active);

              });
            return View(model);
        }

        [HttpPost]
        public async Task<ActionResult> Contact(FormCollection collection)
        {
            try
            {
                string name = collection["txtName"];
                string company = collection["txtCompany"];
                string address = collection["txtAddress"];
                string tel = collection["txtTel"];
                string email = collection["txtEmail"];
                string detail = collection["txtDetail"];
                // All six fields are required; an empty one redirects to the GET action with the
                // message passed through TempData.
                if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(company) || string.IsNullOrEmpty(address) || string.IsNullOrEmpty(tel) || string.IsNullOrEmpty(email) || string.IsNullOrEmpty(detail))
                {
                    TempData["Message"] = Utility.GetResource.GetResouceValue(Session["Culture"], "lblMessageContact");
                    return RedirectToAction("Contact");
                }
                int sTel=0;
                // The phone must parse as an int, so "0987654321" passes as 987654321, while "+84
                // 987" or "12345678901", which is above int.MaxValue, is rejected.
                if (!int.TryParse(tel, out sTel))
                {
                    TempData["Message"] = Utility.GetResource.GetResouceValue(Session["Culture"], "lblMessageContact");
                    return RedirectToAction("Contact");
                }
                await Task.Run(() =>
               {
                   // A new entry starts inactive and unanswered as a Question; only Detail is
                   // HTML-encoded, and the other fields are stored as typed.
                   var contact = new RelaxContactDataContract()
                   {
                       Name = name,
                       Company = company,
                       Address = address,
                       Tel = tel,
                       Active = 0,
                       Date = DateTime.Now,
                       Detail = HttpUtility.HtmlEncode(detail),
                       Email = email,
                       Type = (int)Core.Contract.Enum.EnumRelaxContactType.Question,
                       IsAnswer = 0
                   };
                   long id = _contactController.Add(contact);
                   // An id of 0 or less means nothing was added, so no success message is set and
                   // the redirect still happens.
                   if (id > 0)
                   {

                       //Viết thông báo
                       TempData["Message"] = Utility.GetResource.GetResouceValue(Session["Culture"], "lblSendInfo");
                       // If the list is not in the cache yet, let Contact load the whole list from the database.
                       List<RelaxContactDataContract> data = (List<RelaxContactDataContract>)_cache["Contact"];
                       if (data == null)
                       {
                           return;
                       }
                       // The database id is set first so that the cached copy matches the stored
                       // row.
                       contact.Id = id;
                       data.Add(contact);
                       _cache.Set("Contact", data, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                   }

               });

                return RedirectToAction("Contact");
            }
            catch
            {
                // Any exception, including one from the save, redirects without a message.
                return RedirectToAction("Contact");
            }
        }

    }
}
