namespace www.Core
{
    /// <summary>Quyền nhân viên (RelaxLogin.role): 1 quản trị, 2 nhân viên.</summary>
    public enum StaffRoleEnum
    {
        Admin = 1,
        Staff = 2
    }

    /// <summary>Loại ngôn ngữ (LANGUAGE_VALUE.type = 1) và mã tiếng Việt (languagecode = 1).</summary>
    public enum LanguageTypeEnum
    {
        PageType = 1,
        Vietnamese = 1
    }

    /// <summary>Trạng thái kích hoạt: 1 là đang hiện.</summary>
    public enum StaffActiveEnum
    {
        Active = 1
    }

    /// <summary>Thể loại gốc có Type = 0.</summary>
    public enum CategoryTypeEnum
    {
        Root = 0
    }

    /// <summary>Giá trị IsDefault của bài mới thêm.</summary>
    public enum StoryIdDefaultEnum
    {
        IdDefault = 0
    }
}
