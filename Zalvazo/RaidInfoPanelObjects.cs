/*
 * Serializable group of references to one raid panel's widgets, which PVERaidsListItem fills for
 * an attack or a defend raid.
 */
using System;
using UnityEngine;

[Serializable]
public class RaidInfoPanelObjects
{
    public Collider StartRaidButtonCollider;
    public GameObject StartRaidLockedIcon;
    public GameObject StartRaidButton;
    public UILabel StartRaidButtonLabel;
    public UILabel AvailablePlunderLabel;
    public UIResourceDisplay AvailablePlunder;
    public UILabel RaidNameLabel;
    public UISprite Icon;
    public UISprite ImmortalIcon;
    public GameObject ResourcesRoot;
}
