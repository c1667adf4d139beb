// Stand-in for the social share service (SocialManager): it prints that the share sheet opened.
using System;

public class SocialManager
{
    public static readonly SocialManager Instance = new SocialManager();

    public void call_SNS_Default()
    {
        Console.WriteLine("[Social] share sheet opened");
    }
}
