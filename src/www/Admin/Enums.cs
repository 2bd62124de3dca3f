namespace www.Admin
{
    /// <summary>Language type (LANGUAGE_VALUE.type = 1) and language codes (1 Vietnamese, 2 English).</summary>
    public enum EnumLanguage
    {
        Country = 1,
        VietName = 1,
        English = 2
    }

    /// <summary>A menu permission currently granted (RelaxMenu_ManagerMember.active = 1).</summary>
    public enum StaffMenuAction
    {
        Menu = 1
    }

    /// <summary>Post status: 1 approved (2 is a visitor's post awaiting approval).</summary>
    public enum ProductStatus
    {
        Approve = 1
    }
}

namespace www.Admin.Commons
{
    /// <summary>Language codes: 1 Vietnamese, 2 English.</summary>
    public enum ELanguage
    {
        VietNam = 1,
        English = 2
    }

    /// <summary>Story categories (hard-coded ids): 9-10 news, 11-15 stories, 16-19 Angle said.</summary>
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
