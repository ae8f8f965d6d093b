/*
 * Handles the exit prompt's buttons: yes notifies HeGameHandler and quits, no resumes time and
 * removes the prompt.
 */
using UnityEngine;

public class ExitGame : MonoBehaviour
{
    private void ClickYes()
    {
        HeGameHandler.Instance.GameExit();
        Application.Quit();
    }

    private void ClickNo()
    {
        Time.timeScale = 1;
        ApplicationManager.Instance.isTooltipShow = false;
        Destroy(transform.parent.gameObject);
    }
}
