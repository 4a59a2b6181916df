// Stand-in for the OnCapture event delegate of the fingerprint reader control ZKFPEngXControl.
namespace ZKFPEngXControl
{
    public delegate void IZKFPEngXEvents_OnCaptureEventHandler(bool ActionResult, object ATemplate);
}
