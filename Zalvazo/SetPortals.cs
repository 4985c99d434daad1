using System;

/// <summary>
/// This behavior limits the number of portals a player can have
/// </summary>
public class SetPortals : BehaviorBase
{
    public int quantity = 0;                 // Number of portals the player may have

    public SetPortals()
        : base()
    {
    }

    public SetPortals( SetPortals other )
        : base( other )
    {
        this.quantity = other.quantity;
    }

    public override BehaviorBase Clone()
    {
        return new SetPortals( this );
    }

    #region Callbacks (need to override if inherited)

    public override UpdateResult UpgradeBuilding()
    {
        // Above four, the list is not padded at all.
        if (this.quantity > 4)
        {
            return UpdateResult.Exec;
        }

        // pad the portal list with empty entries up to the quantity, so that portal plug sounds are synchronized
        while (GameManager.CurrentPlayer.portals.Count < this.quantity)
        {
            GameManager.CurrentPlayer.portals.Add( null );
        }
        
        return UpdateResult.Exec;
    }

    #endregion
}
