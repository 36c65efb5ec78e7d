/// <summary>Groups elements: hiding the container hides everything in it.</summary>
public class GameContainer : GameElement
{
}
