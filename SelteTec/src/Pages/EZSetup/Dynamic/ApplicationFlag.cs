/*
 * Bit flags, so applications combine: SpaceHeating | DomesticHotWater is 3, and None is 0.
 */
using System;


namespace SelteTec.Pages.EZSetup.Dynamic
{
	[Flags]
	public enum ApplicationFlag
	{
		None = 0,
		SpaceHeating = 1 << 0,
		DomesticHotWater = 1 << 1,
		Other = 1 << 2
	}
}
