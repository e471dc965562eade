/// <summary>
/// Holds two nested enums: three drive types and three screen states.
/// </summary>
public class Enums
{
    public enum DriveType
    {
        Wheel,
        Acc,
        Arrows
    }

    public enum ScreenState
    {
        StartScreen,
        ChooseScreen,
        GameScreen
    }
}
