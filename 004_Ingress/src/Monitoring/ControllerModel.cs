namespace Ingress.Monitoring
{
    /// <summary>
    /// The door controller models; the system setting "ControllerModel" holds one of their
    /// numbers.
    /// </summary>
    public static class ControllerModel
    {
        public enum Models
        {
            OneDoor = 1,
            TwoDoor = 2,
            FourDoor = 4
        }
    }
}
