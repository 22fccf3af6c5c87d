/*
 * Steps through a list of example groups with the arrow keys. It activates the objects of the
 * current group, deactivates those of the group just left, and shows the group's name in a Text.
 */
using UnityEngine.UI;
using UnityEngine;

public class U10PS_ExampleReview : MonoBehaviour {
    public Text exampleName;
    public Example[] examples;

    /// <summary>
    /// -1 means nothing is shown yet, so the first Next from Start shows examples[0] without
    /// deactivating anything. An empty array leaves nothing shown.
    /// </summary>
    private int currentIndex = -1;

    private void Start()
    {
        Next();
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            Previous();
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            Next();
        }
    }

    public void Next()
    {
        // Stepping stops at the last example rather than wrapping, and Previous likewise stops at
        // index 0.
        if (currentIndex + 1 >= examples.Length)
        {
            return;
        }
        if (currentIndex != -1)
        {
            for (int i = 0; i < examples[currentIndex].objects.Length; i++)
            {
                examples[currentIndex].objects[i].gameObject.SetActive(false);
            }
        }
        currentIndex++;
        for (int i = 0; i < examples[currentIndex].objects.Length; i++)
        {
            examples[currentIndex].objects[i].gameObject.SetActive(true);
        }
        exampleName.text = examples[currentIndex].name;
    }

    public void Previous()
    {
        if (currentIndex - 1 < 0)
        {
            return;
        }
        for (int i = 0; i < examples[currentIndex].objects.Length; i++)
        {
            examples[currentIndex].objects[i].gameObject.SetActive(false);
        }
        currentIndex--;
        for (int i = 0; i < examples[currentIndex].objects.Length; i++)
        {
            examples[currentIndex].objects[i].gameObject.SetActive(true);
        }
        exampleName.text = examples[currentIndex].name;
    }
}

/// <summary>
/// One group of objects shown together under one label.
/// </summary>
[System.Serializable]
public class Example
{
    public GameObject[] objects;
    public string name;
}
