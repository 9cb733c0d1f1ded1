/*
 * Static helpers for 2D games: integer hash noise, linear interpolation with a choice of easing
 * curves, distance and overlap tests for circles and rectangles, the circle through three points,
 * angle conversion, stepping a value toward a target, hex colours and wrapping into a range.
 * Lerp_ease sends t through the easing function picked by an EaseMethods value and hands the
 * result to Lerp. Lerp_clamp_ease clamps t to 0..1 first. Apart from EaseFixed, the easing
 * functions take x in 0..1 and map 0 to about 0 and 1 to about 1; none keeps state.
 */
using UnityEngine;
using System;

public class NMMath
{
    public const float HALF_PI = (float) (Math.PI / 2);
    public const float PI = (float) Math.PI;
    
    public static float noise(int x)
    {
        // << binds tighter than ^, so this mixes (x << 13) with x, and the multiplications below
        // wrap on int overflow in C#'s default unchecked arithmetic.
        x = x << 13 ^ x;
        // Masking with 0x7fffffff leaves 0..2^31-1, and dividing by 2^30 gives 0 up to just under
        // 2, so the result lies in (-1, 1].
        return (float) (1.0 - ((x * (x * x * 15731 + 789221) + 1376312589) & 0x7fffffff) / 1073741824.0f);
    }
    
    // Returns a value between 0 and 1
    public static float noiseAbs(int x)
    {
        x = x << 13 ^ x;
        // Same hash as noise, folded into 0..1 by the absolute value.
        return Mathf.Abs((float) (1.0 - ((x * (x * x * 15731 + 789221) + 1376312589) & 0x7fffffff) / 1073741824.0f));
    }
    
    public static float Lerp(float a, float b, float t)
    {
        return a + t * (b - a);
    }
    
    public static float Lerp_ease(float a, float b, float t, EaseMethods method)
    {
        // Methods with no case here leave t unchanged, so the interpolation stays linear.
        float deltaT = t;
        switch(method)
        {
            case EaseMethods.easeMethodFixed:
                // EaseFixed returns 0 for any t, so this choice always yields a.
                deltaT = EaseFixed(deltaT);
                break;
            case EaseMethods.easeMethodInQuad:
                deltaT = EaseInQuad(deltaT);
                break;
            case EaseMethods.easeMethodOutQuad:
                deltaT = EaseOutQuad(deltaT);
                break;
            case EaseMethods.easeMethodInOutQuad:
                deltaT = EaseInOutQuad(deltaT);
                break;
            case EaseMethods.easeMethodInCubic:
                deltaT = EaseInCubic(deltaT);
                break;
            case EaseMethods.easeMethodOutCubic:
                deltaT = EaseOutCubic(deltaT);
                break;
            case EaseMethods.easeMethodInOutCubic:
                deltaT = EaseInOutCubic(deltaT);
                break;
            case EaseMethods.easeMethodInQuart:
                deltaT = EaseInQuart(deltaT);
                break;
            case EaseMethods.easeMethodOutQuart:
                deltaT = EaseOutQuart(deltaT);
                break;
            case EaseMethods.easeMethodInOutQuart:
                deltaT = EaseInOutQuart(deltaT);
                break;
            case EaseMethods.easeMethodInQuint:
                deltaT = EaseInQuint(deltaT);
                break;
            case EaseMethods.easeMethodOutQuint:
                deltaT = EaseOutQuint(deltaT);
                break;
            case EaseMethods.easeMethodInOutQuint:
                deltaT = EaseInOutQuint(deltaT);
                break;
            case EaseMethods.easeMethodInSine:
                deltaT = EaseInSine(deltaT);
                break;
            case EaseMethods.easeMethodOutSine:
                deltaT = EaseOutSine(deltaT);
                break;
            case EaseMethods.easeMethodInOutSine:
                deltaT = EaseInOutSine(deltaT);
                break;
            case EaseMethods.easeMethodInExpo:
                deltaT = EaseInExpo(deltaT);
                break;
            case EaseMethods.easeMethodOutExpo:
                deltaT = EaseOutExpo(deltaT);
                break;
            case EaseMethods.easeMethodInOutExpo:
                deltaT = EaseInOutExpo(deltaT);
                break;
            case EaseMethods.easeMethodInCirc:
                deltaT = EaseInCirc(deltaT);
                break;
            case EaseMethods.easeMethodOutCirc:
                deltaT = EaseOutCirc(deltaT);
                break;
            case EaseMethods.easeMethodInOutCirc:
                deltaT = EaseInOutCirc(deltaT);
                break;
            case EaseMethods.easeMethodInElastic:
                deltaT = EaseInElastic(deltaT);
                break;
            case EaseMethods.easeMethodOutElastic:
                deltaT = EaseOutElastic(deltaT);
                break;
            case EaseMethods.easeMethodInBack:
                deltaT = EaseInBack(deltaT);
                break;
            case EaseMethods.easeMethodOutBack:
                deltaT = EaseOutBack(deltaT);
                break;
            case EaseMethods.easeMethodInOutBack:
                deltaT = EaseInOutBack(deltaT);
                break;
            case EaseMethods.easeMethodOutBounce:
                deltaT = EaseOutBounce(deltaT);
                break;
        }
        return Lerp(a, b, deltaT);
    }
    
