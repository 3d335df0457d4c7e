/*
 * Test scene logic that adds a way back to the main scene: the "EndGame" preference is set to 1
 * before E0_CDE loads. It also shows the return screen when the app resumes after a pause.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

public class Logic_Test1 : Logic_Test
{
    private DateTime standbyTime;
    private DateTime switchOnTime;
    private bool paused;
    private TimeSpan resTime;

    public void BackToMainScene()
    {
        PlayerPrefs.SetInt("EndGame", 1);
        SceneManager.LoadScene("E0_CDE");
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            standbyTime = System.DateTime.Now;
            paused = true;
        }
        else
        {
            // A resume with no recorded pause before it is ignored.
            if (!paused)
            {
                return;
            }
            switchOnTime = System.DateTime.Now;
            //calculate the amount of time we have been pause
            resTime = switchOnTime - standbyTime;

            ReturnTablet();
        }
    }
}
