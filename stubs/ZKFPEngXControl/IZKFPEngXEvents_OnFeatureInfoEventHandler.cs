// Stand-in for the OnFeatureInfo event delegate of the fingerprint reader control ZKFPEngXControl.
namespace ZKFPEngXControl
{
    public delegate void IZKFPEngXEvents_OnFeatureInfoEventHandler(int AQuality);
}
