/*
 * Email app choices, numbered 0 to 2.
 */
namespace SelteTec.Pages.ServiceForms.Base
{
    public enum AppleEmailApp
    {
        Gmail = 0,
        Outlook = 1,
        Mail = 2
    }
}
