// Stand-in for Futile's FShader: the blend modes the game gives its sprites (nothing is drawn, so a shader is only its identity).
public class FShader
{
	public static readonly FShader Basic = new FShader();
	public static readonly FShader Additive = new FShader();
	public static readonly FShader Solid = new FShader();
}
