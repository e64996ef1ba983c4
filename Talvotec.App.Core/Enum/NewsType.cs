namespace Talvotec.App.Core.Enum
{
    /// <summary>
    /// News items ("Nieuwsbericht") or announcements (every other message type).
    /// </summary>
    public enum NewsType
    {
        NewsItem,
        Announcement
    }
}
