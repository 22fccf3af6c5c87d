using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// シーン遷移とゲーム終了、選択画面の敵キャンバスの表示を受け持つ
/// </summary>
public class SceneManagerScript : MonoBehaviour
{
    public Fade fade;
    public float fadeTime = 1f;

    // 選択画面のみ
    public GameObject enemyCanvas;
    public SelectEnemyModelControllerScript enemyModel;
    public GameObject fightButton;
    public GameObject battleButton;

    // フェードアウトしてからシーンを読み込む。読み込むシーンは止まっていない時間で始まる
    public void FadeAndLoad(int buildIndex)
    {
        UnityEvent onComplete = new UnityEvent();
        onComplete.AddListener(() =>
        {
            Time.timeScale = 1f;
            SceneManager.LoadScene(buildIndex);
        });
        fade.StartFadeOut(fadeTime, onComplete);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void ShowEnemyCanvas(bool isShow)
    {
        enemyCanvas.SetActive(isShow);

        if (isShow)
        {
            enemyModel.MoveStart();
            EventSystem.current.SetSelectedGameObject(fightButton);
        }
        else
        {
            enemyModel.MoveStop();
            EventSystem.current.SetSelectedGameObject(battleButton);
        }
    }
}
