/*
 * Modes for a bottom button: normal, back, next or page link, implicitly 0 to 3.
 */
namespace SelteTec.UI.CustomRenderers
{
    public enum AEBottomButtonMode
    {
        Normal,
        BackButton,
        NextButton,
        PageLinkButton
    }
}
