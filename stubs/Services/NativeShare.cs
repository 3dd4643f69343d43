// Stand-in for the NativeShare plug-in (the phone's share sheet): prints one line "share <text>".
using System;

public class NativeShare
{
    public static void Share(string body, string filePath, string url, string subject, string mimeType, bool chooser, string chooserText)
    {
        Console.WriteLine("share " + body.Replace("\n", " "));
    }
}
