// Stand-in for the Google Analytics plug-in: prints what it would report.
using System;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public void StartSession() => Console.WriteLine("analytics session started");
    public void LogScreen(string title) => Console.WriteLine("analytics screen " + title);
}
