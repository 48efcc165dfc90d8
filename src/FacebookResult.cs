/// <summary>
/// Pairs an outcome event with an optional typed value and error text.
/// </summary>
public class FacebookResult<T>
{
    public NetworkingEvent NetworkingEvent;
    public T Result;
    public string Error;
}
