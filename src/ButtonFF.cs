/*
 * Gives a GameObject a public reference to a ForceField.
 */
using UnityEngine;

public class ButtonFF : MonoBehaviour
{
    public ForceField ForceField;
}
