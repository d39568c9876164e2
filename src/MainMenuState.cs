/// <summary>
/// Two main-menu states, where Main is 0 and therefore the default value.
/// </summary>
public enum MainMenuState
{
    Main,
    LevelSelect
}
