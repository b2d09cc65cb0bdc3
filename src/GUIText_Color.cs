/*
 * Sets the attached GUIText's material color to labelColor once, during Awake.
 */
using UnityEngine;

[RequireComponent(typeof(GUIText))]
public class GUIText_Color : MonoBehaviour
{
	public Color labelColor;    // public label color

    void Awake()
    {
        GetComponent<GUIText>().material.color = labelColor;
    }
}
