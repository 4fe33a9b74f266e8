/*
 * Game event carrying a BoosterType and an IsSuccess flag together.
 */
using MasterChief;

public class PlaceBoosterEvent : GameEvent
{
	public bool IsSuccess
	{
		get; set;
	}

	public BoosterType Type
	{
		get; set;
	}
}
