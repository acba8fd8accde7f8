/*
 * Distinguishes static from dynamic navigation links; Static is the zero default.
 */
namespace SelteTec.Constants
{
    public enum NavLinkType
    {
        Static,
        Dynamic
    }
}
