/// <summary>
/// Stand-in for the program's string resolver, which decodes the strings the code hides behind a
/// number. It decodes nothing: each number gives a stable token, a letter followed by its digits,
/// safe as a format string, a DataColumn name and an XML name.
/// </summary>
public static class StringResolver
{
    public static string Get(int id)
    {
        return "S" + id;
    }
}
