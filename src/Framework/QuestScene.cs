/// <summary>A scene of the game's levels.</summary>
public class QuestScene : Scene
{
}
