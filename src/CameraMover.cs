/*
 * Eases the camera toward the player every frame and offers a shake coroutine that Player starts
 * on collisions. Both write the same transform while a shake runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraMover : MonoBehaviour
{
    void Update()
    {
        MoveWithPlayer();
    }

    private void MoveWithPlayer()
    {
        Vector3 pos = new Vector2(Player.Instance.transform.position.x, Player.Instance.transform.position.y);
        // Only x and y follow the player; the camera's depth stays at -10.
        pos.z = -10;
        transform.position = Vector3.Lerp(transform.position, pos, Utility.Smoothing);
    }

    public IEnumerator Shake(float mag, float duration)
    {
        Vector3 startPosition = this.transform.localPosition;
        Vector3 shakePosition = startPosition;
        float elapsed = 0f;

        while(elapsed < duration)
        {
            // Each frame picks a new offset around the start position, within ±mag on x and y
            // (±0.5 for Player's call), and eases toward it rather than jumping there.
            shakePosition = startPosition;
            elapsed += Time.deltaTime;

            float randomX = Random.Range(-mag, mag);
            float randomY = Random.Range(-mag, mag);

            shakePosition.x += randomX;
            shakePosition.y += randomY;

            transform.position = Vector3.Lerp(transform.position, shakePosition, Utility.ShakeSmoothing);

            yield return null;
        }
    }
}
