namespace CyraNia.Helpers.Enums
{
    public enum HttpRequestType
    {
        GET,
        POST
    }

    /// <summary>
    /// The API's MessageTypeId values.
    /// </summary>
    public enum MessageType
    {
        TEXT = 1,
        IMAGE,
        LINK
    }
}
