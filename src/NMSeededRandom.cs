using System;

/// <summary>
/// Same API as NMRandom but with its own source, so a fixed seed repeats the same sequence.
/// </summary>
public class NMSeededRandom
{
    private System.Random _randomSource;
    
    public NMSeededRandom()
    {
        _randomSource = new System.Random();
    }

    public NMSeededRandom(int seed)
    {
        _randomSource = new System.Random(seed);
    }
    
    // returns number between 0 and 1
    public float Float()
    {
        return (float)_randomSource.NextDouble();
    }

    // returns number between 0 and 1
    public double Double()
    {
        return _randomSource.NextDouble();
    }

    // returns number between 0 and parameter
    public float Float(float max)
    {
        return (float)_randomSource.NextDouble() * max;
    }

    // returns a positive int
    public int Int()
    {
        return _randomSource.Next();
    }

    // returns a positive int between 0 and max
    public int Int(int max)
    {
        // Returns 0..max-1; max 0 throws.
        return _randomSource.Next() % max;
    }
    
    // returns number between low and high
    public float Range(float low, float high)
    {
        return low + (high - low) * (float)_randomSource.NextDouble();
    }
    
    // returns int number between low and high
    public int Range(int low, int high)
    {
        // Upper bound is exclusive, as in NMRandom.Range.
        return low + _randomSource.Next() % (high - low);
    }

    // returns random float between -1 and 1
    public float Neg()
    {
        return Range(-1f, 1f);
    }

    // returns 1 or -1
    public float PlusMin()
    {
        return Range(-1f, 1f) < 0 ? -1 : 1;
    }
}
