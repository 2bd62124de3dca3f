namespace www.Core.Contract.Enum
{
    /// <summary>
    /// Contact type (CONTACT.type): 1 the site's contact information, 2 a visitor's question (answered in the back office).
    /// </summary>
    public enum EnumRelaxContactType
    {
        Info = 1,
        Question = 2
    }

    /// <summary>
    /// Display status: 1 shown.
    /// </summary>
    public enum EnumRelaxMenu
    {
        Active = 1
    }
}
