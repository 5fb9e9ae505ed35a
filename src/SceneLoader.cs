/*
 * A menu button that loads the scene named in sceneName when clicked. It grows smoothly to 110% of
 * its starting scale while hovered and shrinks back when the pointer leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public string sceneName;
    Vector3 scale;
    private bool isHovering = false;

    public void OnPointerClick(PointerEventData eventData)
    {
        SceneManager.LoadScene(sceneName);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isHovering = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isHovering = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Recorded once at Start as the resting size. For example, a scale of 1 eases toward 1.1
        // on hover and back to 1 afterward.
        scale = this.transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        if(isHovering)
        {
            this.transform.localScale = Vector3.Lerp(this.transform.localScale, scale*1.1f, Utility.Smoothing);
        } else
        {
            this.transform.localScale = Vector3.Lerp(this.transform.localScale, scale, Utility.Smoothing);
        }
    }
}
