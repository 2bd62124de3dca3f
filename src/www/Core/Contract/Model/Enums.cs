namespace www.Core.Contract.Model
{
    /// <summary>Loại ngôn ngữ (LANGUAGE_VALUE.type): 1 là ngôn ngữ hiển thị trên trang.</summary>
    public enum LanguageTypeContract
    {
        Image = 1
    }

    /// <summary>Cấp thể loại: thể loại gốc có Type = 0 (thể loại con có Type = id thể loại cha).</summary>
    public enum MenuType
    {
        Category = 0
    }
}
