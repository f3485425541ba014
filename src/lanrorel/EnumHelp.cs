/*
 * GameType combines ad and pay flags, and GameMode selects a game.
 */
namespace lanrorel
{
	public enum GameType
	{
		noADnoPay,
		noADhasPay,
		hasADnoPay,
		hasADhasPay
	}

	public enum GameMode
	{
		lanrorel,
		lormelix,
		cqpz,
        stackball,
	}
}
