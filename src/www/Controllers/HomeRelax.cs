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
    /// Nguồn dữ liệu của các trang thư viện ảnh và tổng quan (HomeController1.cs, HomeController2.cs):
    /// mỗi danh sách là ảnh hoặc truyện đang hiện của một danh mục đặt trong appSettings, mới nhất trước.
    /// page 0: cả danh mục, mọi ngôn ngữ (để cache; người gọi lọc theo ngôn ngữ);
    /// page từ 1: trang đó (cỡ trang "PageSize") theo ngôn ngữ của phiên.
    /// </summary>
    public partial class HomeController
    {
        // Mã danh mục đặt trong appSettings
        private static long SettingCategory(string key)
        {
            return Convert.ToInt64(ConfigurationManager.AppSettings[key]);
        }

        // Trang page của danh sách đã xếp (page 0: cả danh sách)
        private List<T> PageOf<T>(List<T> items, Func<T, long> language, int page, int pageSize = 0)
        {
            if (page <= 0)
                return items;
            pageSize = pageSize > 0 ? pageSize : Convert.ToInt32(ConfigurationManager.AppSettings["PageSize"]);
            int languageCode = Convert.ToInt32(Session["LanguageCode"]);
            return items.Where(x => language(x) == languageCode).Skip((page - 1) * pageSize).Take(pageSize).ToList();
        }

        // Ảnh đang hiện của danh mục catId
        private List<RelaxPhotoDataContract> PhotosOf(long catId, int page)
        {
            return PageOf(_photoController.GePhotoDataContracts().Where(p => p.Active == 1 && p.CategoryId == catId).OrderByDescending(p => p.Id).ToList(), p => p.Languagecode, page);
        }

        // Truyện đang hiện của danh mục catId (catId 0: mọi danh mục)
        private List<RelaxStoryDataContract> StoriesOf(long catId, int page, int pageSize = 0)
        {
            return PageOf(_storyController.GetStoryDataContracts().Where(p => p.Active == 1 && (catId == 0 || p.CategoryId == catId)).OrderByDescending(p => p.Id).ToList(), p => p.Languagecode, page, pageSize);
        }

        // Danh mục cha của một danh mục (typeid của CATEGORY_REF; 0 với danh mục gốc)
        private long ParentCategoryOf(long catId)
        {
            var categories = (List<RelaxCategoryDataContract>)MemoryCache.Default["Category"] ?? new global::Controllerss.CategoryController().GetCategoryDataContracts().ToList();
            return categories.Where(c => c.Id == catId).Select(c => c.Type).FirstOrDefault();
        }

        #region Thư viện ảnh
        // MeldaLia - dòng đời
        private List<RelaxPhotoDataContract> GetPaginatedGalleryPeople(int page = 0)
        {
            return PhotosOf(SettingCategory("MeldaLia"), page);
        }

        // Toàn cảnh
        private List<RelaxPhotoDataContract> GetPaginatedGalleryPanorma(int page = 0)
        {
            return PhotosOf(SettingCategory("ToanCanh"), page);
        }

        // Việt Nam
        private List<RelaxPhotoDataContract> GetPaginatedGalleryVietNam(int page = 1)
        {
            return PhotosOf(SettingCategory("ChetChoTay"), page);
        }

        // Luôn luôn yêu thích: thời trang, làm đẹp, du lịch
        private List<RelaxPhotoDataContract> GetPaginatedGalleryRegion(int page = 0)
        {
            return PhotosOf(SettingCategory("FatTime"), page);
        }

        // Ảnh của danh mục cho sẵn (mã dạng chuỗi, như trong appSettings)
        private List<RelaxPhotoDataContract> GetPaginatedMobilePhotosByCategory(string category, int page)
        {
            return PhotosOf(Convert.ToInt64(category), page);
        }

        // Ảnh nổi bật (RelaxHighlight)
        private List<RelaxPhotoDataContract> GetPaginatedRelaxStory(int page = 0)
        {
            return PhotosOf(SettingCategory("RelaxHighlight"), page);
        }
        #endregion

        #region Tổng quan
        // Ý kiến
        private List<RelaxStoryDataContract> GetRelaxMobileOpinion(int page = 0)
        {
            return StoriesOf(SettingCategory("Opinion"), page);
        }

        // Báo cáo thị trường
        private List<RelaxStoryDataContract> GetPaginatedMobileMarketReport(int page = 0)
        {
            return StoriesOf(SettingCategory("MarketReport"), page);
        }

        // Đánh giá ("Review")
        private List<RelaxStoryDataContract> GetPaginatedMobileRelaxReview(int page = 0)
        {
            return StoriesOf(SettingCategory("Review"), page);
        }

        // Ứng dụng Google Play
        private List<RelaxStoryDataContract> GetPaginatedMobileGoogles(int page = 0)
        {
            return StoriesOf(SettingCategory("GooglePlay"), page);
        }

        // Truyện theo danh mục của mẫu lọc (CategoryId 0: mọi danh mục), trang page (từ 1; 0 là trang đầu), pageSize truyện
        private List<RelaxStoryDataContract> GetPaginatedRelaxNews(RelaxStoryDataContract relaxStory, int page, int pageSize)
        {
            return StoriesOf(relaxStory == null ? 0 : relaxStory.CategoryId, Math.Max(page, 1), pageSize);
        }

        // Tin của danh mục catId và các danh mục cùng danh mục lớn catejor, theo ngôn ngữ phiên
        private List<RelaxStoryDataContract> GetListNewsBigCatNews(long catId, long? catejor)
        {
            return StoriesOf(0, 0).Where(p => p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && (p.CategoryId == catId || p.CategoryId == catejor || ParentCategoryOf(p.CategoryId) == catejor)).Take(DefaultPageSize).ToList();
        }

        // Truyện đang hiện có ảnh, mọi ngôn ngữ
        private List<RelaxStoryDataContract> GetListRelaxWithImage()
        {
            return StoriesOf(0, 0).Where(p => !string.IsNullOrEmpty(p.Image)).ToList();
        }

        // Truyện có ảnh mới nhất theo ngôn ngữ phiên
        private List<RelaxStoryDataContract> GetListNewsRelaxWithImage()
        {
            return GetListRelaxWithImage().Where(p => p.Languagecode == Convert.ToInt32(Session["LanguageCode"])).Take(DefaultPageSize).ToList();
        }

        // Một truyện theo Id và ngôn ngữ (Languagecode 0: ngôn ngữ bất kỳ); không có thì trả về truyện rỗng
        private RelaxStoryDataContract GetListStoryRelax(RelaxStoryDataContract relaxStory)
        {
            return _storyController.GetStoryDataContracts().Where(p => p.Active == 1 && p.Id == relaxStory.Id && (relaxStory.Languagecode == 0 || p.Languagecode == relaxStory.Languagecode)).ToList()
                .OrderBy(p => p.Languagecode).FirstOrDefault() ?? new RelaxStoryDataContract();
        }
        #endregion
    }
}