    public static float Lerp_clamp_ease(float a, float b, float t, EaseMethods method)
    {
        // Clamping matters because several curves behave badly outside 0..1; the Circ curves, for
        // one, take square roots of negative numbers there.
        return Lerp_ease(a, b, Mathf.Clamp01(t), method);
    }
    
    // returns float
    public static float calcDistance(float x1, float y1, float x2, float y2)
    {
        float dx = x1 - x2;
        float dy = y1 - y2;
        return Mathf.Sqrt((dx * dx) + (dy * dy));
    }
    
    public static float calcSquaredDistance(float x1, float y1, float x2, float y2)
    {
        float dx = x1 - x2;
        float dy = y1 - y2;
        return (dx * dx) + (dy * dy);
    }
    
    public static bool CirclesIntersect(float cx1, float cy1, float cr1, float cx2, float cy2, float cr2)
    {
        float dx = cx2 - cx1;
        float dy = cy2 - cy1;
        float radiusSum = cr1 + cr2;
        // Compares the squared distance with the squared sum of radii, which avoids a square root;
        // circles that only touch do not count as intersecting.
        return ((dx * dx) + (dy * dy)) < (radiusSum * radiusSum);
    }
    
    /// <summary>
    /// Returns the centre P of the circle through a, b and c. P satisfies 2(b - a)·P = (b - a)·(b +
    /// a) and 2(c - a)·P = (c - a)·(c + a), and Cramer's rule solves these with ba and ca on the
    /// right-hand side. Example: a(0,0), b(2,0), c(0,2) give ba = 4, ca = 4, denominator 8 and
    /// centre (1,1).
    /// </summary>
    public static Vector2 CalcCircleCenter(Vector2 a, Vector2 b, Vector2 c)
    {
        float a_x = a.x;
        float a_y = a.y;
        float b_x = b.x;
        float b_y = b.y;
        float c_x = c.x;
        float c_y = c.y;
        
        float ba_x = b_x - a_x;
        float ba_y = b_y - a_y;
        float ca_x = c_x - a_x;
        float ca_y = c_y - a_y;
        
        float ba_sum_x = a_x + b_x;
        float ba_sum_y = a_y + b_y;
        float ca_sum_x = a_x + c_x;
        float ca_sum_y = a_y + c_y;
        
        float ba = ba_x * ba_sum_x + ba_y * ba_sum_y;
        float ca = ca_x * ca_sum_x + ca_y * ca_sum_y;
        
        float cb = c_y - b_y;
        // Twice the cross product of b - a and c - b, which equals that of b - a and c - a; it is
        // zero when the points are collinear or two of them coincide.
        float denominator = (ba_x * cb - ba_y * (c_x - b_x)) * 2f;
        
        if (denominator == 0)
        {
            // Collinear input has no finite centre, so Vector2.zero is returned in its place.
            return Vector2.zero;
        }
        
        float x = (ca_y * ba - ba_y * ca) / denominator;
        float y = (ba_x * ca - ca_x * ba) / denominator;
        return new Vector2(x, y);
    }
    
