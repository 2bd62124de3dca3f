using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Runtime.Caching;
using Core.Contract.DataContract;
using www.Core.Contract.DataContract;

namespace www.Controllers
{
    /// <summary>
    /// Data of the gallery and overview pages (HomeController.Relax.cs, HomeController.Galleries.cs):
    /// each list is the active photos or stories of a category set in appSettings, newest first.
    /// page 0: the whole category, every language (for the cache; callers filter by language);
    /// page 1 and on: that page (page size "PageSize") in the session's language.
    /// </summary>
    public partial class HomeController
    {
        // Category id set in appSettings
        private static long SettingCategory(string key)
        {
            return Convert.ToInt64(ConfigurationManager.AppSettings[key]);
        }

        // Page `page` of the sorted list (page 0: the whole list)
        private List<T> PageOf<T>(List<T> items, Func<T, long> language, int page, int pageSize = 0)
        {
            if (page <= 0)
                return items;
            pageSize = pageSize > 0 ? pageSize : Convert.ToInt32(ConfigurationManager.AppSettings["PageSize"]);
            int languageCode = Convert.ToInt32(Session["LanguageCode"]);
            return items.Where(x => language(x) == languageCode).Skip((page - 1) * pageSize).Take(pageSize).ToList();
        }

        // Active photos of category catId
        private List<RelaxPhotoDataContract> PhotosOf(long catId, int page)
        {
            return PageOf(_photoController.GetPhotoDataContracts().Where(p => p.Active == 1 && p.CategoryId == catId).OrderByDescending(p => p.Id).ToList(), p => p.Languagecode, page);
        }

        // Active stories of category catId (catId 0: every category)
        private List<RelaxStoryDataContract> StoriesOf(long catId, int page, int pageSize = 0)
        {
            return PageOf(_storyController.GetStoryDataContracts().Where(p => p.Active == 1 && (catId == 0 || p.CategoryId == catId)).OrderByDescending(p => p.Id).ToList(), p => p.Languagecode, page, pageSize);
        }

        // Parent of a category (typeid of CATEGORY_REF; 0 for a root category)
        private long ParentCategoryOf(long catId)
        {
            var categories = (List<RelaxCategoryDataContract>)MemoryCache.Default["Category"] ?? new global::Controllerss.CategoryController().GetCategoryDataContracts().ToList();
            return categories.Where(c => c.Id == catId).Select(c => c.Type).FirstOrDefault();
        }

        #region Thư viện ảnh
        // MeldaLia - life
        private List<RelaxPhotoDataContract> GetPaginatedGalleryPeople(int page = 0)
        {
            return PhotosOf(SettingCategory("MeldaLia"), page);
        }

        // Overview
        private List<RelaxPhotoDataContract> GetPaginatedGalleryPanorma(int page = 0)
        {
            return PhotosOf(SettingCategory("ToanCanh"), page);
        }

        // Vietnam
        private List<RelaxPhotoDataContract> GetPaginatedGalleryVietNam(int page = 1)
        {
            return PhotosOf(SettingCategory("ChetChoTay"), page);
        }

        // Always loved: fashion, beauty, travel
        private List<RelaxPhotoDataContract> GetPaginatedGalleryRegion(int page = 0)
        {
            return PhotosOf(SettingCategory("FatTime"), page);
        }

        // Photos of the given category (id as a string, as in appSettings)
        private List<RelaxPhotoDataContract> GetPaginatedMobilePhotosByCategory(string category, int page)
        {
            return PhotosOf(Convert.ToInt64(category), page);
        }

        // Highlighted photos (RelaxHighlight)
        private List<RelaxPhotoDataContract> GetPaginatedRelaxStory(int page = 0)
        {
            return PhotosOf(SettingCategory("RelaxHighlight"), page);
        }
        #endregion

        #region Tổng quan
        // Opinions
        private List<RelaxStoryDataContract> GetRelaxMobileOpinion(int page = 0)
        {
            return StoriesOf(SettingCategory("Opinion"), page);
        }

        // Market reports
        private List<RelaxStoryDataContract> GetPaginatedMobileMarketReport(int page = 0)
        {
            return StoriesOf(SettingCategory("MarketReport"), page);
        }

        // Reviews ("Review")
        private List<RelaxStoryDataContract> GetPaginatedMobileRelaxReview(int page = 0)
        {
            return StoriesOf(SettingCategory("Review"), page);
        }

        // Google Play apps
        private List<RelaxStoryDataContract> GetPaginatedMobileGoogles(int page = 0)
        {
            return StoriesOf(SettingCategory("GooglePlay"), page);
        }

        // Stories of the filter's category (CategoryId 0: every category), page `page` (from 1; 0 is the first page), pageSize stories
        private List<RelaxStoryDataContract> GetPaginatedRelaxNews(RelaxStoryDataContract relaxStory, int page, int pageSize)
        {
            return StoriesOf(relaxStory == null ? 0 : relaxStory.CategoryId, Math.Max(page, 1), pageSize);
        }

        // Items of category catId and of the categories under the same major category catejor, in the session's language
        private List<RelaxStoryDataContract> GetListNewsBigCatNews(long catId, long? catejor)
        {
            return StoriesOf(0, 0).Where(p => p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && (p.CategoryId == catId || p.CategoryId == catejor || ParentCategoryOf(p.CategoryId) == catejor)).Take(DefaultPageSize).ToList();
        }

        // Active stories with a picture, every language
        private List<RelaxStoryDataContract> GetListRelaxWithImage()
        {
            return StoriesOf(0, 0).Where(p => !string.IsNullOrEmpty(p.Image)).ToList();
        }

        // Newest stories with a picture in the session's language
        private List<RelaxStoryDataContract> GetListNewsRelaxWithImage()
        {
            return GetListRelaxWithImage().Where(p => p.Languagecode == Convert.ToInt32(Session["LanguageCode"])).Take(DefaultPageSize).ToList();
        }

        // One story by Id and language (Languagecode 0: any language); if absent, an empty story
        private RelaxStoryDataContract GetListStoryRelax(RelaxStoryDataContract relaxStory)
        {
            return _storyController.GetStoryDataContracts().Where(p => p.Active == 1 && p.Id == relaxStory.Id && (relaxStory.Languagecode == 0 || p.Languagecode == relaxStory.Languagecode)).ToList()
                .OrderBy(p => p.Languagecode).FirstOrDefault() ?? new RelaxStoryDataContract();
        }
        #endregion
    }
}
