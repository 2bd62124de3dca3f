/*
 * Supplies HomeController with helpers for listing and filtering content. Getters pull every
 * story, photo or video from the _storyController, _photoController or _videoController field and
 * materialize the result with ToList. Predicates keep items whose Active is 1, whose Languagecode
 * matches the session's "LanguageCode", and, for many of them, whose CategoryId is one of the
 * listed numbers. Id selectors return each item's Id as a long. The only shared input is that
 * session value, which each language-aware predicate reads and converts again on every call; none
 * of the helpers sorts, limits or caches, so they can be called in any order.
 */
using Core.Contract.DataContract;
using www.Core.Contract.DataContract;
using www.Core.Contract.ServiceContract;
using System;
using System.Linq;
using System.Web.Mvc;
using www.Controllerss;

namespace www.Controllers
{
    public partial class HomeController : Controller
    {
        /// <summary>
        /// Keeps an advertise item only when Active is exactly 1 and its Languagecode equals the
        /// session language; any other Active value, such as 0 or 2, rejects it.
        /// </summary>
        bool IsActiveAdvertise(RelaxAdvertiseDataContract p)
        {
            // && short-circuits, so the session is read and converted only for items whose Active
            // is 1. Convert.ToInt32 turns a missing (null) session entry into 0, so then only
            // items with Languagecode 0 match, while a non-numeric string throws FormatException.
            // Example: Active 1, Languagecode 2, session "2" gives true; session "3" gives false.
            return p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]);
        }

        /// <summary>
        /// Calls the story service on every call and copies the result into a new List, so adding
        /// or removing entries in the returned list does not alter the source; nothing is cached
        /// between calls. A null sequence from the service makes ToList throw
        /// ArgumentNullException.
        /// </summary>
        System.Collections.Generic.List<RelaxStoryDataContract> GetStoryList1()
        {
            return _storyController.GetStoryDataContracts().ToList();
        }

        /// <summary>
        /// Same active and language test as for advertises, plus CategoryId must be 11 or 13; an
        /// active story in the session language but in category 12 fails.
        /// </summary>
        bool IsActiveStoryInCategory11Or13(RelaxStoryDataContract p)
        {
            return p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && (p.CategoryId == 11 || p.CategoryId == 13);
        }

        /// <summary>
        /// Returns the story's Id as a long, matching the Func&lt;RelaxStoryDataContract, long&gt;
        /// shape that LINQ key selectors such as OrderBy take.
        /// </summary>
        static long StoryId1(RelaxStoryDataContract o)
        {
            return o.Id;
        }

        /// <summary>
        /// Like the story getter, fetches every photo on each call and materializes it with ToList;
        /// filtering is left to the predicates.
        /// </summary>
        System.Collections.Generic.List<RelaxPhotoDataContract> GetPhotoList1()
        {
            return _photoController.GetPhotoDataContracts().ToList();
        }

        /// <summary>
        /// The category is tested before the language here, so a photo outside category 6 is
        /// rejected without reading the session.
        /// </summary>
        bool IsActivePhotoInCategory6(RelaxPhotoDataContract p)
        {
            return p.Active == 1 && p.CategoryId == 6 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]);
        }

        static long PhotoId1(RelaxPhotoDataContract o)
        {
            return o.Id;
        }

        System.Collections.Generic.List<RelaxStoryDataContract> GetStoryList2()
        {
            return _storyController.GetStoryDataContracts().ToList();
        }

        /// <summary>
        /// Accepts categories 13 and 14 only; an active, same-language story in category 11 fails.
        /// </summary>
        bool IsActiveStoryInCategory13Or14(RelaxStoryDataContract p)
        {
            return p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && (p.CategoryId == 13 || p.CategoryId == 14);
        }

        static long StoryId2(RelaxStoryDataContract o)
        {
            return o.Id;
        }

        System.Collections.Generic.List<RelaxPhotoDataContract> GetPhotoList2()
        {
            return _photoController.GetPhotoDataContracts().ToList();
        }

        /// <summary>
        /// The nested ifs behave as an &amp;&amp; chain in this order: active, then category 6 or
        /// 7, then language.
        /// </summary>
        bool IsActivePhotoInCategory6Or7(RelaxPhotoDataContract p)
        {
            if (p.Active == 1)
                if (p.CategoryId == 6 || p.CategoryId == 7)
                    return p.Languagecode == Convert.ToInt32(Session["LanguageCode"]);
            // Reached when Active is not 1 or the category is neither 6 nor 7; the session is not
            // read on this path. Example: Active 1, CategoryId 8 returns false.
            return false;
        }

        static long PhotoId2(RelaxPhotoDataContract o)
        {
            return o.Id;
        }

        System.Collections.Generic.List<RelaxStoryDataContract> GetStoryList3()
        {
            return _storyController.GetStoryDataContracts().ToList();
        }

        System.Collections.Generic.List<RelaxPhotoDataContract> GetPhotoList3()
        {
            return _photoController.GetPhotoDataContracts().ToList();
        }

        /// <summary>
        /// Same test and order as IsActivePhotoInCategory6Or7: Active 1, category 6 or 7, then the
        /// session language.
        /// </summary>
        bool IsActivePhotoInCategory6Or7Second(RelaxPhotoDataContract p)
        {
            if (p.Active == 1)
                if (p.CategoryId == 6 || p.CategoryId == 7)
                    return p.Languagecode == Convert.ToInt32(Session["LanguageCode"]);
            return false;
        }

        static long PhotoId3(RelaxPhotoDataContract o)
        {
            return o.Id;
        }

        System.Collections.Generic.List<RelaxStoryDataContract> GetStoryList4()
        {
            return _storyController.GetStoryDataContracts().ToList();
        }

        /// <summary>
        /// Each story getter calls the service again, so two calls in one request give two separate
        /// lists.
        /// </summary>
        System.Collections.Generic.List<RelaxStoryDataContract> GetStoryList5()
        {
            return _storyController.GetStoryDataContracts().ToList();
        }

        static long StoryId3(RelaxStoryDataContract o)
        {
            return o.Id;
        }

        System.Collections.Generic.List<RelaxPhotoDataContract> GetPhotoList4()
        {
            return _photoController.GetPhotoDataContracts().ToList();
        }

        /// <summary>
        /// Tests only activity and language, with no category; any active photo in the session
        /// language passes.
        /// </summary>
        bool IsActivePhoto1(RelaxPhotoDataContract p)
        {
            return p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]);
        }

        static long PhotoId4(RelaxPhotoDataContract o)
        {
            return o.Id;
        }

        /// <summary>
        /// Checks CategoryId alone; Active and Languagecode are not examined, so an inactive photo
        /// in category 7 still returns true. Being static, it does not touch the session.
        /// </summary>
        static bool IsPhotoCategory7(RelaxPhotoDataContract p)
        {
            return p.CategoryId == 7;
        }

        System.Collections.Generic.List<RelaxPhotoDataContract> GetPhotoList5()
        {
            return _photoController.GetPhotoDataContracts().ToList();
        }

        bool IsActivePhoto2(RelaxPhotoDataContract p)
        {
            return p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]);
        }

        static long PhotoId5(RelaxPhotoDataContract o)
        {
            return o.Id;
        }

        static bool IsPhotoCategory7Second(RelaxPhotoDataContract p)
        {
            return p.CategoryId == 7;
        }

        System.Collections.Generic.List<RelaxPhotoDataContract> GetPhotoList6()
        {
            return _photoController.GetPhotoDataContracts().ToList();
        }

        bool IsActivePhoto3(RelaxPhotoDataContract p)
        {
            return p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]);
        }

        static long PhotoId6(RelaxPhotoDataContract o)
        {
            return o.Id;
        }

        /// <summary>
        /// Category-only test for 6, again without activity or language checks.
        /// </summary>
        static bool IsPhotoCategory6(RelaxPhotoDataContract p)
        {
            return p.CategoryId == 6;
        }

        System.Collections.Generic.List<RelaxPhotoDataContract> GetPhotoList7()
        {
            return _photoController.GetPhotoDataContracts().ToList();
        }

        /// <summary>
        /// Photo predicates from here to IsActivePhoto7 all apply the same active-and-language test
        /// with no category.
        /// </summary>
        bool IsActivePhoto4(RelaxPhotoDataContract p)
        {
            return p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]);
        }

        static long PhotoId7(RelaxPhotoDataContract o)
        {
            return o.Id;
        }

        System.Collections.Generic.List<RelaxPhotoDataContract> GetPhotoList8()
        {
            return _photoController.GetPhotoDataContracts().ToList();
        }

        bool IsActivePhoto5(RelaxPhotoDataContract p)
        {
            return p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]);
        }

        static long PhotoId8(RelaxPhotoDataContract o)
        {
            return o.Id;
        }

        System.Collections.Generic.List<RelaxPhotoDataContract> GetPhotoList9()
        {
            return _photoController.GetPhotoDataContracts().ToList();
        }

        bool IsActivePhoto6(RelaxPhotoDataContract p)
        {
            return p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]);
        }

        static long PhotoId9(RelaxPhotoDataContract o)
        {
            return o.Id;
        }

        bool IsActivePhoto7(RelaxPhotoDataContract p)
        {
            return p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]);
        }

        /// <summary>
        /// Returns the photo Id as a long, the same result as every other PhotoId selector.
        /// </summary>
        static long PhotoId10(RelaxPhotoDataContract o)
        {
            return o.Id;
        }

        static long PhotoId11(RelaxPhotoDataContract o)
        {
            return o.Id;
        }

        /// <summary>
        /// Adds a non-null Image to the active, language and category 6-or-7 test; the image check
        /// runs before the category check, and only a null Image is excluded here. Example: active,
        /// same language, Image null, category 6 returns false.
        /// </summary>
        bool IsActivePhotoWithImage1(RelaxPhotoDataContract p)
        {
            return p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && p.Image != null && (p.CategoryId == 6 || p.CategoryId == 7);
        }

        static long PhotoId12(RelaxPhotoDataContract o)
        {
            return o.Id;
        }

        /// <summary>
        /// Fetches all videos from _videoController on each call and returns them as a new List.
        /// </summary>
        System.Collections.Generic.List<RelaxVideoDataContract> GetVideoList1()
        {
            return _videoController.GetVideoDataContracts().ToList();
        }

        /// <summary>
        /// Video version of the active-and-language test; no category is checked for videos.
        /// </summary>
        bool IsActiveVideo1(RelaxVideoDataContract p)
        {
            return p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]);
        }

        /// <summary>
        /// Returns the video Id as a long for use as a key selector.
        /// </summary>
        static long VideoId1(RelaxVideoDataContract o)
        {
            return o.Id;
        }

        bool IsActivePhotoWithImage2(RelaxPhotoDataContract p)
        {
            return p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && p.Image != null && (p.CategoryId == 6 || p.CategoryId == 7);
        }

        static long PhotoId13(RelaxPhotoDataContract o)
        {
            return o.Id;
        }

        System.Collections.Generic.List<RelaxVideoDataContract> GetVideoList2()
        {
            return _videoController.GetVideoDataContracts().ToList();
        }

        bool IsActiveVideo2(RelaxVideoDataContract p)
        {
            return p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]);
        }

        static long VideoId2(RelaxVideoDataContract o)
        {
            return o.Id;
        }

        System.Collections.Generic.List<RelaxVideoDataContract> GetVideoList3()
        {
            return _videoController.GetVideoDataContracts().ToList();
        }

        bool IsActiveVideo3(RelaxVideoDataContract p)
        {
            return p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]);
        }

        static long VideoId3(RelaxVideoDataContract o)
        {
            return o.Id;
        }

        System.Collections.Generic.List<RelaxVideoDataContract> GetVideoList4()
        {
            return _videoController.GetVideoDataContracts().ToList();
        }

        bool IsActiveVideo4(RelaxVideoDataContract p)
        {
            return p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]);
        }

        static long VideoId4(RelaxVideoDataContract o)
        {
            return o.Id;
        }

        System.Collections.Generic.List<RelaxStoryDataContract> GetStoryList6()
        {
            return _storyController.GetStoryDataContracts().ToList();
        }

        /// <summary>
        /// Active and language only; narrowing by category is done by the separate static category
        /// predicates that follow.
        /// </summary>
        bool IsActiveStory1(RelaxStoryDataContract p)
        {
            return p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]);
        }

        static long StoryId4(RelaxStoryDataContract o)
        {
            return o.Id;
        }

        /// <summary>
        /// Static category checks for stories follow, each testing CategoryId alone: 13, 11, 12,
        /// then 14 or 15.
        /// </summary>
        static bool IsStoryCategory13(RelaxStoryDataContract p)
        {
            return p.CategoryId == 13;
        }

        static long StoryId5(RelaxStoryDataContract o)
        {
            return o.Id;
        }

        static bool IsStoryCategory11(RelaxStoryDataContract p)
        {
            return p.CategoryId == 11;
        }

        static long StoryId6(RelaxStoryDataContract o)
        {
            return o.Id;
        }

        static bool IsStoryCategory12(RelaxStoryDataContract p)
        {
            return p.CategoryId == 12;
        }

        static long StoryId7(RelaxStoryDataContract o)
        {
            return o.Id;
        }

        /// <summary>
        /// True for 14 or 15 only; a story in category 16 fails.
        /// </summary>
        static bool IsStoryCategory14Or15(RelaxStoryDataContract p)
        {
            return p.CategoryId == 14 || p.CategoryId == 15;
        }

        static long StoryId8(RelaxStoryDataContract o)
        {
            return o.Id;
        }

        System.Collections.Generic.List<RelaxStoryDataContract> GetStoryList7()
        {
            return _storyController.GetStoryDataContracts().ToList();
        }

        bool IsActiveStory2(RelaxStoryDataContract p)
        {
            return p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]);
        }

        static long StoryId9(RelaxStoryDataContract o)
        {
            return o.Id;
        }

        /// <summary>
        /// Category-only test for 14; unlike IsStoryCategory14Or15, category 15 fails here.
        /// </summary>
        static bool IsStoryCategory14(RelaxStoryDataContract p)
        {
            return p.CategoryId == 14;
        }

        static long StoryId10(RelaxStoryDataContract o)
        {
            return o.Id;
        }

        System.Collections.Generic.List<RelaxStoryDataContract> GetStoryList8()
        {
            return _storyController.GetStoryDataContracts().ToList();
        }

        /// <summary>
        /// Requires all three: Active 1, the session language and category 16.
        /// </summary>
        bool IsActiveStoryInCategory16(RelaxStoryDataContract p)
        {
            return p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && p.CategoryId == 16;
        }

        static long StoryId11(RelaxStoryDataContract o)
        {
            return o.Id;
        }

        System.Collections.Generic.List<RelaxStoryDataContract> GetStoryList9()
        {
            return _storyController.GetStoryDataContracts().ToList();
        }

        /// <summary>
        /// Categories are tested 18 then 17; either passes, and the order does not change the
        /// result.
        /// </summary>
        bool IsActiveStoryInCategory17Or18(RelaxStoryDataContract p)
        {
            return p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && (p.CategoryId == 18 || p.CategoryId == 17);
        }

        static long StoryId12(RelaxStoryDataContract o)
        {
            return o.Id;
        }

        System.Collections.Generic.List<RelaxStoryDataContract> GetStoryList10()
        {
            return _storyController.GetStoryDataContracts().ToList();
        }

        /// <summary>
        /// Exact-category version: Active 1, the session language and CategoryId 13 must all hold.
        /// </summary>
        bool IsActiveStoryInCategory13(RelaxStoryDataContract p)
        {
            return p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && p.CategoryId == 13;
        }

        static long StoryId13(RelaxStoryDataContract o)
        {
            return o.Id;
        }

        System.Collections.Generic.List<RelaxStoryDataContract> GetStoryList11()
        {
            return _storyController.GetStoryDataContracts().ToList();
        }

        /// <summary>
        /// Same shape for category 12; a category 13 story fails even when active and in the
        /// session language.
        /// </summary>
        bool IsActiveStoryInCategory12(RelaxStoryDataContract p)
        {
            return p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && p.CategoryId == 12;
        }

        static long StoryId14(RelaxStoryDataContract o)
        {
            return o.Id;
        }

        System.Collections.Generic.List<RelaxStoryDataContract> GetStoryList12()
        {
            return _storyController.GetStoryDataContracts().ToList();
        }

        /// <summary>
        /// Three further Id selectors follow with the same result as every other StoryId method:
        /// the story's Id as a long.
        /// </summary>
        static long StoryId15(RelaxStoryDataContract o)
        {
            return o.Id;
        }

        static long StoryId16(RelaxStoryDataContract o)
        {
            return o.Id;
        }

        static long StoryId17(RelaxStoryDataContract o)
        {
            return o.Id;
        }

        System.Collections.Generic.List<RelaxStoryDataContract> GetStoryList13()
        {
            return _storyController.GetStoryDataContracts().ToList();
        }

        bool IsActiveStory3(RelaxStoryDataContract p)
        {
            return p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]);
        }

        static long StoryId18(RelaxStoryDataContract o)
        {
            return o.Id;
        }

        /// <summary>
        /// Category-only checks for 16, 17, 18 and 19 follow, each ignoring Active and
        /// Languagecode.
        /// </summary>
        static bool IsStoryCategory16(RelaxStoryDataContract p)
        {
            return p.CategoryId == 16;
        }

        static long StoryId19(RelaxStoryDataContract o)
        {
            return o.Id;
        }

        static bool IsStoryCategory17(RelaxStoryDataContract p)
        {
            return p.CategoryId == 17;
        }

        static long StoryId20(RelaxStoryDataContract o)
        {
            return o.Id;
        }

        static bool IsStoryCategory18(RelaxStoryDataContract p)
        {
            return p.CategoryId == 18;
        }

        static long StoryId21(RelaxStoryDataContract o)
        {
            return o.Id;
        }

        static bool IsStoryCategory19(RelaxStoryDataContract p)
        {
            return p.CategoryId == 19;
        }

        static long StoryId22(RelaxStoryDataContract o)
        {
            return o.Id;
        }

        System.Collections.Generic.List<RelaxStoryDataContract> GetStoryList14()
        {
            return _storyController.GetStoryDataContracts().ToList();
        }

        /// <summary>
        /// Active, session language and category 11.
        /// </summary>
        bool IsActiveStoryInCategory11(RelaxStoryDataContract p)
        {
            return p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && p.CategoryId == 11;
        }

        static long StoryId23(RelaxStoryDataContract o)
        {
            return o.Id;
        }

        System.Collections.Generic.List<RelaxStoryDataContract> GetStoryList15()
        {
            return _storyController.GetStoryDataContracts().ToList();
        }

        /// <summary>
        /// Same test as IsActiveStoryInCategory12: active, session language, category 12.
        /// </summary>
        bool IsActiveStoryInCategory12Second(RelaxStoryDataContract p)
        {
            return p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && p.CategoryId == 12;
        }

        static long StoryId24(RelaxStoryDataContract o)
        {
            return o.Id;
        }

        System.Collections.Generic.List<RelaxStoryDataContract> GetStoryList16()
        {
            return _storyController.GetStoryDataContracts().ToList();
        }

        /// <summary>
        /// Same test as IsActiveStoryInCategory13.
        /// </summary>
        bool IsActiveStoryInCategory13Second(RelaxStoryDataContract p)
        {
            return p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && p.CategoryId == 13;
        }

        static long StoryId25(RelaxStoryDataContract o)
        {
            return o.Id;
        }

        System.Collections.Generic.List<RelaxStoryDataContract> GetStoryList17()
        {
            return _storyController.GetStoryDataContracts().ToList();
        }

        /// <summary>
        /// Active, session language and category 17; a category 18 story fails here although
        /// IsActiveStoryInCategory17Or18 accepts it.
        /// </summary>
        bool IsActiveStoryInCategory17(RelaxStoryDataContract p)
        {
            return p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && p.CategoryId == 17;
        }
    }
}