    public static bool RectAndCircleIntersect(Rect rect, Vector2 circle, float radius)
    {
        // Clamping the centre into the rectangle gives the rectangle's nearest point. A centre
        // inside gives distance 0, so it intersects for any positive radius; exact touching does
        // not count.
        float closestX = Mathf.Clamp(circle.x, rect.xMin, rect.xMax);
        float closestY = Mathf.Clamp(circle.y, rect.yMin, rect.yMax);
        float dx = circle.x - closestX;
        float dy = circle.y - closestY;
        float squaredDist = dx * dx + dy * dy;
        return squaredDist < radius * radius;
    }
    
    public static bool RectAndCircleIntersect(float xMin, float xMax, float yMin, float yMax, float cx, float cy, float radius)
    {
        float closestX = Mathf.Clamp(cx, xMin, xMax);
        float closestY = Mathf.Clamp(cy, yMin, yMax);
        float dx = cx - closestX;
        float dy = cy - closestY;
        float squaredDist = dx * dx + dy * dy;
        return squaredDist < radius * radius;
    }

    public static float DegreesToRadians(float angle)
    {
        return angle / 180f * PI;
    }
    
    public static float RadiansToDegrees(float angle)
    {
        return angle / PI * 180f;
    }
    
    // returns float
    public static float CalcAngleFromVector(Vector2 v)
    {
        // Atan2 returns radians in -π..π, measured from the positive x axis.
        return Mathf.Atan2(v.y, v.x);
    }
    
    public static float S_curve(float t)
    {
        // Smoothstep, 3t² - 2t³: 0 and 1 map to themselves with zero slope, and 0.5 gives 0.5.
        return t * t * (3f - 2f * t);
    }
    
    public static float C_curve(float t)
    {
        // Rises from 0 at t = 0 to 1 at t = 0.5 and falls back to 0 at t = 1.
        return Mathf.Sin(t * PI);
    }
    
    // returns float
    public static float Sig_curve(float t)
    {
        // Equals tanh(2.5t), bounded in (-1, 1); t = 0 gives 0 and t = 1 gives about 0.987.
        return 2f / (1f + Mathf.Exp(-5f * t)) - 1f;
    }
    
    // returns number
    public static float Merge(float currentValue, float destValue, float speed)
    {
        // Moves currentValue toward destValue by speed on each call and snaps to the target
        // instead of overshooting: 0 toward 1 at 0.3 gives 0.3, 0.6, 0.9, then 1. speed must be
        // non-negative, since a negative step moves away and never snaps.
        if (currentValue == destValue)
        {
            return currentValue;
        }
        
        if (currentValue < destValue)
        {
            currentValue += speed;
            if (currentValue > destValue)
            {
                currentValue = destValue;
            }
        }
        else
        {
            currentValue -= speed;
            if (currentValue < destValue)
            {
                currentValue = destValue;
            }
        }
        
        return currentValue;
    }
    
    // returns number
    public static float EaseFixed(float x)
    {
        // Ignores x and always returns 0, which holds a lerp at its start value.
        return 0;
    }
    
    // returns number
    public static float EaseInQuad(float x)
    {
        return x * x;
    }
    
    // returns number
    public static float EaseOutQuad(float x)
    {
        return -x * (x - 2);
    }
    
