namespace www.Core.Contract.Model
{
    /// <summary>Language type (LANGUAGE_VALUE.type): 1 is a language displayed on the site.</summary>
    public enum LanguageTypeContract
    {
        Image = 1
    }

    /// <summary>Category level: a root category has Type = 0 (a subcategory has Type = the parent category's id).</summary>
    public enum MenuType
    {
        Category = 0
    }
}
