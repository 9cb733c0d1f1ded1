/*
 * Small helpers: a char-repeat extension, a check that a font can draw some of a string, recursive
 * debug logging of a node tree indented by dashes per depth, and integer formatting with thousands
 * separators.
 */
using UnityEngine;

public static class StringExtensions
{
    public static string Repeat(this char c, int n)
    {
        return new string(c, n);
    }
}

public class NMUtils
{
    /// <summary>
    /// Returns true as soon as any character has an element in the font; a null font or empty text
    /// gives false.
    /// </summary>
    public static bool HasPrintableCharacters(FFont font, string text)
    {
        if (font != null)
        {
            char[] charArr = text.ToCharArray();
            for (int i = 0; i < charArr.Length; i++)
            {
                char c = charArr[i];
                if (font.GetElementForChar(c) != null)
                {
                    return true;
                }
            }
        }
        return false;
    }
    
    public static void LogNode(FNode node, int depth = 1)
    {
        // The type comparison is exact, so subclasses of FSprite or FLabel fall through to the
        // plain branch.
        if (node.GetType() == typeof(FSprite))
        {
            FSprite sprite = node as FSprite;
            Debug.Log(string.Empty + '-'.Repeat(depth) + sprite + ", (" + sprite.x + ", " + sprite.y + "), " + sprite.element.name);
        }
        else if (node.GetType() == typeof(FLabel))
        {
            FLabel label = node as FLabel;
            Debug.Log(string.Empty + '-'.Repeat(depth) + label + ", (" + label.x + ", " + label.y + "), " + label.text);
        }
        else
        {
            Debug.Log(string.Empty + '-'.Repeat(depth) + node);
        }
    }
    
    public static void LogContainer(FContainer container,  int depth = 1)
    {
        LogNode(container, depth);
        // Children are logged one level deeper, recursing into nested containers.
        for (int i = 0; i < container.GetChildCount(); i++)
        {
            FNode node = container.GetChildAt(i);
            if (node is FContainer)
            {
                LogContainer(node as FContainer, depth + 1);
            }
            else
            {
                LogNode(node, depth + 1);
            }
        }
    }
    
    public static string GetFormattedValue(int distance)
    {
        // "#,##0" groups thousands with the current culture's separator and prints 0 for zero;
        // 1234567 gives 1,234,567 where the separator is a comma.
        return distance.ToString("#,##0");
    }
    
}