    // returns number
    public static float EaseInOutQuad(float x)
    {
        // The InOut variants run the In curve over the first half at double speed, scaled by 0.5,
        // then a mirrored Out curve over the second half; x = 0.5 gives 0.5 and x = 1 gives 1.
        float y = x * 2;
        if (y < 1)
        {
            return 0.5f * y * y;
        }
        return -0.5f * ((y - 1) * (y - 3) - 1);
    }
    
    // returns number
    public static float EaseInCubic(float x)
    {
        return  x * x * x;
    }
    
    // returns number
    public static float EaseOutCubic(float x)
    {
        float y = x - 1;
        return y * y * y + 1;
    }
    
    // returns number
    public static float EaseInOutCubic(float x)
    {
        float y = x * 2;
        if (y < 1)
        {
            return 0.5f * y * y * y;
        }
        y -= 2;
        return 0.5f * (y * y * y + 2);
    }
    
    // returns number
    public static float EaseInQuart(float x)
    {
        return x * x * x * x;
    }
    
    // returns number
    public static float EaseOutQuart(float x)
    {
        float y = x - 1;
        return -(y * y * y * y - 1);
    }
    
    // returns number
    public static float EaseInOutQuart(float x)
    {
        float y = x * 2;
        if (y < 1)
        {
            return 0.5f * y * y * y * y;
        }
        y -= 2;
        return -0.5f * (y * y * y * y - 2);
    }
    
    // returns number
    public static float EaseInQuint(float x)
    {
        return x * x * x * x * x;
    }
    
    // returns number
    public static float EaseOutQuint(float x)
    {
        float y = x - 1;
        return y * y * y * y * y + 1;
    }
    
    // returns number
    public static float EaseInOutQuint(float x)
    {
        float y = x * 2;
        if (y < 1)
        {
            return 0.5f * y * y * y * y * y;
        }
        y -= 2;
        return 0.5f * (y * y * y * y * y + 2);
    }
    
    // returns number
    public static float EaseInSine(float x)
    {
        return -Mathf.Cos(x * PI * 0.5f) + 1;
    }
    
    // returns number
    public static float EaseOutSine(float x)
    {
        return Mathf.Sin(x * PI * 0.5f);
    }
    
    // returns number
    public static float EaseInOutSine(float x)
    {
        return -0.5f * (Mathf.Cos(PI * x) - 1);
    }
    
    // returns number
    public static float EaseInExpo(float x)
    {
        // Never exactly 0: x = 0 gives 2^-10, about 0.001.
        return Mathf.Pow(2, 10 * (x - 1));
    }
    
    // returns number
    public static float EaseOutExpo(float x)
    {
        // x = 1 gives 1 - 2^-10, not exactly 1.
        return -Mathf.Pow(2 , -10 * x) + 1;
    }
    
    // returns number
    public static float EaseInOutExpo(float x)
    {
        float y = x * 2;
        if (y < 1)
        {
            return 0.5f * Mathf.Pow(2, 10 * (y - 1));
        }
        y--;
        return 0.5f * (-Mathf.Pow(2, -10 * y) + 2);
    }
    
    // returns number
    public static float EaseInCirc(float x)
    {
        // 1 - x² turns negative outside -1..1, and Mathf.Sqrt then yields NaN.
        return -Mathf.Sqrt(1 - x * x) + 1;
    }
    
    // returns number
    public static float EaseOutCirc(float x)
    {
        return Mathf.Sqrt(1 - (x - 1) * (x - 1));
    }
    
    // returns number
    public static float EaseInOutCirc(float x)
    {
        float y = x * 2;
        if (y < 1)
        {
            return -0.5f * (Mathf.Sqrt(1 - y * y) - 1);
        }
        y -= 2;
        return 0.5f * (Mathf.Sqrt(1 - y * y) + 1);
    }
    
