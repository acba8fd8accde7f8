/*
 * Send state of a service form, with Unknown as the default 0.
 */
namespace SelteTec.Data.API
{
    public enum ServiceFormStatus
    {
        Unknown = 0,
        Unsent = 1,
        Sent = 2
    }
}
