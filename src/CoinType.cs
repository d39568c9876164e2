/// <summary>
/// 0 is left unnamed on purpose: Coin.SetCoinType reads it as "pick a random type".
/// </summary>
public enum CoinType
{
	Yellow = 1,
	Blue,
	Red
}
