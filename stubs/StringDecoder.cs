// Stand-in for the program's string decoder: by the user's rule no working decoder is written,
// so el hands its argument back unchanged and the program runs on its strings as written.
internal static class StringDecoder
{
    public static string el(string text)
    {
        return text;
    }
}
