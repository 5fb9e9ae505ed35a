/*
 * Shows and hides a set of pause menu buttons with Escape. While the pointer is over this element,
 * it freezes time and loads the Controller_Development scene on a click. Start finds the six
 * buttons by object name, so each name must exist in the scene, and hides them by moving them 1000
 * units up. Escape then moves all of them down or back up together, and isInPauseMenu tracks which
 * way.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class GoToPauseMenu : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    Button settingsButton;
    Button pauseButton;
    Button musicOffButton;
    Button musicOnButton;
    Button playButton;
    Button exitToMainMenuButton;




    /// <summary>
    /// True while the buttons sit at their on-screen position. It must flip in step with every
    /// move, or a toggle would push them another 1000 units away.
    /// </summary>
    bool isInPauseMenu;
    public bool isOver = false;
    // Start is called before the first frame update
    void Start()
    {
        settingsButton = GameObject.Find("Settings").GetComponent<Button>();
        pauseButton = GameObject.Find("Pause").GetComponent<Button>();
        musicOffButton = GameObject.Find("Music Off").GetComponent<Button>();
        musicOnButton = GameObject.Find("Music On").GetComponent<Button>();
        playButton = GameObject.Find("Play").GetComponent<Button>();
        exitToMainMenuButton = GameObject.Find("Exit To Main Menu").GetComponent<Button>();
       
        setButtonoutsideScreen(settingsButton, 1);
        setButtonoutsideScreen(pauseButton, 1);
        setButtonoutsideScreen(musicOffButton, 1);
        setButtonoutsideScreen(musicOnButton, 1);
        setButtonoutsideScreen(playButton, 1);
        setButtonoutsideScreen(exitToMainMenuButton, 1);

        isInPauseMenu = false;
      
    }
    /// <summary>
    /// direction 1 moves the button up 1000 units, -1 moves it back down.
    /// </summary>
    void setButtonoutsideScreen(Button button, int direction)
    {
        Vector3 pos = button.transform.position;
        pos.y = pos.y + (1000 * direction);
        button.transform.position = pos;
    }


    public void OnPointerEnter(PointerEventData eventData)
    {
        // isOver lets Update poll the mouse button, because this handler only reports hover.
        isOver = true;
        // Hovering freezes time right away; leaving or clicking sets timeScale back to 1.
        Time.timeScale = 0;
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        isOver = false;
        Time.timeScale = 1;
    }

    // Update is called once per frame
    void Update()
    {
       
        if (isOver)
        {
           
            if (Input.GetMouseButtonDown(0) == true)
            {
              
                
                // Time.timeScale is global and survives a scene load, so it is set back to 1 here.
                // Otherwise the new scene would start frozen from the hover.
                SceneManager.LoadScene("Controller_Development");
                Time.timeScale = 1;
            }
        }
           
        // Escape is read whether or not the pointer is over this element.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!isInPauseMenu)
            {
                isInPauseMenu = true;
                setButtonoutsideScreen(settingsButton, -1);

                setButtonoutsideScreen(pauseButton, -1);
                setButtonoutsideScreen(musicOffButton, -1);

                setButtonoutsideScreen(musicOnButton, -1);
                setButtonoutsideScreen(playButton, -1);
                setButtonoutsideScreen(exitToMainMenuButton, -1);
            }
            else
            {
                isInPauseMenu = false;
                setButtonoutsideScreen(settingsButton, 1);

                setButtonoutsideScreen(pauseButton, 1);
                setButtonoutsideScreen(musicOffButton, 1);

                setButtonoutsideScreen(musicOnButton, 1);
                setButtonoutsideScreen(playButton, 1);

                setButtonoutsideScreen(exitToMainMenuButton, 1);

            }


        }
    }


}