    // returns number
    public static float EaseInElastic(float x)
    {
        const float s = 0.075000174f;
        const float p = 0.3f;
        float y = x - 1;
        // The sine repeats every p = 0.3 in x while 2^(10y) widens the swing toward x = 1, so the
        // value oscillates around 0 with growing amplitude.
        return -(Mathf.Pow(2, 10 * y) * Mathf.Sin((y - s) * PI * 2 / p));
    }
    
    // returns number
    public static float EaseOutElastic(float x)
    {
        const float s = 0.075000174f;
        const float p = 0.3f;
        // Mirror of EaseInElastic: the swing around 1 shrinks by 2^(-10x), with the same 0.3
        // period.
        return Mathf.Pow(2, -10 * x) * Mathf.Sin((x - s) * PI * 2 / p) + 1;
    }
    
    // returns number
    public static float EaseInBack(float x)
    {
        const float s = 1.70158f;
        // Goes negative while (s + 1)x < s, which is for x below about 0.63, then rises to 1 at x
        // = 1.
        return x * x * ((s + 1) * x - s);
    }
    
    // returns number
    public static float EaseOutBack(float x)
    {
        const float s = 1.70158f;
        float y = x - 1;
        // Overshoots above 1 before settling at 1 when x = 1, the mirror of EaseInBack.
        return y * y * ((s + 1) * y + s) + 1;
    }
    
    // returns number
    public static float EaseInOutBack(float x)
    {
        const float s = 2.5949f;
        float y = x * 2;
        if (y < 1)
        {
            return 0.5f * (y * y * ((s + 1) * y - s));
        }
        y -= 2;
        return 0.5f * (y * y * ((s + 1) * y + s)) + 1;
    }
    
    // returns number
    public static float EaseOutBounce(float x)
    {
        // Four parabolic arcs split at 1/2.75, 2/2.75 and 2.5/2.75. Because 7.5625 is 2.75², the
        // first arc reaches 1 at x = 1/2.75, and the later arcs dip to 0.75, 0.9375 and 0.984375
        // before returning to 1.
        if (x < (1 / 2.75f))
        {
            return 7.5625f * x * x;
        }
        else if (x < (2 / 2.75f))
        {
            x -= 1.5f / 2.75f;
            return 7.5625f * x * x + 0.75f;
        }
        else if (x < (2.5f / 2.75f))
        {
            x -= 2.25f / 2.75f;
            return 7.5625f * x * x + 0.9375f;
        }
        else
        {
            x -= 2.625f / 2.75f;
            return 7.5625f * x * x + 0.984375f;
        }
    }
    
    // returns Color
    public static Color GetColorFromHex(uint hex)
    {
        // Splits 0xRRGGBB into bytes: 0xFF8000 gives 255, 128 and 0, so colour (1, 0.502, 0) with
        // alpha 1. Any bits above the low 24 end up in red, which can then exceed 1.
        uint red = hex >> 16;
        uint temp = hex - (red << 16);
        uint green = temp >> 8;
        uint blue = temp - (green << 8);
        return new Color(red / 255.0f, green / 255.0f, blue / 255.0f);
    }
    
    // returns Color
    public static Color MixColors(uint hex1, uint hex2, float progress)
    {
        Color color1 = GetColorFromHex(hex1);
        Color color2 = GetColorFromHex(hex2);
        return Color.Lerp(color1, color2, progress);
    }
    
    // returns int
    // Keep wrapping input into a range
    public static int Wrap(int input, int range)
    {
        // C#'s % keeps the sign of the dividend, so range × 1,000,000 is added first to make
        // negative input positive: Wrap(-3, 10) gives 9,999,997 % 10 = 7. This works for input
        // down to -range × 1,000,000, and the offset fits in an int only while range is at most
        // 2147.
        return (input + range * 1000000) % range;
    }
    // returns float
    // Keep wrapping input into a range
    public static float Wrap(float input, float range)
    {
        return (input + range * 1000000f) % range;
    }
}
