/*
 * End-of-level window. Show turns the mistake count into one to three stars, fills in the coins
 * and localized titles, and then reveals the stars with sounds over time. NextLevel either goes
 * back to the Home scene or reloads the current scene.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Finish : Window
{
    [SerializeField] private List<GameObject> stars = new List<GameObject>();
    [SerializeField] private TextMeshProUGUI levelWindowNameText = null;
    [SerializeField] private TextMeshProUGUI levelNameText = null;
    [SerializeField] private TextMeshProUGUI coinsCountText = null;

    public List<GameObject> Stars { get => stars; set => stars = value; }
    public TextMeshProUGUI LevelWindowNameText { get => levelWindowNameText; set => levelWindowNameText = value; }
    public TextMeshProUGUI LevelNameText { get => levelNameText; set => levelNameText = value; }
    public TextMeshProUGUI CoinsCountText { get => coinsCountText; set => coinsCountText = value; }


    public void Show(int mistakes, int coins, int world, int level)
    {
        // 0 mistakes gives 3 stars, 1 gives 2, and 2 or more give 1. Negative counts keep 3.
        int starsCount = 3;

        if(mistakes > 0)
        {
            if(mistakes <= 1)
            {
                starsCount = 2;
            }
            else if(mistakes <= 2)
            {
                starsCount = 1;
            }
            else
            {
                starsCount = 1;
            }
        }

        // The object must be active before StartCoroutine, because Unity will not start a
        // coroutine on an inactive game object.
        gameObject.SetActive(true);
        CoinsCountText.text = coins.ToString();
        StartCoroutine(ShowStars(starsCount));
        LevelWindowNameText.text = Localizator.GetText("finish_quality_" + starsCount.ToString() + "_txt");
        LevelNameText.text = Localizator.GetText("world_" + world.ToString() + "_level_" + level.ToString());
    }

    public void NextLevel()
    {
        // Level 1 switches the world to LastWorld and opens Home on the last level page. Any other
        // level reloads the active scene by its name.
        if(PlayerController.Instance.CurrentPlayerData.CurrentLevel == 1)
        {
            PlayerController.Instance.CurrentPlayerData.CurrentWorld = PlayerController.Instance.CurrentPlayerData.LastWorld;
            HomeController.EnableLastLevelPage = true;
            ScenesController.LoadSceneAsync(Scenes.Home);
            return;
        }

        ScenesController.LoadScene(ScenesController.GetActiveSceneName());
    }

    IEnumerator ShowStars(int starsCount)
    {
        // The first star appears after 1.25 s, then one more every 0.75 s. With 2 stars, for
        // example, the sounds play at 1.25 s and 2.0 s. Stars must hold at least starsCount
        // entries.
        yield return new WaitForSeconds(1.25f);
        for (int i = 0; i < starsCount; i++)
        {
            switch (i)
            {
                case 0:
                    AudioController.PlaySound(AudioKey.Star1);
                    break;
                case 1:
                    AudioController.PlaySound(AudioKey.Star2);
                    break;
                case 2:
                    AudioController.PlaySound(AudioKey.Star3);
                    break;
            }

            Stars[i].SetActive(true);
            yield return new WaitForSeconds(0.75f);
        }
    }
}
