/*
 * Menu window whose buttons hide it and then continue, reload the active scene, or load Home
 * asynchronously; the options button opens the Options window without hiding this one.
 */
using UnityEngine;

public class MenuWindow : Window
{
    // Продолжить игру
    public void Contineu()
    {
        EnableMainWindow(false);
    }
    // Рестарт
    public void Restart()
    {
        EnableMainWindow(false);
        ScenesController.LoadScene(ScenesController.GetActiveSceneName());
    }
    // Домой 
    public void ToHome()
    {
        EnableMainWindow(false);
        ScenesController.LoadSceneAsync(Scenes.Home);
    }
    // Настройки
    public void EnableOptions()
    {
        Options.Instance.EnableOptionsWindow(true);
    }
    // Основное окно
    public void EnableMainWindow(bool value)
    {
        this.gameObject.SetActive(value);
    }
}
