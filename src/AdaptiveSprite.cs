/*
 * Changes a prop's draw order depending on whether the player is above the top of its collider,
 * and plays a scale bounce on its first child when StartBounce is called, as Player does on
 * collision. Start needs child 0 and a BoxCollider2D on this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdaptiveSprite : MonoBehaviour
{
    public AnimationCurve bounceCurve;

    private SpriteRenderer spriteRenderer;
    private BoxCollider2D coll;
    private Vector3 startScale;
    private Transform child;


    private void Start()
    {
        child = transform.GetChild(0);
        startScale = child.transform.localScale;
        spriteRenderer = child.GetComponent<SpriteRenderer>();
        coll = GetComponent<BoxCollider2D>();
    }

    private void Update()
    {
        if(Player.Instance.transform.position.y > coll.bounds.max.y)
        {
            spriteRenderer.sortingOrder = 2;
        } else
        {
            spriteRenderer.sortingOrder = 0;
        }
    }

    public void StartBounce()
    {
        // Stopping running coroutines first keeps two bounces from fighting over the child's
        // scale.
        StopAllCoroutines();
        StartCoroutine(Bounce(3f));
    }

    private IEnumerator Bounce(float speed)
    {
        float elapsed = 0f;
        while(elapsed < 1f)
        {
            // With speed 3 the loop lasts about a third of a second. On the last frame elapsed can
            // pass 1, so the curve is read slightly past its end.
            elapsed += Time.deltaTime * speed;
            child.localScale = Vector3.Lerp(child.localScale, startScale * bounceCurve.Evaluate(elapsed), Utility.BounceSmoothing);
            yield return null;
        }
    }
}
