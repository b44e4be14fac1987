using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Fades the screen out, loads the scene, and fades back in.
/// </summary>
public class FadePanel : Singleton<FadePanel>
{
    public void LoadLevel(string sceneName)
    {
        CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup == null)
        {
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
            canvasGroup.alpha = 0f;
        }
        canvasGroup.DOFade(1f, 0.5f).OnComplete(() => {
            SceneManager.LoadScene(sceneName);
            canvasGroup.DOFade(0f, 0.5f);
        });
    }
}
