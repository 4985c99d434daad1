/// <summary>
/// Holds the single bonus value of one resource boost, which ToString prints alone.
/// </summary>
public class BoostResource
{
    public int bonus;


    public BoostResource()
    {
    }

    public override string ToString()
    {
        return string.Format("{0}",
            this.bonus);
    }
}
