namespace www.Resource {
    /// <summary>
    ///   Một lớp ràng buộc tài nguyên được nhập mạnh, dùng để tra cứu chuỗi đã bản địa hóa, v.v.
    /// </summary>
    // Lớp này tự động được tạo bởi lớp StronglyTypedResourceBuilder
    // thông qua một công cụ chẳng hạn như ResGen hoặc Visual Studio.
    // Để thêm hoặc loại bỏ thành viên, hãy chỉnh sửa tệp .ResX và sau đó chạy lại ResGen
    // với tùy chọn /str hoặc xây dựng lại dự án VS của mình.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class en_US {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal en_US() {
        }
        
        /// <summary>
        ///   Trả về cá thể ResourceManager được cache trong lớp này.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("www.Resource.en-US", typeof(en_US).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Ghi đè thuộc tính CurrentUICulture của luồng hiện tại cho tất cả
        ///   các tra cứu tài nguyên bằng lớp ràng buộc tài nguyên kiểu mạnh này.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string lblActionPost {
            get {
                return ResourceManager.GetString("lblActionPost", resourceCulture);
            }
        }
        
        internal static string lblAddress {
            get {
                return ResourceManager.GetString("lblAddress", resourceCulture);
            }
        }
        
        internal static string lblAngleSaidDecription {
            get {
                return ResourceManager.GetString("lblAngleSaidDecription", resourceCulture);
            }
        }
        
        internal static string lblAngleSaidFamily {
            get {
                return ResourceManager.GetString("lblAngleSaidFamily", resourceCulture);
            }
        }
        
        internal static string lblAngleSaidKeyword {
            get {
                return ResourceManager.GetString("lblAngleSaidKeyword", resourceCulture);
            }
        }
        
        internal static string lblAngleSaidLove {
            get {
                return ResourceManager.GetString("lblAngleSaidLove", resourceCulture);
            }
        }
        
        internal static string lblAngleSaidPregnancy {
            get {
                return ResourceManager.GetString("lblAngleSaidPregnancy", resourceCulture);
            }
        }
        
        internal static string lblAngleSaidTitle {
            get {
                return ResourceManager.GetString("lblAngleSaidTitle", resourceCulture);
            }
        }
        
        internal static string lblAngleSaidWorkplace {
            get {
                return ResourceManager.GetString("lblAngleSaidWorkplace", resourceCulture);
            }
        }
        
        internal static string lblbtnSearch {
            get {
                return ResourceManager.GetString("lblbtnSearch", resourceCulture);
            }
        }
        
        internal static string lblCompany {
            get {
                return ResourceManager.GetString("lblCompany", resourceCulture);
            }
        }
        
        internal static string lblContact {
            get {
                return ResourceManager.GetString("lblContact", resourceCulture);
            }
        }
        
        internal static string lblContactDetail {
            get {
                return ResourceManager.GetString("lblContactDetail", resourceCulture);
            }
        }
        
        internal static string lblDatePost {
            get {
                return ResourceManager.GetString("lblDatePost", resourceCulture);
            }
        }
        
        internal static string lblDecriptionDefault {
            get {
                return ResourceManager.GetString("lblDecriptionDefault", resourceCulture);
            }
        }
        
        internal static string lblDecriptionHotNews {
            get {
                return ResourceManager.GetString("lblDecriptionHotNews", resourceCulture);
            }
        }
        
        internal static string lblDecriptionNews {
            get {
                return ResourceManager.GetString("lblDecriptionNews", resourceCulture);
            }
        }
        
        internal static string lblDecriptionPhoto {
            get {
                return ResourceManager.GetString("lblDecriptionPhoto", resourceCulture);
            }
        }
        
        internal static string lblDecriptionTechlonogyNews {
            get {
                return ResourceManager.GetString("lblDecriptionTechlonogyNews", resourceCulture);
            }
        }
        
        internal static string lblDetail {
            get {
                return ResourceManager.GetString("lblDetail", resourceCulture);
            }
        }
        
        internal static string lblEmail {
            get {
                return ResourceManager.GetString("lblEmail", resourceCulture);
            }
        }
        
        internal static string lblFAQ {
            get {
                return ResourceManager.GetString("lblFAQ", resourceCulture);
            }
        }
        
        internal static string lblFAQContent {
            get {
                return ResourceManager.GetString("lblFAQContent", resourceCulture);
            }
        }
        
        internal static string lblFullName {
            get {
                return ResourceManager.GetString("lblFullName", resourceCulture);
            }
        }
        
        internal static string lblImage {
            get {
                return ResourceManager.GetString("lblImage", resourceCulture);
            }
        }
        
        internal static string lblImageComic {
            get {
                return ResourceManager.GetString("lblImageComic", resourceCulture);
            }
        }
        
        internal static string lblImageSexy {
            get {
                return ResourceManager.GetString("lblImageSexy", resourceCulture);
            }
        }
        
        internal static string lblKeywordDefault {
            get {
                return ResourceManager.GetString("lblKeywordDefault", resourceCulture);
            }
        }
        
        internal static string lblKeywordHotNews {
            get {
                return ResourceManager.GetString("lblKeywordHotNews", resourceCulture);
            }
        }
        
        internal static string lblKeywordNews {
            get {
                return ResourceManager.GetString("lblKeywordNews", resourceCulture);
            }
        }
        
        internal static string lblKeywordPhoto {
            get {
                return ResourceManager.GetString("lblKeywordPhoto", resourceCulture);
            }
        }
        
        internal static string lblKeywordTechlonogyNews {
            get {
                return ResourceManager.GetString("lblKeywordTechlonogyNews", resourceCulture);
            }
        }
        
        internal static string lblLikeAndShare {
            get {
                return ResourceManager.GetString("lblLikeAndShare", resourceCulture);
            }
        }
        
        internal static string lblListPhoto {
            get {
                return ResourceManager.GetString("lblListPhoto", resourceCulture);
            }
        }
        
        internal static string lblLogin {
            get {
                return ResourceManager.GetString("lblLogin", resourceCulture);
            }
        }
        
        internal static string lblLogout {
            get {
                return ResourceManager.GetString("lblLogout", resourceCulture);
            }
        }
        
        internal static string lblMessageContact {
            get {
                return ResourceManager.GetString("lblMessageContact", resourceCulture);
            }
        }
        
        internal static string lblMessageTel {
            get {
                return ResourceManager.GetString("lblMessageTel", resourceCulture);
            }
        }
        
        internal static string lblNewsHot {
            get {
                return ResourceManager.GetString("lblNewsHot", resourceCulture);
            }
        }
        
        internal static string lblNewsTechnology {
            get {
                return ResourceManager.GetString("lblNewsTechnology", resourceCulture);
            }
        }
        
        internal static string lblNotePhoto {
            get {
                return ResourceManager.GetString("lblNotePhoto", resourceCulture);
            }
        }
        
        internal static string lblNoteVideo {
            get {
                return ResourceManager.GetString("lblNoteVideo", resourceCulture);
            }
        }
        
        internal static string lblPhotoComic {
            get {
                return ResourceManager.GetString("lblPhotoComic", resourceCulture);
            }
        }
        
        internal static string lblPhotoHot {
            get {
                return ResourceManager.GetString("lblPhotoHot", resourceCulture);
            }
        }
        
        internal static string lblPolicy {
            get {
                return ResourceManager.GetString("lblPolicy", resourceCulture);
            }
        }
        
        internal static string lblPolicyContent {
            get {
                return ResourceManager.GetString("lblPolicyContent", resourceCulture);
            }
        }
        
        internal static string lblPostAngleSaid {
            get {
                return ResourceManager.GetString("lblPostAngleSaid", resourceCulture);
            }
        }
        
        internal static string lblPostby {
            get {
                return ResourceManager.GetString("lblPostby", resourceCulture);
            }
        }
        
        internal static string lblPostImage {
            get {
                return ResourceManager.GetString("lblPostImage", resourceCulture);
            }
        }
        
        internal static string lblPostNews {
            get {
                return ResourceManager.GetString("lblPostNews", resourceCulture);
            }
        }
        
        internal static string lblPostStory {
            get {
                return ResourceManager.GetString("lblPostStory", resourceCulture);
            }
        }
        
        internal static string lblPostVideo {
            get {
                return ResourceManager.GetString("lblPostVideo", resourceCulture);
            }
        }
        
        internal static string lblRule {
            get {
                return ResourceManager.GetString("lblRule", resourceCulture);
            }
        }
        
        internal static string lblRuleContent {
            get {
                return ResourceManager.GetString("lblRuleContent", resourceCulture);
            }
        }
        
        internal static string lblSearchMessage {
            get {
                return ResourceManager.GetString("lblSearchMessage", resourceCulture);
            }
        }
        
        internal static string lblSearchPhoto {
            get {
                return ResourceManager.GetString("lblSearchPhoto", resourceCulture);
            }
        }
        
        internal static string lblSearchStory {
            get {
                return ResourceManager.GetString("lblSearchStory", resourceCulture);
            }
        }
        
        internal static string lblSearchVideo {
            get {
                return ResourceManager.GetString("lblSearchVideo", resourceCulture);
            }
        }
        
        internal static string lblSend {
            get {
                return ResourceManager.GetString("lblSend", resourceCulture);
            }
        }
        
        internal static string lblSendInfo {
            get {
                return ResourceManager.GetString("lblSendInfo", resourceCulture);
            }
        }
        
        internal static string lblShare {
            get {
                return ResourceManager.GetString("lblShare", resourceCulture);
            }
        }
        
        internal static string lblShareAngleSaid {
            get {
                return ResourceManager.GetString("lblShareAngleSaid", resourceCulture);
            }
        }
        
        internal static string lblShareNews {
            get {
                return ResourceManager.GetString("lblShareNews", resourceCulture);
            }
        }
        
        internal static string lblSharePhoto {
            get {
                return ResourceManager.GetString("lblSharePhoto", resourceCulture);
            }
        }
        
        internal static string lblShareStory {
            get {
                return ResourceManager.GetString("lblShareStory", resourceCulture);
            }
        }
        
        internal static string lblShareVideo {
            get {
                return ResourceManager.GetString("lblShareVideo", resourceCulture);
            }
        }
        
        internal static string lblStoryComic {
            get {
                return ResourceManager.GetString("lblStoryComic", resourceCulture);
            }
        }
        
        internal static string lblStoryDecription {
            get {
                return ResourceManager.GetString("lblStoryDecription", resourceCulture);
            }
        }
        
        internal static string lblStoryGhost {
            get {
                return ResourceManager.GetString("lblStoryGhost", resourceCulture);
            }
        }
        
        internal static string lblStoryKeyword {
            get {
                return ResourceManager.GetString("lblStoryKeyword", resourceCulture);
            }
        }
        
        internal static string lblStoryLove {
            get {
                return ResourceManager.GetString("lblStoryLove", resourceCulture);
            }
        }
        
        internal static string lblStoryShort {
            get {
                return ResourceManager.GetString("lblStoryShort", resourceCulture);
            }
        }
        
        internal static string lblStoryTitle {
            get {
                return ResourceManager.GetString("lblStoryTitle", resourceCulture);
            }
        }
        
        internal static string lblStoryVova {
            get {
                return ResourceManager.GetString("lblStoryVova", resourceCulture);
            }
        }
        
        internal static string lblSumary {
            get {
                return ResourceManager.GetString("lblSumary", resourceCulture);
            }
        }
        
        internal static string lblTel {
            get {
                return ResourceManager.GetString("lblTel", resourceCulture);
            }
        }
        
        internal static string lblTimeView {
            get {
                return ResourceManager.GetString("lblTimeView", resourceCulture);
            }
        }
        
        internal static string lblTitile {
            get {
                return ResourceManager.GetString("lblTitile", resourceCulture);
            }
        }
        
        internal static string lblTitle {
            get {
                return ResourceManager.GetString("lblTitle", resourceCulture);
            }
        }
        
        internal static string lblTitleHotNews {
            get {
                return ResourceManager.GetString("lblTitleHotNews", resourceCulture);
            }
        }
        
        internal static string lblTitleNews {
            get {
                return ResourceManager.GetString("lblTitleNews", resourceCulture);
            }
        }
        
        internal static string lblTitlePhoto {
            get {
                return ResourceManager.GetString("lblTitlePhoto", resourceCulture);
            }
        }
        
        internal static string lblTitleTechnologyNews {
            get {
                return ResourceManager.GetString("lblTitleTechnologyNews", resourceCulture);
            }
        }
        
        internal static string lblTraining {
            get {
                return ResourceManager.GetString("lblTraining", resourceCulture);
            }
        }
        
        internal static string lblTrainingContent {
            get {
                return ResourceManager.GetString("lblTrainingContent", resourceCulture);
            }
        }
        
        internal static string lblTypeAngleSaid {
            get {
                return ResourceManager.GetString("lblTypeAngleSaid", resourceCulture);
            }
        }
        
        internal static string lblTypeImage {
            get {
                return ResourceManager.GetString("lblTypeImage", resourceCulture);
            }
        }
        
        internal static string lblTypeNews {
            get {
                return ResourceManager.GetString("lblTypeNews", resourceCulture);
            }
        }
        
        internal static string lblTypeStory {
            get {
                return ResourceManager.GetString("lblTypeStory", resourceCulture);
            }
        }
        
        internal static string lblUrl {
            get {
                return ResourceManager.GetString("lblUrl", resourceCulture);
            }
        }
        
        internal static string lblVideo {
            get {
                return ResourceManager.GetString("lblVideo", resourceCulture);
            }
        }
        
        internal static string lblVideoDecription {
            get {
                return ResourceManager.GetString("lblVideoDecription", resourceCulture);
            }
        }
        
        internal static string lblVideoKeyword {
            get {
                return ResourceManager.GetString("lblVideoKeyword", resourceCulture);
            }
        }
        
        internal static string lblVideoTitle {
            get {
                return ResourceManager.GetString("lblVideoTitle", resourceCulture);
            }
        }
        
        internal static string lblWatchDetail {
            get {
                return ResourceManager.GetString("lblWatchDetail", resourceCulture);
            }
        }
        
        internal static string lblWatchMore {
            get {
                return ResourceManager.GetString("lblWatchMore", resourceCulture);
            }
        }
    }
}
