/*
 * Both video scenes are run for each character on a desktop and a web build: each case wires a
 * VideoPlayer and male and female clips into the component, then checks when playback starts,
 * which source it uses and when the next scene loads. EngineHost.Platform is static, so Dispose
 * puts it back after each case.
 */
using System;
using EbpGame.Example;
using UnityEngine;
using UnityEngine.Video;
using Xunit;

namespace EbpGame.Tests
{
    /// <summary>The intro and outro videos (IntroVideo, OutroVideo), started by their scene.</summary>
    public class IntroAndOutroVideoTests : SceneTest, IDisposable
    {
        [Theory]
        [InlineData("Intro", 0, RuntimePlatform.WindowsPlayer)]
        [InlineData("Intro", 1, RuntimePlatform.WindowsPlayer)]
        [InlineData("Intro", 0, RuntimePlatform.WebGLPlayer)]
        [InlineData("Intro", 1, RuntimePlatform.WebGLPlayer)]
        [InlineData("Outro", 0, RuntimePlatform.WindowsPlayer)]
        [InlineData("Outro", 1, RuntimePlatform.WindowsPlayer)]
        [InlineData("Outro", 0, RuntimePlatform.WebGLPlayer)]
        [InlineData("Outro", 1, RuntimePlatform.WebGLPlayer)]
        public void TheCharactersClipPlaysAfterOneSecondAndTheNextSceneLoadsOneSecondAfterItsEnd(string kind, int character, RuntimePlatform platform)
        {
            GameData.CharacterIndex = character;
            GameData.levelToLoad = "Level2";
            EngineHost.Platform = platform;
            MonoBehaviour video = kind == "Intro" ? Scene.Add<IntroVideo>("IntroVideo") : Scene.Add<OutroVideo>("OutroVideo");
            var screen = Scene.Add<VideoPlayer>("Screen");
            var clip = new VideoClip { name = "Female", length = 20 };
            video.Set("player", screen).Set("male" + kind, new VideoClip { name = "Male", length = 10 }).Set("female" + kind, clip);
            // Character 0 plays the male clip (10 s) and character 1 the female one (20 s).
            if (character == 0) clip = video.Get<VideoClip>("male" + kind);

            EngineHost.Run(0.9f);
            Assert.False(screen.isPlaying);
            EngineHost.Run(0.2f);
            Assert.True(screen.isPlaying);
            // Web builds play from a streaming-assets URL built from the kind and clip name; other
            // platforms assign the clip itself.
            if (platform == RuntimePlatform.WebGLPlayer)
                Assert.Equal(Application.streamingAssetsPath + $"/EBP_{kind}Video_{clip.name}.mp4", screen.url);
            else
                Assert.Same(clip, screen.clip);

            // By now 1.1 + length + 0.8 seconds have passed and nothing is loaded; 0.2 s more
            // crosses one second after the clip's end, when the intro loads levelToLoad and the
            // outro loads EndScene, and only the intro sets seenIntro.
            EngineHost.Run((float)clip.length + 0.8f);
            Assert.Null(EngineHost.LoadedScene);
            EngineHost.Run(0.2f);
            Assert.Equal(kind == "Intro" ? "Level2" : "EndScene", EngineHost.LoadedScene);
            Assert.Equal(kind == "Intro", GameData.seenIntro);
        }

        public void Dispose()
        {
            EngineHost.Platform = RuntimePlatform.LinuxPlayer;
        }
    }
}
