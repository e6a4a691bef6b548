using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public class OutroVideo : MonoBehaviour
{
    public VideoPlayer player;
    
    public VideoClip maleOutro;
    public VideoClip femaleOutro;

    public string maleOutroUrl = "/EBP_OutroVideo_Male.mp4";
    public string femaleOutroUrl = "/EBP_OutroVideo_Female.mp4";

    private void Start()
    {
        // The video starts one second after the scene begins.
        Invoke(nameof(StartVideo), 1);
    }

    public void StartVideo()
    {
        //Play the character specific video 
        //Index 0 = Male Student
        //Index 1 = Female Student
        
        if (GameData.CharacterIndex == 0)
        {
            // This is to fix a problem with the WebGl build in Unity6, looks like the player dont manage to load a playlist so we have to write it manually.
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                // WebGL plays the file from StreamingAssets by URL. The clip is still read for its
                // length, so it must stay assigned and match the file.
                player.url = Application.streamingAssetsPath + maleOutroUrl;
                player.Play();
                float length = (float)maleOutro.length;
                // EndScene loads one second after the clip length instead of on a player event. A
                // 30 s clip loads it 31 s after Play.
                Invoke(nameof(OnVideoFinish), length + 1f);
                return;
            }
            
            
            player.clip = maleOutro;
            player.Play();
            float clipLength = (float)maleOutro.length;
            Invoke(nameof(OnVideoFinish), clipLength + 1f);
            return;   
        }

        // For WebGl 
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            player.url = Application.streamingAssetsPath + femaleOutroUrl;
            player.Play();
            float length = (float)femaleOutro.length;
            Invoke(nameof(OnVideoFinish), length + 1f);
            return;
        }
        
        
        player.clip = femaleOutro;
        player.Play();
        float otherPlatformsLength = (float)femaleOutro.length;
        Invoke(nameof(OnVideoFinish), otherPlatformsLength + 1f);
    }

    private void OnVideoFinish()
    {
        // The scene must be in the build's scene list for loading by name to work.
        SceneManager.LoadScene("EndScene");
    }
}
