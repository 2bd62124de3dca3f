namespace www.Core
{
    /// <summary>Staff role (RelaxLogin.role): 1 administrator, 2 staff.</summary>
    public enum StaffRoleEnum
    {
        Admin = 1,
        Staff = 2
    }

    /// <summary>Language type (LANGUAGE_VALUE.type = 1) and the Vietnamese code (languagecode = 1).</summary>
    public enum LanguageTypeEnum
    {
        PageType = 1,
        Vietnamese = 1
    }

    /// <summary>Activation status: 1 means shown.</summary>
    public enum StaffActiveEnum
    {
        Active = 1
    }

    /// <summary>A root category has Type = 0.</summary>
    public enum CategoryTypeEnum
    {
        Root = 0
    }

    /// <summary>IsDefault value of a newly added post.</summary>
    public enum StoryIdDefaultEnum
    {
        IdDefault = 0
    }
}
