// Stand-in for the ScreenshotHandler plug-in, not the plug-in: the event the scripts subscribe to,
// raised when a screenshot has been saved (nothing in this project saves through it).
using System;

public static class ScreenshotHandler
{
    public static event Action ScreenshotFinishedSaving;
}
