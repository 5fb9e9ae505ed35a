/*
 * Types a serialized string into a TextMeshPro one character at a time while the player is within
 * 3 units, and clears it as soon as the player moves away. Update starts AddCharacter only when
 * none is pending, and isAddingText is the flag passed between them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class AdaptiveText : MonoBehaviour
{
    private TextMeshPro textMesh;
    [SerializeField] private string text;
    private bool isAddingText = false;
    private int currentCharacter = 0;
    private List<char> characters = new List<char>();

    private void Start()
    {
        foreach(char c in text)
        {
            characters.Add(c);
        }
        textMesh = GetComponent<TextMeshPro>();
    }

    private void Update()
    {
        if(Vector3.Distance(transform.localPosition, Player.Instance.transform.localPosition) < 3)
        {
            // Typing stops once the shown text equals the full string. A 40-character string fills
            // in about one second at 0.025 s per character.
            if(textMesh.text != text)
            {
                if(!isAddingText)
                {
                    StartCoroutine(AddCharacter());
                }
            }
        } else
        {
            textMesh.text = "";
            currentCharacter = 0;
        }
    }

    private IEnumerator AddCharacter()
    {
        isAddingText = true;
        textMesh.text += characters[currentCharacter].ToString();
        currentCharacter++;
        yield return new WaitForSeconds(0.025f);
        isAddingText = false;
    }
}
