/// <summary>
/// Supported markets for UniRate. Markets are stores into which developers push builds.
/// </summary>
public enum UniRateMarketType
{  
	/// <summary>
	/// The order sets each member's integer value, so reordering changes what stored values mean.
	/// </summary>
	GooglePlay,
	AmazonAppstore
}
