namespace Actions
{
	/// <summary>A turn to local Euler angles; the game only names the type, to stop such turns.</summary>
	public abstract class LocalRotateTo : Action
	{
	}
}
