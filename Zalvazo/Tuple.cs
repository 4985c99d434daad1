/// <summary>
/// Small immutable groupings of two to four values, read through First..Fourth. Declared in the
/// global namespace, so it is the Tuple the game's files see even where they import System.
/// </summary>
public class Tuple<T1, T2>
{
    public Tuple(T1 first, T2 second)
    {
        First = first;
        Second = second;
    }

    public T1 First { get; private set; }
    public T2 Second { get; private set; }
}

public class Tuple<T1, T2, T3>
{
    public Tuple(T1 first, T2 second, T3 third)
    {
        First = first;
        Second = second;
        Third = third;
    }

    public T1 First { get; private set; }
    public T2 Second { get; private set; }
    public T3 Third { get; private set; }
}

public class Tuple<T1, T2, T3, T4>
{
    public Tuple(T1 first, T2 second, T3 third, T4 fourth)
    {
        First = first;
        Second = second;
        Third = third;
        Fourth = fourth;
    }

    public T1 First { get; private set; }
    public T2 Second { get; private set; }
    public T3 Third { get; private set; }
    public T4 Fourth { get; private set; }
}

public static class Tuple
{
    public static Tuple<T1, T2> Create<T1, T2>(T1 first, T2 second)
    {
        return new Tuple<T1, T2>(first, second);
    }

    public static Tuple<T1, T2, T3> Create<T1, T2, T3>(T1 first, T2 second, T3 third)
    {
        return new Tuple<T1, T2, T3>(first, second, third);
    }

    public static Tuple<T1, T2, T3, T4> Create<T1, T2, T3, T4>(T1 first, T2 second, T3 third, T4 fourth)
    {
        return new Tuple<T1, T2, T3, T4>(first, second, third, fourth);
    }
}
