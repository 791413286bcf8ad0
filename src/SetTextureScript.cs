using UnityEngine;

/// <summary>
/// Holds the materials that textures are set on.
/// </summary>
public class SetTextureScript : MonoBehaviour
{
    public Material[] materials;

    /// <summary>
    /// An index out of range gives null instead of throwing.
    /// </summary>
    public Material GetMaterial(int index)
    {
        if (materials != null && index < materials.Length && index >= 0)
            return materials[index];
        else return null;
    }
}
