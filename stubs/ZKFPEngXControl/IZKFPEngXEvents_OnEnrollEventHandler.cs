// Stand-in for the OnEnroll event delegate of the fingerprint reader control ZKFPEngXControl.
namespace ZKFPEngXControl
{
    public delegate void IZKFPEngXEvents_OnEnrollEventHandler(bool ActionResult, object ATemplate);
}
