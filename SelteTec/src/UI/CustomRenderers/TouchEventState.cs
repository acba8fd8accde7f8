/*
 * Phases of a touch: began, moved, cancelled and ended, implicitly 0 to 3.
 */
namespace SelteTec.UI.CustomRenderers
{
	public enum TouchEventState
	{
		Began,
		Moved,
		Cancelled,
		Ended
	}
}
