// The levels of a world in story mode.
public class CArcadeManager
{
	public enum LEVELS
	{
		LEVEL_1,
		LEVEL_MAX = 9
	}
}
