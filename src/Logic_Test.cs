/*
 * Base behaviour for timed test scenes. Awake records the start time, takes the duration from the
 * current exercise (3 when there is none), and loads the beep and the person's music, either a
 * file from the case study or a built-in song. LateUpdate waits for the duration to pass, then
 * runs the subclass hook MyActions, plays the beep and shows the return screen bipTime seconds
 * later, only once. PlayPersonMusic plays the person's clip in three-second bursts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ElicitIce;

public class Logic_Test : MonoBehaviour
{
    protected float initTime;
    protected float duration;
    private float bipTime;
    public bool ended;

    public AudioSource aS;
    protected AudioClip endAc, personAc;
    public GameObject returnTablet;
	
    private void Awake()
	{
		initTime = Time.time;
        if (E0_Logic_Main.cEx != null)
		{
			// The duration is compared against Time.time, so it is in seconds; e.g. 60 ends the
			// test one minute after Awake.
			duration = E0_Logic_Main.cEx.duration;
		}
		else
		{
			duration = 3;
		}

		bipTime = 3;
        endAc = Resources.Load<AudioClip>("bip");

        // With no current case study, personAc stays null.
        if (E0_Logic_Main.cCs != null)
        {
            if (E0_Logic_Main.cCs.music != string.Empty)
            {
                StartCoroutine(LoadSound());
            }
            else
            {
                personAc = Resources.Load<AudioClip>("cancionfondo");
            }
        }
	}

    private void LateUpdate()
	{
		if(ended == true){
			return;
		}
		// ended is set after the first pass, so the end steps run once; because the field is
		// public, setting it from outside also stops the timer.
		if(Time.time - initTime >= duration){
            MyActions();
            PlayEnd ();
            Invoke("ReturnTablet", bipTime);
            ended = true;
		}
	}

	public void PlayEnd()
	{
        if (aS.isPlaying)
        {
            StopMusic();
        }
        // A pause still due from the person's music would cut the beep.
        CancelInvoke("StopMusic");

        aS.clip = endAc;
		aS.Play ();
	}


    public void PlayPersonMusic()
	{
        // While the end beep is playing, the person's music is ignored.
        if (aS.clip == endAc && aS.isPlaying)
        {
            return;
        }

        if (aS.clip != personAc)
        {
            aS.clip = personAc;
        }

        aS.Play ();
        // The person's music plays for three seconds from the last start and is paused, not
        // stopped.
        CancelInvoke("StopMusic");
        Invoke("StopMusic", 3f);
    }

    public void StopMusic()
	{
        aS.Pause();
    }

    public void ReturnTablet()
    {
        returnTablet.gameObject.SetActive(true);
    }

    public virtual void MyActions()
	{

	}

    /// <summary>
    /// The clip arrives some frames after Awake, so personAc is null until the load finishes; on a
    /// load error it stays unset.
    /// </summary>
    private IEnumerator LoadSound()
    {
        using (var www = new WWW("file://" + E0_Logic_Main.cCs.music))
        {
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Invoke("ResetErrorText", 3f);
            }
            else
            {
                personAc = www.GetAudioClip();
            }
        }
    }
}
