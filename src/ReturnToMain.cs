/*
 * Loads the Menu scene when the left mouse button is pressed while the pointer is over this UI
 * element. The pointer handlers only set isOver, and Update checks for the click.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;


public class ReturnToMain : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public bool isOver = false;

    public void OnPointerEnter(PointerEventData eventData)
    {
        isOver = true;
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        isOver = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (isOver)
        {

            if (Input.GetMouseButtonDown(0) == true)
            {

                SceneManager.LoadScene("Menu");
            }
        }
    }
}
