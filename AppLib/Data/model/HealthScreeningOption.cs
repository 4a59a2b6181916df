/*
 * Three on/off choices that a health screening filter sets and reads, with no logic of its own.
 */
namespace AppLib.Data.model
{
    public class HealthScreeningOption
    {
        public bool OverTemperatureThreshold { get; set; }
        public bool RadioButtonAll { get; set; }
        public bool WithoutMask { get; set; }
    }
}
