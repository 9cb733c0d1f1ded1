/// <summary>
/// Shuffles an array in place by swapping two slots picked with NMRandom.Int, once per element. A
/// pick can choose the same slot twice, which leaves that pass unchanged.
/// </summary>
public static class ArrayExtensions
{
    public static void Shuffle<T> (this T[] items) where T : class
    {
        int itemsLength = items.Length;
        
        for (int j = 0; j < itemsLength; ++j)
        {
            int swapIndex1 = NMRandom.Int(itemsLength);
            int swapIndex2 = NMRandom.Int(itemsLength);
           
            T item = items[swapIndex1];
            
            items[swapIndex1] = items[swapIndex2];
            items[swapIndex2] = item;
        }
    }
}
