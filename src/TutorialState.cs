/// <summary>
/// Tutorial stages; the trailing Length equals 6, the count of the stages before it.
/// </summary>
public enum TutorialState {
    None,
    MainMenu,
    Garage,
    GarageBought,
    LevelSelect,
    Ingame,
    Length
}
