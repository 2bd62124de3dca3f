namespace www.Admin
{
    /// <summary>Loại ngôn ngữ (LANGUAGE_VALUE.type = 1) và mã ngôn ngữ (1 tiếng Việt, 2 tiếng Anh).</summary>
    public enum EnumLanguage
    {
        Country = 1,
        VietName = 1,
        English = 2
    }

    /// <summary>Quyền menu đang được cấp (RelaxMenu_ManagerMember.active = 1).</summary>
    public enum StaffMenuAction
    {
        Menu = 1
    }

    /// <summary>Trạng thái bài: 1 đã duyệt (2 là bài khách gửi đang chờ duyệt).</summary>
    public enum ProductStatus
    {
        Approve = 1
    }
}

namespace www.Admin.Commons
{
    /// <summary>Mã ngôn ngữ: 1 tiếng Việt, 2 tiếng Anh.</summary>
    public enum ELanguage
    {
        VietNam = 1,
        English = 2
    }

    /// <summary>Các thể loại truyện (id ghi sẵn): 9-10 tin tức, 11-15 truyện, 16-19 góc nói.</summary>
    public enum ECategory
    {
        Knowledge = 9,
        HeathyFood = 10,
        HistoryWomen = 11,
        ElegantWoman = 12,
        Women = 13,
        Lifestyle = 14,
        Affair = 15,
        BondageFashion = 16,
        SexyStory = 17,
        LoveSpareTime = 18,
        HowSpiceLoveLifeItUp = 19
    }
}
