namespace Actions
{
	/// <summary>An action that ends, so that it can take its place in a sequence.</summary>
	public abstract class SingleAction : Action
	{
	}
}
