namespace www.Core.Contract.Enum
{
    /// <summary>
    /// Loại liên hệ (CONTACT.type): 1 thông tin liên hệ của trang, 2 câu hỏi của khách (trang quản trị trả lời).
    /// </summary>
    public enum EnumRelaxContactType
    {
        Info = 1,
        Question = 2
    }

    /// <summary>
    /// Trạng thái hiển thị: 1 đang hiện.
    /// </summary>
    public enum EnumRelaxMenu
    {
        Active = 1
    }
}
