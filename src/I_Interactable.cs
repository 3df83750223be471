/// <summary>
/// Anything the player can aim at and use: the aim label shows GetName, E calls Use.
/// </summary>
public interface I_Interactable
{
    string GetName();
    void Use(Player player);
}
