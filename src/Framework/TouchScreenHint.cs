namespace Engine
{
	/// <summary>On a touch screen there is no cursor: the hand cursor points to the zone for a while.</summary>
	public static class TouchScreenHint
	{
		public static void ShowNavigationCursor(ActiveZone zone, float time)
		{
			if (!App.isPhone) return;
			App.OverrideCursor(Cursor.Type.Hand);
			zone.AddTimer(time, (timer) => App.OverrideCursor(null));
		}
	}
}
