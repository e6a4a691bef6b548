using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

/// <summary>
/// Plays intro video based on the chosed player skin character and then loads the first level.
/// </summary>
public class IntroVideo : MonoBehaviour
{
    public VideoPlayer player;
    public VideoClip maleIntro;
    public VideoClip femaleIntro;

    public string maleIntroUrl = "/EBP_IntroVideo_Male.mp4";
    public string femaleIntroURL = "/EBP_IntroVideo_Female.mp4";

    private void Start()
    {
        // Delay start to enable the video to load.
        Invoke("StartVideo", 1);
    }

    private void StartVideo()
    {
        // Directs the video acording to the player skin chosed.
        if (GameData.CharacterIndex == 0)
        {
            // supports Video url to be loaded on WebGL.
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                player.url = Application.streamingAssetsPath + maleIntroUrl;
                player.Play();
                float duration = (float)maleIntro.length;

                Invoke("OnVideoFinish", duration + 1);
            }
            else
            {
                player.clip = maleIntro;
                player.Play();
                float duration = (float)maleIntro.length;

                Invoke("OnVideoFinish", duration + 1);
            }
        }
        else
        {
            // supports Video url to be loaded on WebGL.
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                player.url = Application.streamingAssetsPath + femaleIntroURL;
                player.Play();
                float duration = (float)femaleIntro.length;
                Invoke("OnVideoFinish", duration + 1);
            }
            else
            {
                player.clip = femaleIntro;
                player.Play();
                float duration = (float)femaleIntro.length;

                Invoke("OnVideoFinish", duration + 1);
            }
        }
    }

    private void OnVideoFinish()
    {
        GameData.seenIntro = true;
        // Load first level.
        SceneManager.LoadScene(GameData.levelToLoad);
    }
}
