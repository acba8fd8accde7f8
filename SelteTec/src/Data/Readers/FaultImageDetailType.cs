/*
 * Kind of detail for a fault image: none, one dot, two dots or a rectangle.
 */
namespace SelteTec.Data.Readers
{
	public enum FaultImageDetailType
	{
		None = 0,
		Dot = 1,
		TwoDots = 2,
		Rectangle = 3
	}
}
