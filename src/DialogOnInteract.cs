using UnityEngine;

public class DialogOnInteract : MonoBehaviour, I_Interactable
{
    private DialogController dc;
    private void Awake()
    {
        dc = GetComponent<DialogController>();
    }
    public void Use(Player player)
    {
        // Always opens the first entry of the dialog list, so repeated talks replay the same line.
        dc.ShowDialog(0);
    }
    public string GetName()
    {
        return "Talk";
    }
}
