/// <summary>
/// Pairs a value with an isInited flag; both are public fields, and the class itself sets neither.
/// </summary>
public class LazyLoadProperty<T>
{
	public T value;
    public bool isInited;
}
