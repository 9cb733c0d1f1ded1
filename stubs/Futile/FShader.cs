// Stand-in for Futile's FShader: a named blend mode that facets are batched by (nothing is drawn).
public class FShader
{
	public static readonly FShader Basic = new FShader("Basic");
	public static readonly FShader Additive = new FShader("Additive");
	public static readonly FShader Solid = new FShader("Solid");

	public string name;

	public FShader(string name)
	{
		this.name = name;
	}

	public override string ToString()
	{
		return "FShader(" + name + ")";
	}
}
