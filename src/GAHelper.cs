/// <summary>
/// Static pass-throughs that forward payment, business, design and error events unchanged to GA.API
/// and GA_FacebookSDK, giving callers one entry point.
/// </summary>
public class GAHelper
{
	public static void FacebookPayment(FBResult fbResult)
	{
		GA_FacebookSDK.FacebookPayment(fbResult);
	}

	public static void NewEvent(string eventName, string currency, int amount)
	{
		GA.API.Business.NewEvent(eventName, currency, amount);
	}

	public static void NewEvent(string eventName)
	{
		GA.API.Design.NewEvent(eventName);
	}

	public static void NewErrorEvent(GA_Error.SeverityType severity, string message)
	{
		GA.API.Error.NewErrorEvent(severity, message);
	}
}
