/*
 * Shows exactly one of five screen canvases for the current States value, plus the top canvas on
 * every screen except the case-study list. The start state comes from the "State" PlayerPrefs key
 * when present, so a scene reload can reopen a chosen screen. ChangeState takes the state as an
 * int so UI events can set it.
 */
using UnityEngine;

public class E0_UI_Main : MonoBehaviour
{
    //States
    public enum States { cde, info, interview, test, results }

    //Canvas
    public Canvas cdeCanvas;
    public Canvas topCanvas;
    public Canvas infoCdeCanvas;
    public Canvas interviewCdeCanvas;
    public Canvas testCdeCanvas;
    public Canvas resultsCdeCanvas;
    

    //Params
    public States screenState = States.cde;

    private void Start()
    {
        if (PlayerPrefs.HasKey("State"))
        {
            // A stored value outside 0–4 matches no case below, leaving all five screen canvases
            // hidden.
            screenState = (States)PlayerPrefs.GetInt("State");
        }else
        {
            screenState = States.cde;
        }
        CheckState();
    }
    //Method that control changes in state to enable the optimal UI
    public void CheckState()
    {
        //before checking we disable everything
        cdeCanvas.gameObject.SetActive(false);
        infoCdeCanvas.gameObject.SetActive(false);
        interviewCdeCanvas.gameObject.SetActive(false);
        testCdeCanvas.gameObject.SetActive(false);
        resultsCdeCanvas.gameObject.SetActive(false);

        //Enable optimal canvas
        switch (screenState)
        {
            case States.cde:
                cdeCanvas.gameObject.SetActive(true);
                break;

            case States.info:
                infoCdeCanvas.gameObject.SetActive(true);
                break;

            case States.interview:
                interviewCdeCanvas.gameObject.SetActive(true);
                break;

            case States.test:
                testCdeCanvas.gameObject.SetActive(true);
                break;

            case States.results:
                resultsCdeCanvas.gameObject.SetActive(true);
                break;
        }
        // The top canvas is hidden only on the list screen and switched on only when it is
        // currently inactive.
        if (screenState == States.cde)
        {
            topCanvas.gameObject.SetActive(false);
        }
        else
        {
            if (!topCanvas.gameObject.activeSelf)
            {
                topCanvas.gameObject.SetActive(true);
            }
        }
    }

    public void ChangeState(int n)
    {
        //gets a value, changes state and check it
        screenState = (States)n;
        CheckState();
    }
}
