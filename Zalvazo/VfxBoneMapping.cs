using System;

/// <summary>
/// Ties a named child bone object of a skinned creature to the index of the bone in the skinned
/// model whose animated transform SkinnedAnimation copies onto it, so effects can ride on the bone.
/// A negative index leaves the object unanimated.
/// </summary>
[Serializable]
public class VfxBoneMapping
{
    public string BoneName;
    public int BoneIndex = -1;
}
