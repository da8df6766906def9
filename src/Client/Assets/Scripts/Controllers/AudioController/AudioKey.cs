/// <summary>
/// Sound names; AudioController.PlaySound plays the clip at each value's index.
/// </summary>
public enum AudioKey
{
    Click,
    Hit,
    Coin,
    Bonus,
    Mistake,
    Hint1,
    Hint2,
    HintReady,
    ColorComplete,
    LevelComplete,
    Gameover,
    Star1,
    Star2,
    Star3
}
