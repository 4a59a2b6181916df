// Stand-in for the fingerprint reader control ZKFPEngX (ZKFPEngXControl). No sensor is ever found:
// InitEngine returns the "no sensor connected" value, so no image, capture or enroll event is raised.
// Template comparison compares the two templates it is given for equality.
namespace ZKFPEngXControl
{
    public class ZKFPEngX
    {
        public const int NoSensorConnected = 2;

        public event IZKFPEngXEvents_OnCaptureEventHandler OnCapture;
        public event IZKFPEngXEvents_OnEnrollEventHandler OnEnroll;
        public event IZKFPEngXEvents_OnImageReceivedEventHandler OnImageReceived;
        public event IZKFPEngXEvents_OnFeatureInfoEventHandler OnFeatureInfo;

        public int SensorIndex { get; set; }
        public string FPEngineVersion { get; set; } = "9";
        public string SensorSN { get; private set; } = string.Empty;
        public string ProduceName { get; private set; } = string.Empty;
        public bool IsRegister { get; private set; }
        public int EnrollIndex { get; private set; }
        public int TemplateLen => GetTemplateAsString().Length;

        /// <summary>0 when a sensor is ready; here none is connected.</summary>
        public int InitEngine() => NoSensorConnected;

        public void EndEngine() => IsRegister = false;

        public void BeginEnroll() => IsRegister = true;

        public void CancelEnroll() => IsRegister = false;

        /// <summary>The last captured template; nothing is ever captured.</summary>
        public string GetTemplateAsString() => string.Empty;

        /// <summary>Draws the last image; there is none to draw.</summary>
        public bool PrintImageAt(int hdc, int x, int y, int aWidth, int aHeight) => false;

        /// <summary>Sets a LED or beeper of the sensor; with no sensor it fails (0).</summary>
        public int ControlSensor(int aCode, int aValue) => 0;

        public bool VerFingerFromStr(ref string aRegTemplateStr, string aVerTemplateStr, bool aDoLearning, ref bool aRegFeatureChanged)
        {
            aRegFeatureChanged = false;
            return !string.IsNullOrEmpty(aRegTemplateStr) && aRegTemplateStr == aVerTemplateStr;
        }
    }
}
