using System;
using System.Globalization;

namespace ResourceReader
{
/// <summary>
/// Prints "KEY = message" for each key, in the culture given: Example CONNECTIONSTRING CULTURE KEY...
/// </summary>
public class Example
{
    public static void Main(string[] Args)
    {
        DBResourceManager Manager = new DBResourceManager(Args[0]);
        CultureInfo Culture = new CultureInfo(Args[1]);

        for (int Index = 2; Index < Args.Length; Index++)
            Console.WriteLine(Args[Index] + " = " + Manager.GetString(Args[Index], Culture));
    }
}
}
