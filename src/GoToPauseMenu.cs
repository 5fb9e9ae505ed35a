using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// Shows or hides the pause buttons with Escape by moving them 1000 units on y; while hovered, a
/// click loads the game scene.
/// </summary>
public class GoToPauseMenu : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    Button button1;
    Button button2;
    Button button3;
    Button button4;
    Button button5;
    Button button6;




    bool isInPauseMenu;
    public bool isOver = false;
    // Start is called before the first frame update
    void Start()
    {
        // GameObject.Find only sees active objects, so each named button must exist and be active
        // when Start runs, or GetComponent throws.
        button1 = GameObject.Find("Settings").GetComponent<Button>();
        button2 = GameObject.Find("Pause").GetComponent<Button>();
        button3 = GameObject.Find("Music Off").GetComponent<Button>();
        button4 = GameObject.Find("Music On").GetComponent<Button>();
        button5 = GameObject.Find("Play").GetComponent<Button>();
        button6 = GameObject.Find("Exit To Main Menu").GetComponent<Button>();
       
        // Every button starts 1000 units above its placed position, out of view.
        setButtonoutsideScreen(button1, 1);
        setButtonoutsideScreen(button2, 1);
        setButtonoutsideScreen(button3, 1);
        setButtonoutsideScreen(button4, 1);
        setButtonoutsideScreen(button5, 1);
        setButtonoutsideScreen(button6, 1);

        isInPauseMenu = false;
      
    }
    /// <summary>
    /// height is a sign: 1 moves the button up 1000 units, -1 moves it back down.
    /// </summary>
    void setButtonoutsideScreen(Button button, int height)
    {
        Vector3 pos = button.transform.position;
        pos.y = pos.y + (1000 * height);
        button.transform.position = pos;
    }


    public void OnPointerEnter(PointerEventData eventData)
    {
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
              
                
                SceneManager.LoadScene("Controller_Development");
                Time.timeScale = 1;
            }
        }
           
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Because each toggle moves by the same amount, the buttons only return to their
            // placed positions if nothing else moves them in between.
            if (!isInPauseMenu)
            {
                isInPauseMenu = true;
                setButtonoutsideScreen(button1, -1);

                setButtonoutsideScreen(button2, -1);
                setButtonoutsideScreen(button3, -1);

                setButtonoutsideScreen(button4, -1);
                setButtonoutsideScreen(button5, -1);
                setButtonoutsideScreen(button6, -1);
            }
            else
            {
                isInPauseMenu = false;
                setButtonoutsideScreen(button1, 1);

                setButtonoutsideScreen(button2, 1);
                setButtonoutsideScreen(button3, 1);

                setButtonoutsideScreen(button4, 1);
                setButtonoutsideScreen(button5, 1);

                setButtonoutsideScreen(button6, 1);

            }


        }
    }


}
