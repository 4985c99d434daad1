using UnityEngine;

/// <summary>
/// The skinning shader's bone palette: a Vector4 array property, set entry by entry as "name0", "name1", ...
/// </summary>
public static class MaterialVectorArray
{
    public static void BeginVectorArray(this Material material, string name, int length)
    {
        material.SetFloat(name + "Length", length);
    }

    public static void SetVectorArrayEntry(this Material material, string name, int index, Vector4 value)
    {
        material.SetColor(name + index, value);
    }
}
