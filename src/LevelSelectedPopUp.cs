/*
 * Prepares the selected-level pop-up each time it is enabled. It calculates star scores, hides the
 * tutorial object, and shows the ad buttons only after enough start-level losses. Init then sets
 * the background: a named sprite is loaded through a coroutine, otherwise the current map
 * location's background is used. Init also passes any loading tutorial name to the loading screen.
 * PlayGame starts the level, and ClosePage resets booster state and goes back to the previous
 * page.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class LevelSelectedPopUp : MonoBehaviour
{
    public GameObject playTut;
    public GameObject[] AdsButtons;

    private void OnEnable()
    {
        Level level = Level.all[LevelProfile.main.level];
        level.CalculateStarScores();

        playTut.SetActive(false);

        bool waitPays = false;
        // With AdsStartLevelLoseCount at 1 the buttons stay hidden; at 2 or more they all show.
        if (ProfileAssistant.main.local_profile.AdsStartLevelLoseCount >= 2)
        {
            waitPays = true;
        }
        foreach (GameObject btn in AdsButtons)
        {
            btn.SetActive(waitPays);
        }

        // Runs on every enable, so the background and tutorial name follow whichever level is
        // selected now.
        Init();
    }

    public void ClosePage()
    {
        SUBoosterButton.Reset();
        UIAssistant.main.ShowPreviousPage();
    }

    public void PlayGame()
    {
        // Clicks are ignored while CPanel.uiAnimation is positive.
        if (CPanel.uiAnimation > 0)
            return;

        FieldAssistant.main.StartLevel();
    }

    private void Init()
    {
        // Without a LevelMap, the background and tutorial name are left unchanged.
        if (LevelMap.main != null)
        {
            LevelProfile profile = Level.all[LevelProfile.main.level].FirstStageProfile;

            if (!String.IsNullOrEmpty(profile.backgroundName))
            {
                StartCoroutine(LoadBackgroundRoutine(profile.backgroundName));
            }
            else
            {
                FieldBackground.background = LevelMap.main.CurrentLocation.background;
                Image[] bgrdImageArr = transform.GetComponentsInChildren<Image>(true)
                    .Where(t => t.name == "BackgroundImage")
                    .ToArray();
                foreach (var img in bgrdImageArr)
                    img.sprite = FieldBackground.background;
            }

            LoadingScreen loadingScreen = SessionAssistant.main.BaseUI.GetComponentInChildren<LoadingScreen>(true);
            if (!String.IsNullOrEmpty(profile.loadingTutorialName))
            {
                loadingScreen.TutorialName = profile.loadingTutorialName;
            }
        }
    }

    private IEnumerator LoadBackgroundRoutine(string bgrdName)
    {
        // The location background is assigned first, so each image keeps a sprite when the named
        // one is not found or the bundle callback never runs.
        FieldBackground.background = LevelMap.main.CurrentLocation.background;
        Image[] bgrdImageArr = transform.GetComponentsInChildren<Image>(true)
            .Where(t => t.name == "BackgroundImage").ToArray();
        foreach (var img in bgrdImageArr)
        {
            img.sprite = FieldBackground.background;

            if (!String.IsNullOrEmpty(bgrdName))
            {
                // Local sprites are matched by ItemID without waiting, and continue skips the
                // bundle load for this image.
                if (GameVariant.main.AssetsBundlesType == AssetsPathType.Local)
                {
                    ItemSprites.ItemSpriteInfo[] bgrdSprites = ContentAssistant.main
                        .GetPrefab<ItemSprites>("BackgroundSprites").Sprites;
                    ItemSprites.ItemSpriteInfo bgrdSprite = bgrdSprites.FirstOrDefault(x => x.ItemID == bgrdName);
                    if (bgrdSprite != null)
                    {
                        img.sprite = bgrdSprite.SpriteRef;
                    }
                    continue;
                }

                // The bundle path uses the real profile's current map number, and each image's
                // load is awaited in turn.
                yield return AssetBundleLoader.main.LoadPrefab<Texture2D>(
                    $"levels_bg/map{ProfileAssistant.main.RealLocalProfile.CurrentMap}_level_bg", bgrdName, texture =>
                    {
                        Sprite bgSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f),
                            100.0f);
                        if (bgSprite != null)
                        {
                            img.sprite = bgSprite;
                        }
                    }, null);
            }
        }
    }
}
