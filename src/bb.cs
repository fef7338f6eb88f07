internal static class bb
{
    public static string bC = StringDecoder.el("");
}
