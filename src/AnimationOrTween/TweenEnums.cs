/*
 * Defines tween direction, disable and enable choices; DisableCondition values line up with
 * Direction's signs.
 */
namespace AnimationOrTween
{
	public enum Direction
	{
	    Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	public enum EnableCondition
	{
	    DoNothing = 0,
	    EnableThenPlay = 1,
	}
}
