using System;

public class NMRandom
{
    /// <summary>
    /// One shared unseeded source for the whole game; System.Random is not thread-safe.
    /// </summary>
    static System.Random _randomSource = new System.Random();
    
    // returns number between 0 and 1
    public static float Float()
    {
        return (float)_randomSource.NextDouble();
    }

    // returns number between 0 and 1
    public static double Double()
    {
        return _randomSource.NextDouble();
    }

    // returns number between 0 and parameter
    public static float Float(float max)
    {
        return (float)_randomSource.NextDouble() * max;
    }

    // returns a positive int
    public static int Int()
    {
        return _randomSource.Next();
    }

    // returns a positive int between 0 and max
    public static int Int(int max)
    {
        // Modulo keeps the result in 0..max-1 with a very slight bias; max 0 throws
        // DivideByZeroException.
        return _randomSource.Next() % max;
    }
    
    // returns number between low and high
    public static float Range(float low, float high)
    {
        return low + (high - low) * (float)_randomSource.NextDouble();
    }
    
    // returns int number between low and high
    public static int Range(int low, int high)
    {
        // Returns low..high-1, high excluded; low equal to high throws DivideByZeroException.
        return low + _randomSource.Next() % (high - low);
    }

    // returns random float between -1 and 1
    public static float Neg()
    {
        return Range(-1f, 1f);
    }

    // returns 1 or -1
    public static float PlusMin()
    {
        // Returns -1 or 1 with near-equal odds.
        return Range(-1f, 1f) < 0 ? -1 : 1;
    }
}
