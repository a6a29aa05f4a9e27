/*
 * Menu button handlers that load the game scene, quit, or toggle a story video that restarts
 * whenever it is shown.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public class MenuButton : MonoBehaviour
{
    public VideoPlayer videoPlayer;
    public GameObject videoplayer;

    public void OnPlayButtonPressed()
    {
        SceneManager.LoadScene("GameScene");
    }

    public void OnExitPressed()
    {
        Application.Quit();
    }

    public void OnStoryButtonPressed()
    {
        if (videoplayer.activeSelf)
        {
            videoplayer.SetActive(false);
        }
        else
        {
            videoplayer.SetActive(true);
            // Rewind first so each reopening plays from the start.
            videoPlayer.time = 0;
            videoPlayer.Play();
        }
    }
}
