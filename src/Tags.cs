/*
 * Tag and name constants. Player1 and Player2 are assigned to the fighters' GameObjects and
 * compared to tell the sides apart, so they must match tags defined in the project.
 */
using UnityEngine;

public class Tags : MonoBehaviour {

    public const string Player1 = "Player1";
    public const string Player2 = "Player2";
    public const string Player1Effect = "Player1Effect";
    public const string Player2Effect = "Player2Effect";
    public const string CameraRoot = "CameraRoot";
    public const string Player1Type = "Player1Type";
    public const string Player2Type = "Player2Type";
    public const string Player1NameType = "Player1NameType";
    public const string Player2NameType = "Player2NameType";
}
