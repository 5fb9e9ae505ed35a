/*
 * Loads the Controller_Development scene when this UI element is clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class SceneSwitcher : MonoBehaviour, IPointerClickHandler
{
    public bool isOver = false;
    
    public void OnPointerClick(PointerEventData eventData)
    {
        SceneManager.LoadScene("Controller_Development");
    }
}
