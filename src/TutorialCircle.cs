/*
 * Draws two pulsing rings. Each ring grows from 1.5 to 2 scale while fading from 0.7 alpha to
 * clear, then restarts, with the second ring out of phase with the first. StartCircleAnimation
 * starts the endless loop.
 */
using UnityEngine;
using System.Collections;

public class TutorialCircle : MonoBehaviour 
{
    public UISprite[] circle;

    Vector3 sizeMax = new Vector3(2.0f, 2.0f, 2.0f);
    Vector3 sizeMin = new Vector3(1.5f, 1.5f, 1.5f);

    Color initColor;

    public bool loop = true;

	// Use this for initialization
	void Start () 
    {
        // Start needs at least two entries in circle.
        circle[0].transform.localScale = sizeMax;
        circle[1].transform.localScale = sizeMax;

        initColor = new Color(1, 1, 1, 0.7f);
	}

    public void StartCircleAnimation()
    {
        StartCoroutine(CircleAnmation());
    }

    public IEnumerator CircleAnmation()
    { 
        float timeA = 0;
        // Starting timeB at 0.2 keeps the second ring a fifth of a cycle ahead; at rate 1.4 each
        // cycle lasts about 0.71 seconds.
        float timeB = 0.2f;
        while (true)
        {
            timeA += Global._deltaTime * 1.4f;
            timeB += Global._deltaTime * 1.4f;
            if (timeA >= 1.0f)
            {
                timeA = 0;
            }

            if (timeB >= 1.0f)
            {
                timeB = 0;
            }


			circle[0].cachedTransform.localScale = Vector3.Lerp(sizeMin, sizeMax, timeA);
			circle[1].cachedTransform.localScale = Vector3.Lerp(sizeMin, sizeMax, timeB);

            circle[0].color = new Color(1,1,1, Mathf.Lerp(0.7f, 0, timeA));
            circle[1].color = new Color(1, 1, 1, Mathf.Lerp(0.7f, 0, timeB));

            yield return null;
        }
    }

}
