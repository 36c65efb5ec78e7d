/// <summary>The attributes of one kind of level, as LevelController reads them from the scenario.</summary>
public interface ILevelModel
{
}
