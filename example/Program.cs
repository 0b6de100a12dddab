// The start: plays Unity's part of loading the first scene (filled in with the start path).
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
