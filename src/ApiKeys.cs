/// <summary>
/// Holds the upload key, set once through StringDecoder.el when the class is first used.
/// </summary>
internal static class ApiKeys
{
    public static string UploadKey = StringDecoder.el("");
}
