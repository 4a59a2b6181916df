// Stand-in for the OnImageReceived event delegate of the fingerprint reader control ZKFPEngXControl.
namespace ZKFPEngXControl
{
    public delegate void IZKFPEngXEvents_OnImageReceivedEventHandler(ref bool AImageValid);
}
