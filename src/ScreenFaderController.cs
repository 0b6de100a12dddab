using UnityEngine;

/// <summary>
/// The scene's screen fader (object "ScreenFader", tag "fader"): a full-screen sprite that dims the
/// scene behind dialogs and blacks it out between scenes, and a top sprite drawn over everything.
/// Fades run on unscaled time, because they are asked for while the game is paused.
/// </summary>
public class ScreenFaderController : MonoBehaviour
{
    /// <summary>
    /// Every scene change goes through the loading level, whose LoadAsyncController loads
    /// GameManagerScript.Instance.NextLoadedScene.
    /// </summary>
    const string LOADING_SCENE = "LoadScene";

    public SpriteRenderer fadeSprite;
    public SpriteRenderer topSprite;

    /// <summary>
    /// A whole fade takes 1 / fadeSpeed seconds.
    /// </summary>
    public float fadeSpeed = 2f;

    Color fadeFrom, fadeTo;
    float fadeProgress = 1f;
    Color topFrom, topTo;
    float topProgress = 1f;
    bool loadNextScene;

    void Update()
    {
        float step = fadeSpeed * IndependentTime.deltaTime;
        if (fadeProgress < 1f)
        {
            fadeProgress = Mathf.MoveTowards(fadeProgress, 1f, step);
            fadeSprite.color = Color.Lerp(fadeFrom, fadeTo, fadeProgress);
        }
        else if (loadNextScene)
        {
            loadNextScene = false;
            Application.LoadLevel(LOADING_SCENE);
        }
        if (topProgress < 1f)
        {
            topProgress = Mathf.MoveTowards(topProgress, 1f, step);
            topSprite.color = Color.Lerp(topFrom, topTo, topProgress);
        }
    }

    /// <summary>
    /// Fades to black, then loads the loading level, which goes on to sceneName.
    /// </summary>
    public void goToNextScene(string sceneName)
    {
        GameManagerScript.Instance.NextLoadedScene = sceneName;
        FadeTo(new Color(0f, 0f, 0f, 1f));
        loadNextScene = true;
    }

    public void setFade(float alpha)
    {
        SetColor(new Color(0f, 0f, 0f, alpha));
    }

    public void clearFade()
    {
        SetColor(new Color(0f, 0f, 0f, 0f));
    }

    public void fadeToColor(float r, float g, float b, float a)
    {
        FadeTo(new Color(r, g, b, a));
    }

    /// <summary>
    /// Fades the sprite out, keeping its colour.
    /// </summary>
    public void fadeOutSprite()
    {
        Color clear = fadeSprite.color;
        clear.a = 0f;
        FadeTo(clear);
    }

    public void setSortingLayer(string layerName)
    {
        fadeSprite.sortingLayerName = layerName;
    }

    public void setTopFade(float alpha)
    {
        topProgress = 1f;
        topSprite.color = new Color(0f, 0f, 0f, alpha);
    }

    public void FadeToClearTopSprite()
    {
        topFrom = topSprite.color;
        topTo = topFrom;
        topTo.a = 0f;
        topProgress = 0f;
    }

    void FadeTo(Color color)
    {
        fadeFrom = fadeSprite.color;
        fadeTo = color;
        fadeProgress = 0f;
    }

    void SetColor(Color color)
    {
        fadeProgress = 1f;
        fadeSprite.color = color;
    }
}
