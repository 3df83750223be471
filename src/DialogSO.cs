/*
 * Asset that stores dialog lines, which DialogController reads by index.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/Dialog")]
public class DialogSO : ScriptableObject
{
    [TextArea]
    public string[] dialogs;
}
