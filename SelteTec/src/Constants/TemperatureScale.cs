/*
 * Unknown is zero, so an uninitialized field reads as Unknown.
 */
namespace SelteTec.Constants
{
    public enum TemperatureScale
    {
        Unknown,
        Fahrenheit,
        Celsius
    }
}
