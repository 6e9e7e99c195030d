/// <summary>
/// An int kept encoded in memory so that a memory scanner cannot find the plain value. The value
/// is stored XORed with a random mask chosen for each instance, and each read of Value decodes it.
/// The constructor argument is the starting value.
/// </summary>
public class EncValue
{
	static System.Random _random = new System.Random();

	int _mask;
	int _encoded;

	public EncValue(int in_value)
	{
		_mask = _random.Next(int.MinValue, int.MaxValue);
		Value = in_value;
	}

	public int Value
	{
		get { return _encoded ^ _mask; }
		set { _encoded = value ^ _mask; }
	}

	// The value as text, as the requests that put an EncValue itself into their text read it (bingoGameClear's cherries).
	public override string ToString()
	{
		return Value.ToString();
	}
}
