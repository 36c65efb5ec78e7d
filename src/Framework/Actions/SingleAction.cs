namespace Actions
{
	/// <summary>An action that ends, so that it can take its place in a sequence.</summary>
	public abstract class SingleAction : Action
	{
		/// <summary>The action that undoes this one.</summary>
		public virtual SingleAction Reverse()
		{
			throw new System.NotSupportedException(GetType().Name + " has no reverse");
		}
	}
}
