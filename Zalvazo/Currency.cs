/// <summary>
/// An amount of one resource, e.g. the price of a building tier or a reward. A new Currency is
/// 0 of ResourceMeter.Resource.None, which stands for "costs nothing".
/// </summary>
public class Currency
{
    public uint amount;
    public ResourceMeter.Resource currencyType;

    public Currency()
        : this(0u, ResourceMeter.Resource.None)
    {
    }

    public Currency(uint amount, ResourceMeter.Resource currencyType)
    {
        this.amount = amount;
        this.currencyType = currencyType;
    }
}
