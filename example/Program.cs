// The start: does the host's part for a race on the engine stand-in.
public static class Program
{
    public static void Main()
    {
        throw new System.NotImplementedException("The race example comes with the race issue.");
    }
}
